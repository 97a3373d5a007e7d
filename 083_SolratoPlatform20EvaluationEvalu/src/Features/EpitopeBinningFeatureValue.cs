using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.EpitopeBinning"/>.
    /// </summary>
    public enum EpitopeBinningFeatureValue
    {
        /// <summary>
        /// Feature switch values for the epitope binning evaluation item.
        /// </summary>
        EvaluationItem
    }
}
