/*
 * Pairs a run's Guid with a concentration unit type value, tying one unit choice to one run.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.VariableEdit
{
    public class EditedConcentrationUnitEntity
    {
        public Guid RunId { get; set; }

        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
