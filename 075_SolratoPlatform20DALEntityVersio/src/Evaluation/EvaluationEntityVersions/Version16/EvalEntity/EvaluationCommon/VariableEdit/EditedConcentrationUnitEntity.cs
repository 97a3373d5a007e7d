using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Entity containing info about changes to a concentration unit.
    /// </summary>
    public class EditedConcentrationUnitEntity
    {
        /// <summary>
        /// Run guid
        /// </summary>
        public Guid RunId { get; set; }

        /// <summary>
        /// Concentration unit chosen for the run given by RunId.
        /// </summary>
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
