using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    /// <summary>
    /// Represents the <see cref="BlsMachineLearningCurveSourceEntity"/> class.
    /// </summary>
    public class BlsMachineLearningCurveSourceEntity : CurveSourceEntity
    {
        /// <summary>
        /// Gets or sets the type of the <see cref="BlsMachineLearningCurveSourceEntity"/>.
        /// </summary>
        /// <value>The type.</value>
        public BlsMachineLearningColumnTypeDal Type { get; set; }
    }
}
