/*
 * Computes a feature that relates the KD of the constant-Rmax fit to the highest molar
 * concentration among the series' included curves, capped at 100. It yields null when no curve is
 * included or when the division yields no value.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using System;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features
{
    /// <summary>
    /// Returns the quotient of the KD of the RmaxConst fit (Chi2) and the highest concentration.
    /// </summary>
    internal sealed class KDConstRmaxByMaxConc : IFeature
    {
        public const string NameConst = "KD (constant Rmax) / Max conc";
        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, SeriesDataModel seriesData, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var curves = seriesData.IncludedCurves;
            // With no included curve there is no top concentration, so the feature is left
            // undefined and Max is never run on an empty set.
            if (!curves.Any())
            {
                return null;
            }

            var maxCurveConc = curves.Max(c => c.ConcentrationInMolar);
            var cValue = MathProvider.Divide(copiedSettingsFitResultsProvider.CalculateOrGetParameterForConstantRmax(MachineLearningFitParameter.KD, seriesModel), maxCurveConc);

            if (cValue == null)
            {
                return null;
            }

            // Caps large ratios at 100. For example, a KD of 5e-4 M over a top concentration of
            // 1e-6 M gives 500, which is returned as 100.
            return Math.Min(100, cValue.Value);
        }
    }
}
