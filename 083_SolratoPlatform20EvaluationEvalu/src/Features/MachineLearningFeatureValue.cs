using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.MachineLearning"/>.
    /// </summary>
    public enum MachineLearningFeatureValue
    {
        /// <summary>
        /// Feature switch values for the machine learning prediction models editor.
        /// </summary>
        PredictionModelsEditor
    }
}
