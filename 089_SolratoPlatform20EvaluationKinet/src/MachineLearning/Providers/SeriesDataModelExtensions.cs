/*
 * Helpers that compare one curve in a series with the other curves. Every method except
 * GetCurvesWithMaxConcentration searches both included and globally-included-but-locally-excluded
 * curves; that one looks at included curves only. CalculateDifference combines FindCurve and
 * CalculateSeriesMedian to set one curve's value against the median of the other curves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal static class SeriesDataModelExtensions
    {
        public static double? CalculateDifference(this SeriesDataModel seriesData,
            IKey curveKey,
            Func<CurveDataModel, double?> selector,
            double? divisor)
        {
            // The selected value of this curve is compared with the median of the same value over
            // the other curves, and the difference is scaled by divisor; null handling is left to
            // MathProvider.
            CurveDataModel currentCurve = seriesData.FindCurve(curveKey);
            double? value = selector(currentCurve);
            double? median = seriesData.CalculateSeriesMedian(currentCurve, selector);
            return MathProvider.Divide(MathProvider.Difference(value, median), divisor);
        }

        public static CurveDataModel FindCurve(this SeriesDataModel seriesData, IKey curveKey)
        {
            // First throws when no curve matches the key; keys are compared with Equals.
            return seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .First(c => Equals(c.CurveKey, curveKey));
        }

        public static double? CalculateSeriesMedian(this SeriesDataModel seriesData,
            CurveDataModel currentCurve,
            Func<CurveDataModel, double?> selector)
        {
            // The current curve is dropped by key and null selections are skipped, so the median
            // uses only the other curves that have a value.
            List<double> values = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .Where(c => !Equals(c.CurveKey, currentCurve.CurveKey))
                .Select(selector)
                .Where(d => d.HasValue)
                .Select(d => d.GetValueOrDefault())
                .ToList();

            // An empty list gives null instead of being passed to CalculateMedian.
            return values.Any() ? values.CalculateMedian() : null;
        }

        public static IEnumerable<CurveDataModel> GetCurvesWithMaxConcentration(this SeriesDataModel seriesData)
        {
            IReadOnlyList<CurveDataModel> curves = seriesData.IncludedCurves;
            // Max throws on an empty included list; the filter below uses exact equality, so
            // several curves can share the maximum concentration.
            double maxConcentration = curves.Max(c => c.ConcentrationInMolar);
            return curves.Where(c => Equals(c.ConcentrationInMolar, maxConcentration));
        }

        public static DoubleValuesCalculator CreateReferenceAffinityRangeResponseCalculator(
            this SeriesDataModel seriesData, IKey curveKeyToSkip)
        {
            // Uses the same set of other curves as the median, skipping curveKeyToSkip and any
            // curve without a reference relative response; null is returned when none remain.
            List<double> responses = seriesData.IncludedCurves.Concat(seriesData.GloballyIncludedButLocallyExcludedCurves)
                .Where(c => !Equals(c.CurveKey, curveKeyToSkip))
                .Select(c => c.ReferenceReportPoints.AffinityRange.RelativeResponse)
                .Where(r => r.HasValue)
                .Select(r => r.Value)
                .ToList();

            return responses.Any() ? new DoubleValuesCalculator(responses) : null;
        }
    }
}
