using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Edited Concentration Unit Entity. Handles all the concentration unit information
    /// </summary>
    public class EditedConcentrationUnitEntity
    {
        /// <summary>
        /// Gets or sets runId.
        /// </summary>
        public Guid RunId { get; set; }
        /// <summary>
        /// Gets or sets unitType.
        /// </summary>
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
