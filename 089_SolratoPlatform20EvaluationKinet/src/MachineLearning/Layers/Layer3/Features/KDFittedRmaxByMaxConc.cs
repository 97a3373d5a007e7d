/*
 * Computes a feature that divides the KD of the fitted-Rmax fit by the highest molar concentration
 * among the series' included curves, and caps the result at 100. It yields null when no curve is
 * included or when the division yields no value.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using System.Linq;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features
{
    /// <summary>
    /// Returns the quotient of the KD of the Rmax fit (Chi2) and the highest concentration.
    /// </summary>
    internal sealed class KDFittedRmaxByMaxConc : IFeature
    {
        public const string NameConst = "KD (fitted Rmax) / Max conc";
        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, SeriesDataModel seriesData, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var curves = seriesData.IncludedCurves;
            // This early return keeps Max away from an empty curve set, so a series without
            // included curves gets no feature value.
            if (!curves.Any())
            {
                return null;
            }

            var maxCurveConc = curves.Max(c => c.ConcentrationInMolar);
            var cValue = MathProvider.Divide(copiedSettingsFitResultsProvider.CalculateOrGetParameterForFittedRmax(MachineLearningFitParameter.KD, seriesModel), maxCurveConc);

            if (cValue == null)
            {
                return null;
            }

            // Caps the ratio at 100. For example, a KD of 2e-6 M over a top concentration of 1e-8
            // M gives 200, which is returned as 100, while 0.5 stays 0.5.
            return Math.Min(100, cValue.Value);
        }
    }
}
