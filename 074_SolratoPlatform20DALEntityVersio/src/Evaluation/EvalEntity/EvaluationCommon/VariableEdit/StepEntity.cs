using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit
{
    /// <summary>
    /// Step Entity. Handles step information
    /// </summary>
    public class StepEntity
    {
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets purpose.
        /// </summary>
        public StepPurposeTypeDal Purpose { get; set; }
    }
}
