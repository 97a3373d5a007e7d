/*
 * Computes one binding-to-reference value per run from the early stability relative responses of
 * all included sample curves. Series are grouped by run name, and reference report points are
 * built for each curve with its series' selected affinity range. The values are then reduced with
 * Median, and a run with no values maps to null.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.BelbeZo.Statistics;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Factories;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers.FitProviders
{
    internal class BindingToReferenceProvider : IBindingToReferenceProvider
    {
        private readonly ReportPointsDataModelFactory _reportPointsDataModelFactory;

        internal BindingToReferenceProvider(ReportPointsDataModelFactory reportPointsDataModelFactory)
        {
            _reportPointsDataModelFactory = reportPointsDataModelFactory;
        }

        /// <remarks>Must be called after SelectedAffinityRange has been correctly initialized.</remarks>
        public Dictionary<string, double?> CalculateBindingToReferenceAverage(IEnumerable<IFeatureSeriesModel> seriesModels)
        {
            var res = new Dictionary<string, double?>();
            // Grouping gives one group per distinct run name, so the Add below never meets a
            // duplicate key.
            var perRunSampleCurves = seriesModels.GroupBy(s => s.RunName).ToList();
            foreach (var runSeries in perRunSampleCurves)
            {
                var runReferenceReportPointsModels = new List<ReportPointsDataModel>();

                foreach (var seriesModel in runSeries)
                {
                    foreach (var kinCurveModel in seriesModel.AllIncludedSampleCurves)
                    {
                        // Each curve is evaluated with the SelectedAffinityRange of the series it
                        // belongs to.
                        var referenceReportPointsModel = _reportPointsDataModelFactory.CalculateReferenceReportPoints(kinCurveModel, seriesModel.SelectedAffinityRange);
                        runReferenceReportPointsModels.Add(referenceReportPointsModel);
                    }
                }

                double? average = CalculateBindingToReferenceAverageAndStdForIncludedCurves(runReferenceReportPointsModels);
                res.Add(runSeries.Key, average);
            }

            return res;
        }

        private static double? CalculateBindingToReferenceAverageAndStdForIncludedCurves(
            IEnumerable<ReportPointsDataModel> reportPoints)
        {
            // Curves without an early stability relative response are left out rather than counted
            // as zero.
            var bindingToReference = reportPoints
                .Where(r => r.StabilityEarly.RelativeResponse.HasValue)
                .Select(r => r.StabilityEarly.RelativeResponse.Value)
                .ToList();

            // An empty list has no median, so null marks a run with no usable curves; the run
            // still gets its entry.
            if (!bindingToReference.Any())
            {
                return null;
            }

            return bindingToReference.ToArray().Median();
        }
    }
}
