using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Defines the availability of various kinetics/affinity features.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "The functionality is not used.")]
    public readonly struct KineticsAffinityFeatureAvailability
    {
        /// <summary>
        /// All flags are fixed at construction; the struct is read-only, so a changed set of
        /// features needs a new instance.
        /// </summary>
        public KineticsAffinityFeatureAvailability(
            bool isExtrapolatedCurvesAvailable,
            bool isExpectedRmaxCurvesAvailable,
            bool isReferenceSensorgramsAvailable,
            bool isQualityPredictionAvailable,
            bool isClassificationPanelAvailable,
            bool isResultTableTabsAvailable,
            bool isQualityPredictionColumnsAvailable)
        {
            IsExtrapolatedCurvesAvailable = isExtrapolatedCurvesAvailable;
            IsExpectedRmaxCurvesAvailable = isExpectedRmaxCurvesAvailable;
            IsReferenceSensorgramsAvailable = isReferenceSensorgramsAvailable;
            IsQualityPredictionAvailable = isQualityPredictionAvailable;
            IsClassificationPanelAvailable = isClassificationPanelAvailable;
            IsResultTableTabsAvailable = isResultTableTabsAvailable;
            IsQualityPredictionColumnsAvailable = isQualityPredictionColumnsAvailable;
        }

        /// <summary>Gets a value indicating whether extrapolated curves are available.</summary>
        public bool IsExtrapolatedCurvesAvailable { get; }

        /// <summary>Gets a value indicating whether expected Rmax curves are available.</summary>
        public bool IsExpectedRmaxCurvesAvailable { get; }

        /// <summary>Gets a value indicating whether reference sensorgrams are available.</summary>
        public bool IsReferenceSensorgramsAvailable { get; }

        /// <summary>Gets a value indicating whether quality prediction is available.</summary>
        public bool IsQualityPredictionAvailable { get; }

        /// <summary>Gets a value indicating whether the classification panel is available.</summary>
        public bool IsClassificationPanelAvailable { get; }

        /// <summary>Gets a value indicating whether the result table tabs are available.</summary>
        public bool IsResultTableTabsAvailable { get; }

        /// <summary>Gets a value indicating whether quality prediction columns are available.</summary>
        public bool IsQualityPredictionColumnsAvailable { get; }

        /// <summary>A <see cref="KineticsAffinityFeatureAvailability"/>, where everything is available.</summary>
        public static readonly KineticsAffinityFeatureAvailability All = new KineticsAffinityFeatureAvailability(true, true, true, true, true, true, true);
    }
}
