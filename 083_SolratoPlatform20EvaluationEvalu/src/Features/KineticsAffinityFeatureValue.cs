using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.KineticsAffinity"/>.
    /// </summary>
    public enum KineticsAffinityFeatureValue
    {
        /// <summary>
        /// Each value switches an optional part of the kinetics and affinity item on or off.
        /// </summary>
        ExtrapolatedCurves,

        ExpectedRmaxCurves,

        ReferenceSensorgrams,

        QualityPrediction,

        ClassificationPanel,

        ResultTableTabs,

        QualityPredictionColumns,
    }
}
