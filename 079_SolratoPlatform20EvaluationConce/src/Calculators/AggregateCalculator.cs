/*
 * Groups points by their own solution, expected concentration and the solution of their
 * calibration curve, which is looked up by curve number. For every group it handles both channel
 * normalization modes in turn. For each mode it works out the mean calculated concentration, the
 * coefficient of variation and the mean compared-to-expected percent from the group's included
 * points only. It then writes these onto the included points and clears them on the excluded ones.
 */
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class AggregateCalculator
    {
        /// <summary>
        /// Every group is processed for both modes, in this order.
        /// </summary>
        private static readonly ChannelNormalizationMode[] ChannelNormalizationModes =
        {
            ChannelNormalizationMode.Before,
            ChannelNormalizationMode.After
        };

        /// <summary>
        /// Built once in the constructor; ToDictionary throws ArgumentException if two calibration
        /// curves share a number.
        /// </summary>
        private readonly IReadOnlyDictionary<int, string> _numberToSolutionMap;

        public AggregateCalculator(IEnumerable<CalibrationCurveModel> calibrationCurves)
        {
            _numberToSolutionMap = calibrationCurves.ToDictionary(c => c.Number, c => c.Solution);
        }

        public void Calculate(IEnumerable<PointModel> points)
        {
            // The anonymous key compares by value, so points match only when all three parts are
            // equal. Points with no curve number, or a number missing from the map, share a null
            // calibration solution.
            var groups = points.GroupBy(p => new
            {
                p.Solution,
                p.ExpectedConcentration,
                CalibrationSolution = GetCalibrationSolution(p.CalibrationCurveNumber)
            });

            foreach (var @group in groups)
            {
                CalculateGroup(@group.ToList());
            }
        }

        /// <summary>
        /// Returns null both for a null number and for a number no known curve has.
        /// </summary>
        private string GetCalibrationSolution(int? number)
        {
            if (!number.HasValue)
                return null;

            return _numberToSolutionMap.TryGetValue(number.Value, out var solution) ? solution : null;
        }

        private static void CalculateGroup(IReadOnlyCollection<PointModel> points)
        {
            foreach (var channelNormalizationMode in ChannelNormalizationModes)
            {
                CalculateModeGroup(channelNormalizationMode, points);
            }
        }

        /// <summary>
        /// All included points in a group get the same aggregates. For example, with three points
        /// of which two are included, the two get identical values and the third is cleared.
        /// </summary>
        private static void CalculateModeGroup(ChannelNormalizationMode channelNormalizationMode, IReadOnlyCollection<PointModel> points)
        {
            // With no included points the list is empty, and All on an empty array is true, so the
            // values calculators still run on an empty sequence.
            var aggregateResults = CalculateResults(channelNormalizationMode, points.Where(p => p.Included).ToList());
            foreach (var calibrationPoint in points)
            {
                if (calibrationPoint.Included)
                    calibrationPoint.AssignAggregateValues(channelNormalizationMode,
                        aggregateResults.AverageCalculatedConcentration,
                        aggregateResults.AverageComparedToExpectedPercent,
                        aggregateResults.CoefficientOfVariationPercent);
                else
                    calibrationPoint.ClearAggregateValues(channelNormalizationMode);
            }
        }

        private static AggregateResults CalculateResults(ChannelNormalizationMode channelNormalizationMode, IReadOnlyCollection<PointModel> points)
        {
            var calculatedConcentrations = points.Select(p => p.GetCalculatedConcentrationEqualToValue(channelNormalizationMode)).ToArray();
            float? averageCalculatedConcentration = null;
            double? coefficientOfVariationPercent = null;
            // All or nothing: one included point without a calculated concentration leaves both
            // the average and the coefficient of variation null, rather than averaging the rest.
            if (calculatedConcentrations.All(c => c.HasValue))
            {
                var calculatedConcentrationCalculator = new FloatValuesCalculator(GetNonNullValues(calculatedConcentrations));
                var calculatedConcentrationStandardDeviation = ConvertNaNToNull(calculatedConcentrationCalculator.StandardDeviation());
                averageCalculatedConcentration = ConvertNaNToNull(calculatedConcentrationCalculator.Mean());
                // Coefficient of variation as a percent of the mean, e.g. standard deviation 0.5
                // and mean 10 give 5.
                coefficientOfVariationPercent = CalculateCoefficientOfVariationPercent(calculatedConcentrationStandardDeviation, averageCalculatedConcentration);
            }

            var comparedToExpectedPercents = points.Select(p => p.GetComparedToExpectedPercent(channelNormalizationMode)).ToArray();
            double? averageComparedToExpectedPercent = null;
            // This uses the same all-or-nothing rule but checks it separately, so this average can
            // be set while the concentration aggregates are null, or the other way round.
            if (comparedToExpectedPercents.All(c => c.HasValue))
                averageComparedToExpectedPercent = ConvertNaNToNull(new DoubleValuesCalculator(GetNonNullValues(comparedToExpectedPercents)).Mean());

            return new AggregateResults(
                averageCalculatedConcentration,
                coefficientOfVariationPercent,
                averageComparedToExpectedPercent);
        }

        /// <summary>
        /// Returns null when either input is null or the mean's magnitude is at most
        /// double.Epsilon, which avoids dividing by zero. A negative mean gives a negative percent.
        /// </summary>
        private static double? CalculateCoefficientOfVariationPercent(double? standardDeviation, double? average)
        {
            return standardDeviation.HasValue && average.HasValue && Math.Abs(average.Value) > double.Epsilon
                ? 100 * standardDeviation.Value / average.Value
                : null;
        }

        /// <summary>
        /// Callers pass only arrays already checked to hold no nulls, so here the filter only
        /// unwraps the values.
        /// </summary>
        private static IEnumerable<float> GetNonNullValues(IEnumerable<float?> values)
        {
            return values.Where(v => v.HasValue).Select(v => v.Value);
        }

        private static IEnumerable<double> GetNonNullValues(IEnumerable<double?> values)
        {
            return values.Where(v => v.HasValue).Select(v => v.Value);
        }

        /// <summary>
        /// Any NaN the values calculators return is stored as null, so consumers only have to check
        /// for null.
        /// </summary>
        private static float? ConvertNaNToNull(float value)
        {
            return float.IsNaN(value) ? null : value;
        }

        private static double? ConvertNaNToNull(double value)
        {
            return double.IsNaN(value) ? null : value;
        }
    }
}
