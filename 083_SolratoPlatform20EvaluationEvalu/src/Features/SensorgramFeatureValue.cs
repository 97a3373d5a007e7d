using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.Sensorgram"/>.
    /// </summary>
    public enum SensorgramFeatureValue
    {
        /// <summary>
        /// Feature switch values for sensorgram normalization.
        /// </summary>
        Normalization
    }
}
