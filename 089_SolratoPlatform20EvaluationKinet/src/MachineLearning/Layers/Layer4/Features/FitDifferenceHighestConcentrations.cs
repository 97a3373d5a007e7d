/*
 * Scores how far the steady-state affinity fit misses the two highest concentrations, scaled by a
 * normalization factor. Calculate returns null unless there is a current steady-state affinity fit
 * with exactly one non-null affinity point per curve. The helper then also needs a valid fit and
 * at least two distinct concentrations.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    using System.Linq;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

    internal sealed class FitDifferenceHighestConcentrations : IFeature
    {
        public const string NameConst = "Largest concentrations fit error";

        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, double? expectedRmax)
        {
            // All three conditions must hold before CurrentFitModelAffinity is read; if any one
            // fails, the feature is null.
            if (!seriesModel.FitExistsAffinity || !MachineLearningFitHelper.IsCurrentSteadyState(seriesModel) || !seriesModel.HasExactlyOneAffinityPointInAllIncludedAndExcludedCurvesAndItIsNotNull)
            {
                return null;
            }

            FitModelAffinity fitModel = seriesModel.CurrentFitModelAffinity;
            return CalculateNormalizedFitDifferenceForHighestConcentrations(seriesModel, expectedRmax, fitModel);
        }

        private static double? CalculateNormalizedFitDifferenceForHighestConcentrations(IFeatureSeriesModel seriesModel, double? expectedRmax, FitModelAffinity fitModel)
        {
            // Responses at the same molar concentration are averaged into one entry, and the list
            // is sorted highest concentration first, so indexes 0 and 1 are the two largest
            // distinct concentrations.
            var concentrationResponses = seriesModel.AllIncludedSampleCurves.ToList().SelectMany(c => c.AffinityPoints).Where(p => p != null).GroupBy(p => p.MolarConcentration).Select(g => new ContinuousOrderPenaltyCalculator.ConcentrationAndResponse(g.Key, g.Average(p => p.Response))).OrderByDescending(q => q.MolarConcentration).ToList();

            if (fitModel == null || !fitModel.Results.IsValid || concentrationResponses.Count < 2)
            {
                return null;
            }

            var c1 = concentrationResponses[0];
            // e1 is observed minus fitted at the top concentration, while e2 below is fitted minus
            // observed at the next one. Both are positive when the top point sits above the curve
            // and the next one sits below it.
            double e1 = c1.AverageResponse - fitModel.CreateYArray(new[] { c1.MolarConcentration }).First();
            double e2 = fitModel.CreateYArray(new[] { concentrationResponses[1].MolarConcentration }).First() - concentrationResponses[1].AverageResponse;
            var normalizationFactor = MathProvider.CalculateNormalizationFactor(concentrationResponses[0].AverageResponse, expectedRmax);
            var sum = e1 + e2;
            // Example: averages 50 and 40 against fitted values 45 and 42 give e1 = 5 and e2 = 2,
            // a sum of 7; a factor of 10 returns 0.7, and a null factor returns null.
            return normalizationFactor == null ? (double?)null : sum / normalizationFactor.Value;
        }
    }
}
