using System;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Relative reference stability early for series.
    /// Ranking: -
    /// Layer: 4
    /// </summary>
    internal sealed class RefStabilityEarly : Interfaces.IFeature
    {
        public const string NameConst = "Relative reference stability early";

        public string Name => NameConst;

        /// <summary>
        /// Calculates the relative reference stability early for the series.
        /// </summary>
        /// <param name="seriesData">Input model.</param>
        /// <param name="medianStabilityEarly">Median Stability Early.</param>
        public static double? Calculate(SeriesDataModel seriesData, double? medianStabilityEarly)
        {
            // The reference value is only defined relative to the median, so no median means no
            // feature.
            if (medianStabilityEarly == null)
            {
                return null;
            }

            var referenceReportPointsEnumerable = seriesData.IncludedCurves.Select(c => c.ReferenceReportPoints);
            // Starts empty so the first real difference sets it. If no curve has a
            // stability-early response, null is returned.
            double? result = null;
            foreach (var referenceReportPoints in referenceReportPointsEnumerable)
            {
                var relativeResponse = referenceReportPoints.StabilityEarly.RelativeResponse;
                if (relativeResponse != null)
                {
                    // Difference from the median; e.g. response 3.0 with median 1.0 gives 2.0. The
                    // largest one is kept.
                    var currentResult = (double)(relativeResponse - medianStabilityEarly);
                    if (result == null || currentResult > result)
                    {
                        result = currentResult;
                    }
                }
            }

            return result;
        }
    }
}
