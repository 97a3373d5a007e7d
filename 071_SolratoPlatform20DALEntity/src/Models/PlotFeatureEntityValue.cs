namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Plot feature entity enumeration.
    /// </summary>
    public enum PlotFeatureEntityValue : byte
    {
        /// <summary>
        /// Default context used by variable editor.
        /// </summary>
        GroupingChannelVsChannel,

        /// <summary>
        /// Adjustments context
        /// </summary>
        AdjustmentsBlankSubtraction,

        /// <summary>
        /// Boundaries context
        /// </summary>
        BoundariesBindingLevelScreenCutOff,

        /// <summary>
        /// CurveAnalysis
        /// </summary>
        CurveAnalysis,

        /// <summary>
        /// ReferenceCurve
        /// </summary>
        ReferenceAndTypicalFragmentProfileCurves,

        /// <summary>
        /// BinderPrediction
        /// </summary>
        BinderPrediction,
        /// <summary>
        /// ClassificationPanel, binder prediction panel only contains quantitative predicted columns
        /// </summary>
        ClassificationPanel,

        /// <summary>
        /// BinderPredictionColumns, binder prediction panel only contains quantitative predicted columns
        /// </summary>
        BinderPredictionColumns
    }
}
