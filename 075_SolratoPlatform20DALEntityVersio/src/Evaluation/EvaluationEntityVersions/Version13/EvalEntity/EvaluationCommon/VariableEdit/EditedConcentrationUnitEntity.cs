/*
 * Records a concentration unit chosen for one run, keyed by the run's Guid, as one entry of a
 * variable edit.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
