/*
 * Records a concentration unit edit for one run: the run's Guid and the unit type set for that
 * run.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
