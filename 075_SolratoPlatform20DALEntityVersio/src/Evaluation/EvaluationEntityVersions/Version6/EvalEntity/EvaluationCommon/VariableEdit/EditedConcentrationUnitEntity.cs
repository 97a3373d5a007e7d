/*
 * Records a concentration unit chosen for the run with the given id.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
