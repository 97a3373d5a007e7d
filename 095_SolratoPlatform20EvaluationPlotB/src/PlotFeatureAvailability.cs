/*
 * Holds six independent yes/no flags, each telling whether one plot feature is available. The
 * values are set once through the constructor and never change afterwards, since the struct is
 * readonly and its properties have only getters.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models;

/// <summary>
/// A default instance, made with default or new with no arguments, bypasses the constructor and
/// reports every feature as unavailable.
/// </summary>
public readonly struct PlotFeatureAvailability {
    public bool IsGroupingChannelVsChannelFeatureAvailable { get; }
    public bool IsCurveAnalysisFeatureAvailable { get; }
    public bool IsMachineLearningPredictionFeatureAvailable { get; }
    public bool IsReferenceAndTypicalFragmentProfileCurvesAvailable { get; }
    public bool IsClassificationPanelAvailable { get; }
    public bool IsBinderPredictionColumnsAvailable { get; }

    /// <summary>
    /// All six parameters are bool and are matched by position in the same order as the properties,
    /// so arguments passed in a different order still compile.
    /// </summary>
    public PlotFeatureAvailability(bool isGroupingChannelVsChannelFeatureAvailable, bool isCurveAnalysisFeatureAvailable, bool isMachineLearningPredictionFeatureAvailable,
        bool isReferenceAndTypicalFragmentProfileCurvesAvailable, bool isClassificationPanelAvailable, bool isBinderPredictionColumnsAvailable) {
        IsGroupingChannelVsChannelFeatureAvailable = isGroupingChannelVsChannelFeatureAvailable;
        IsCurveAnalysisFeatureAvailable = isCurveAnalysisFeatureAvailable;
        IsMachineLearningPredictionFeatureAvailable = isMachineLearningPredictionFeatureAvailable;
        IsReferenceAndTypicalFragmentProfileCurvesAvailable = isReferenceAndTypicalFragmentProfileCurvesAvailable;
        IsClassificationPanelAvailable = isClassificationPanelAvailable;
        IsBinderPredictionColumnsAvailable = isBinderPredictionColumnsAvailable;
    }
}
