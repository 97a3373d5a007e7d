/*
 * Static numeric helpers for the machine learning features: null-propagating division and
 * difference, median and upper quartile, minimum and maximum responses over curves, and a clamped
 * normalization factor. Helpers that return a nullable value give null when an input is null or
 * there is nothing to aggregate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

using Math = System.Math;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal static class MathProvider
    {
        public static double? Divide(double? a, double? b)
        {
            // Null if either input is null or b is zero, so Divide(6, 0) gives null rather than
            // infinity.
            return
                a.HasValue && b.HasValue && Math.Abs(b.Value) > 0
                    ? a / b
                    : null;
        }

        public static double? Difference(double? a, double? b)
        {
            return
                a.HasValue && b.HasValue
                    ? a - b
                    : null;
        }

        public static double CalculateMedian(this IEnumerable<double> values)
        {
            var valuesCalculator = new DoubleValuesCalculator(values);
            return valuesCalculator.Median();
        }

        public static double? CalculateMaxAffinityRangeRelResp(ICurveExcludeSeriesModel seriesModel)
        {
            // Pools the non-null affinity points of all globally included sample curves.
            var affinityPoints = seriesModel
                .AllGloballyIncludedSampleCurves
                .SelectMany(c => c.AffinityPoints)
                .Where(p => p != null)
                .ToList();

            // Null when no curve has a point.
            return affinityPoints.Any() ? affinityPoints.Max(p => p.Response) : null;
        }

        public static double? CalculateMinAffinityRangeRelResp(ICurveExcludeSeriesModel seriesModel)
        {
            var affinityPoints = seriesModel
                .AllGloballyIncludedSampleCurves
                .SelectMany(c => c.AffinityPoints)
                .Where(p => p != null)
                .ToList();

            return affinityPoints.Any() ? affinityPoints.Min(p => p.Response) : null;
        }

        public static double? CalculateMaxStabilityLateRelResp(SeriesDataModel seriesData)
        {
            // Pools included curves with globally included but locally excluded ones, skipping
            // curves that lack a stability late relative response.
            var relativeResponcesStabilityLate = seriesData
                .IncludedCurves
                .Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .Select(c => c.SampleReportPoints.StabilityLate.RelativeResponse)
                .Where(r => r.HasValue)
                .Select(r => r.Value)
                .ToList();

            return relativeResponcesStabilityLate.Any() ? relativeResponcesStabilityLate.Max() : null;
        }

        public static double CalculateUpperQuartile(this IReadOnlyCollection<double> values)
        {
            // Sorts the values, skips the lower (1 + n) / 2 of them and takes the median of the
            // rest; for n = 5 it skips 3, and for n = 4 it skips 2.
            var orderedValues = values.OrderBy(v => v).ToList();

            var valuesCalculator = new DoubleValuesCalculator(
                orderedValues.Skip((1 + values.Count) / 2));

            return valuesCalculator.Median();
        }

        public static double? CalculateNormalizationFactor(double? curveReferenceValue, double? expectedRmax)
        {
            // Raises the reference value to at least 3, then caps it at expectedRmax; reference 1
            // with expected 10 gives 3, and reference 20 with expected 10 gives 10.
            return expectedRmax.HasValue && curveReferenceValue.HasValue
                ? Math.Min(expectedRmax.Value, Math.Max(3, curveReferenceValue.Value))
                : null;
        }
    }
}
