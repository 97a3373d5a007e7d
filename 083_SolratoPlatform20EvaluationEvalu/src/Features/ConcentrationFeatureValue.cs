using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.Concentration"/>.
    /// </summary>
    public enum ConcentrationFeatureValue
    {
        /// <summary>
        /// Feature switch values for the concentration evaluation item.
        /// </summary>
        EvaluationItem
    }
}
