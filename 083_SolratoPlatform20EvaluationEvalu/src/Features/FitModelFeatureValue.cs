using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.FitModel"/>.
    /// </summary>
    public enum FitModelFeatureValue
    {
        /// <summary>
        /// Each value switches one fit model for kinetics or affinity on or off.
        /// </summary>
        KineticsOneToOneDissociation,

        KineticsBivalentAnalyte,

        KineticsHeterogenousLigand,

        KineticsTwoStateReaction,

        AffinitySteadyStateConstantRmax,

        AffinityMultiSiteConstantRmax,
    }
}
