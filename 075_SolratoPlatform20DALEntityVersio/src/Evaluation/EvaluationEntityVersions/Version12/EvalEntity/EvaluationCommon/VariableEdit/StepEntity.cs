using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Variable edit
    /// </summary>
    /// <remarks>Added in version 12.0</remarks>
    public class StepEntity
    {
        /// <summary>
        /// Step name
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public string Name { get; set; }

        /// <summary>
        /// Step Purpose
        /// </summary>
        /// <remarks>Added in version 12.0</remarks>
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
