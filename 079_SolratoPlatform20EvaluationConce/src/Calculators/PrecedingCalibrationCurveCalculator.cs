/*
 * Chooses the calibration curve nearest before a point. Only curves with at least one included
 * calibration point are considered, and for each one a signed cycle distance and channel distance
 * are computed. The curves with the smallest non-negative cycle distance are kept; if there are
 * none, the curves with the largest negative distance, i.e. the nearest following ones, are kept
 * instead. The same rule is then applied to channel distance, and the first remaining curve is
 * returned. The result is null when no curve qualifies.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class PrecedingCalibrationCurveCalculator : ICalibrationCurveCalculator
    {
        private readonly IReadOnlyCollection<CalibrationCurveModel> _calibrationCurves;

        public PrecedingCalibrationCurveCalculator(IReadOnlyCollection<CalibrationCurveModel> calibrationCurves)
        {
            _calibrationCurves = calibrationCurves;
        }

        public ICalibrationCurve Calculate(PointModel point)
        {
            // ToArray evaluates the distances once per curve, so the two passes below reuse them
            // and do not recompute them.
            var curveDistances = FindClosestDistances(_calibrationCurves
                .Where(c => c.IncludedCalibrationPoints.Any())
                .Select(c =>
                {
                    var cycleDistance = CalculateCycleDistance(c, point);
                    var channelDistance = CalculateChannelDistance(c, point);
                    return new CalibrationCurveDistance(c, cycleDistance, channelDistance);
                })
                .ToArray(), p => p.CycleDistance);
            // Every int is either at least zero or below zero, so null here means only that no
            // curve had included points.
            if (curveDistances == null)
                return null;

            var distanceMinimum = FindClosestDistances(curveDistances, p => p.ChannelDistance);
            // The first pass never returns an empty array, so this pass finds a match. Among ties,
            // First picks the earliest curve in the constructor's collection order.
            return distanceMinimum?.First().Curve;
        }

        /// <summary>
        /// Throws ArgumentException from CalculateDistance if the curve has no cumulative cycle
        /// numbers.
        /// </summary>
        private static int CalculateCycleDistance(CalibrationCurveModel calibrationCurve, PointModel point)
        {
            return CalculateDistance(calibrationCurve.CumulativeCycleNumbers.Select(f => point.CumulativeCycleNumber - f).ToArray());
        }

        private static int CalculateChannelDistance(ICalibrationCurve calibrationCurve, PointModel point)
        {
            return CalculateDistance(calibrationCurve.ChannelNormalizationFlowChannels.Select(f => point.FlowChannel - f).ToArray());
        }

        /// <summary>
        /// Prefers the nearest value at or before the point: {-3, 2, 5} gives 2, {-3, -1} gives -1,
        /// and an empty array throws.
        /// </summary>
        private static int CalculateDistance(int[] distances)
        {
            var positive = distances.Where(d => d >= 0).ToArray();
            if (positive.Any())
                return positive.Min();

            var negative = distances.Where(d => d < 0).ToArray();
            if (negative.Any())
                return negative.Max();

            throw new ArgumentException("Array is empty.", nameof(distances));
        }

        /// <summary>
        /// Returns every entry tied at the chosen distance, so the caller can break ties with a
        /// second criterion.
        /// </summary>
        private static CalibrationCurveDistance[] FindClosestDistances(CalibrationCurveDistance[] curveDistances, Func<CalibrationCurveDistance, int> accessor)
        {
            var positive = curveDistances.Where(p => accessor.Invoke(p) >= 0).ToArray();
            if (positive.Any())
            {
                var minDistance = positive.Min(accessor);
                return positive.Where(p => Equals(accessor.Invoke(p), minDistance)).ToArray();
            }

            var negative = curveDistances.Where(p => accessor.Invoke(p) < 0).ToArray();
            if (negative.Any())
            {
                var maxDistance = negative.Max(accessor);
                return negative.Where(p => Equals(accessor.Invoke(p), maxDistance)).ToArray();
            }

            return null;
        }
    }
}
