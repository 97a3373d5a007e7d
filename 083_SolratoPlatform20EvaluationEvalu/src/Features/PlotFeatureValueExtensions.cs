/*
 * Turns each plot feature value into a fixed, human-readable label through an extension method.
 * The binder prediction label is also a public constant, and the switch returns that constant for
 * its case, so the two always give the same text.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Extension methods for <see cref="PlotFeatureValue" />.
    /// </summary>
    public static class PlotFeatureValueExtensions
    {
        /// <summary>
        /// Display name of the binder prediction feature value.
        /// </summary>
        public const string BinderPredictionName = "Binder prediction";

        /// <summary>
        /// To display string.
        /// </summary>
        /// <param name="plotFeatureValue">Feature value.</param>
        /// <returns>Display string.</returns>
        public static string ToDisplayString(this PlotFeatureValue plotFeatureValue)
        {
            switch (plotFeatureValue)
            {
                case PlotFeatureValue.GroupingChannelVsChannel:
                    return "Plot channel vs channel grouping mode";
                case PlotFeatureValue.AdjustmentsBlankSubtraction:
                    return "Plot blank subtraction adjustment";
                case PlotFeatureValue.BoundariesBindingLevelScreenCutOff:
                    return "Plot binding level screen cut off boundaries";
                case PlotFeatureValue.CurveAnalysis:
                    return "Plot curve analysis";
                case PlotFeatureValue.ReferenceAndTypicalFragmentProfileCurves:
                    return "Plot reference and typical fragment profile sensorgrams";
                // Returns the shared constant rather than a literal, so a change to
                // BinderPredictionName also changes this label.
                case PlotFeatureValue.BinderPrediction:
                    return BinderPredictionName;
                case PlotFeatureValue.ClassificationPanel:
                    return "Classification panel";
                case PlotFeatureValue.BinderPredictionColumns:
                    return "Binder prediction columns";
                // Any value without its own case, including an undefined integer cast to the enum,
                // throws ArgumentOutOfRangeException naming the parameter. A newly added enum
                // member needs a case here, or displaying it will throw.
                default:
                    throw new ArgumentOutOfRangeException(nameof(plotFeatureValue));
            }
        }
    }
}
