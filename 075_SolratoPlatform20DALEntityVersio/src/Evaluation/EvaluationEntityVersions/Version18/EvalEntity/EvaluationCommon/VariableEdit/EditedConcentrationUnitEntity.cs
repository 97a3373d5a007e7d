/*
 * Records the concentration unit chosen for the run given by RunId; VariableEditEntity keeps a
 * list of these.
 */
using System;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.VariableEdit;

public class EditedConcentrationUnitEntity
{
    public Guid RunId { get; set; }
    
    public ConcentrationUnitTypeDal UnitType { get; set; }
    
}
