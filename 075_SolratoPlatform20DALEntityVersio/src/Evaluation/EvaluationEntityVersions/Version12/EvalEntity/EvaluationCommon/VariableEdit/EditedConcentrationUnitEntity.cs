using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Changes made to a concentration unit
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class EditedConcentrationUnitEntity
    {
        /// <summary>
        /// The id of the run in which the editing was done
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public Guid RunId { get; set; }

        /// <summary>
        /// The unit type
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }
}
