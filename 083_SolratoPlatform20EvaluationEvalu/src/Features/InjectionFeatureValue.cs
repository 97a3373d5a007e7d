using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.Injection"/>.
    /// </summary>
    public enum InjectionFeatureValue
    {
        /// <summary>
        /// Feature switch values that enable dual injections.
        /// </summary>
        Dual
    }
}
