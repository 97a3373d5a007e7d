/*
 * Compares the KD obtained from the provider with fitted Rmax against the KD obtained with
 * constant Rmax, as a ratio capped from above.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

    internal sealed class KDFittedRmaxByKDConstRmaxForAR : IFeature
    {
        public const string NameConst = "KD (fitted Rmax) / KD (constant Rmax)";

        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var fittedRmax = copiedSettingsFitResultsProvider.CalculateOrGetParameterForFittedRmax(MachineLearningFitParameter.KD, seriesModel);
            var constRmax = copiedSettingsFitResultsProvider.CalculateOrGetParameterForConstantRmax(MachineLearningFitParameter.KD, seriesModel);
            // Either KD being null, or whatever else makes MathProvider.Divide return null, makes
            // the feature null.
            var quotient = MathProvider.Divide(fittedRmax, constRmax);

            if (quotient == null)
            {
                return null;
            }

            // Only an upper cap is applied, so a quotient of 250 becomes 100, while small or
            // negative quotients pass through unchanged.
            const double LargeValueCapForQuotient = 100.0;
            return Math.Min(LargeValueCapForQuotient, quotient.Value);
        }
    }
}
