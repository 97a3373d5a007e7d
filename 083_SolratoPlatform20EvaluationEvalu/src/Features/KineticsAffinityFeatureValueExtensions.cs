/*
 * Maps each value of the kinetics/affinity feature enum to the label text shown for it, using a
 * switch over the known members. A value with no case throws instead of returning a blank label.
 * That includes a newly added enum member or an integer cast to the enum type.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Features
{
    /// <summary>
    /// Extensions methods for KineticsAffinityFeatureValue
    /// </summary>
    public static class KineticsAffinityFeatureValueExtensions
    {
        public static string ToDisplayString(this KineticsAffinityFeatureValue kineticsAffinityFeatureValue)
        {
            // Each case returns a fixed string. Adding a member to the enum therefore needs a
            // matching case here, or every display of that value throws.
            switch (kineticsAffinityFeatureValue)
            {
                case KineticsAffinityFeatureValue.ExtrapolatedCurves:
                    {
                        return "Extrapolate curves";
                    }
                case KineticsAffinityFeatureValue.ExpectedRmaxCurves:
                    {
                        return "Show guiding curves option";
                    }
                case KineticsAffinityFeatureValue.ReferenceSensorgrams:
                    {
                        return "Reference sensorgram tab";
                    }
                case KineticsAffinityFeatureValue.QualityPrediction:
                    {
                        return "Quality prediction";
                    }
                case KineticsAffinityFeatureValue.ClassificationPanel:
                    {
                        return "Classification panel";
                    }
                case KineticsAffinityFeatureValue.ResultTableTabs:
                    {
                        return "Result table tabs";
                    }
                case KineticsAffinityFeatureValue.QualityPredictionColumns:
                    {
                        return "Quality prediction columns";
                    }
                default:
                    {
                        // Reached for any value outside the listed cases, for example
                        // (KineticsAffinityFeatureValue)999. The exception carries the parameter
                        // name, not the offending value.
                        throw new ArgumentOutOfRangeException(nameof(kineticsAffinityFeatureValue));
                    }
            }
        }
    }
}
