/*
 * Cuts points into calibration curves. In Serial grouping all points form one group; otherwise
 * they are grouped by solution. Each group is sorted by cumulative cycle, then by flow channel,
 * and unless the curve type is Average it is split into runs wherever the cycle number jumps by
 * more than one. A run becomes a curve only if at least one of its points has an expected
 * concentration. Curves take consecutive numbers from the shared CalibrationCurveNumber, and keep
 * the points with and without an expected concentration in separate lists.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Entity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
    public static class CalibrationCurveFactory
    {
        public static IReadOnlyCollection<CalibrationCurveModel> Create(
            IEnumerable<PointModel> calibrationWithAndWithoutExpectedConcentrationPoints,
            ConcentrationGroupingMode groupingMode,
            CalibrationExpressionType calibrationExpressionType,
            CalibrationCurveType calibrationCurveType,
            CalibrationCurveNumber number)
        {
            // ToList runs the lazy iterator exactly once, so curve numbers are drawn here and not
            // again on each enumeration.
            return Iterator(calibrationWithAndWithoutExpectedConcentrationPoints, groupingMode, calibrationExpressionType, calibrationCurveType, number).ToList();
        }

        private static IEnumerable<CalibrationCurveModel> Iterator(IEnumerable<PointModel> points, ConcentrationGroupingMode groupingMode, CalibrationExpressionType calibrationExpressionType, CalibrationCurveType calibrationCurveType, CalibrationCurveNumber number)
        {
            // A constant null key puts every point into one group in Serial mode, or into no group
            // when there are no points.
            var temporarilySolutionGroupedPoints = groupingMode == ConcentrationGroupingMode.Serial
                ? points.GroupBy(p => default(string))
                : points.GroupBy(p => p.Solution);

            foreach (var solutionGroupedPoints in temporarilySolutionGroupedPoints)
            {
                var tempCorrelationNumber = int.MinValue;
                // Collects the current run of points with consecutive or equal cycle numbers.
                var unitPoints = new List<PointModel>();
                foreach (var calibrationPoint in solutionGroupedPoints.OrderBy(p => p.CumulativeCycleNumber).ThenBy(p => p.FlowChannel))
                {
                    // Equal cycles give a difference of zero, so points on different channels in
                    // the same cycle stay together; e.g. cycles 1, 2, 2, 4 give runs {1, 2, 2} and
                    // {4}. The Average type never splits.
                    if (calibrationCurveType != CalibrationCurveType.Average && calibrationPoint.CumulativeCycleNumber - tempCorrelationNumber > 1)
                    {
                        // A run made only of points without an expected concentration is dropped
                        // and uses no curve number.
                        if (ContainsPointsWithExpectedConcentration(unitPoints))
                            yield return CreateCalibrationCurve(number, unitPoints, calibrationExpressionType);
                        unitPoints = new List<PointModel>();
                    }

                    tempCorrelationNumber = calibrationPoint.CumulativeCycleNumber;
                    unitPoints.Add(calibrationPoint);
                }

                // Flushes the last run of the group, which the loop's split check never reaches.
                if (ContainsPointsWithExpectedConcentration(unitPoints))
                    yield return CreateCalibrationCurve(number, unitPoints, calibrationExpressionType);
            }
        }

        private static bool ContainsPointsWithExpectedConcentration(IEnumerable<PointModel> points)
        {
            return points.Any(p => p.ExpectedConcentration.HasValue);
        }

        /// <summary>
        /// Takes the current number for this curve and then increments it, so curves are numbered
        /// in the order the iterator yields them.
        /// </summary>
        private static CalibrationCurveModel CreateCalibrationCurve(CalibrationCurveNumber number, IReadOnlyCollection<PointModel> calibrationWithAndWithoutExpectedConcentrationPoints, CalibrationExpressionType calibrationExpressionType)
        {
            var calibrationCurveEntity = CalibrationCurveModel.CreateDefaultEntity(calibrationExpressionType);
            calibrationCurveEntity.Number = number.Value;
            number.Increment();

            // Points are split by whether they have an expected concentration; each list is added
            // to its own entity collection and also passed to the model.
            var calibrationPoints = calibrationWithAndWithoutExpectedConcentrationPoints.Where(p => p.ExpectedConcentration.HasValue).ToList();
            var calibrationWithoutExpectedConcentrationPoints = calibrationWithAndWithoutExpectedConcentrationPoints.Where(p => !p.ExpectedConcentration.HasValue).ToList();
            foreach (var calibrationPoint in calibrationPoints)
            {
                calibrationPoint.AddTo(calibrationCurveEntity.CalibrationPoints);
            }
            foreach (var calibrationWithoutExpectedConcentrationPoint in calibrationWithoutExpectedConcentrationPoints)
            {
                calibrationWithoutExpectedConcentrationPoint.AddTo(calibrationCurveEntity.CalibrationWithoutExpectedConcentrationPoints);
            }

            return new CalibrationCurveModel(calibrationCurveEntity, calibrationPoints, calibrationWithoutExpectedConcentrationPoints);
        }
    }
}
