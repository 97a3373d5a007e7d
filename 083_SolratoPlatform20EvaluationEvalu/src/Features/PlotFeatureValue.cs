using Solrato.Platform20.Common.FeatureManagement;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Feature values that can be used with feature id <see cref="FeatureIdRegistry.Plot"/>.
    /// </summary>
    public enum PlotFeatureValue
    {
        /// <summary>
        /// Each value switches an optional part of the plot item on or off.
        /// </summary>
        GroupingChannelVsChannel,

        AdjustmentsBlankSubtraction,

        BoundariesBindingLevelScreenCutOff,

        CurveAnalysis,

        ReferenceAndTypicalFragmentProfileCurves,

        BinderPrediction,

        ClassificationPanel,

        BinderPredictionColumns,
    }
}
