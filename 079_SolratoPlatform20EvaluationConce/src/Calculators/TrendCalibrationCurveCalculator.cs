/*
 * Produces a trend-corrected calibration curve for a point. The point's cycle must lie within the
 * cycle span of trends that include calibration points, and a curve already stored for the point
 * in the trend-curve collection is reused. Otherwise each successfully fitted trend is evaluated
 * at the point's cycle to give one trend point, and the points are assembled into a new curve that
 * is added to the collection and fitted. Because the collection is passed in rather than created
 * here, later calls find curves built by earlier ones.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class TrendCalibrationCurveCalculator : ICalibrationCurveCalculator
    {
        private readonly CalibrationExpressionType _calibrationExpressionType;
        private readonly IReadOnlyCollection<CalibrationTrendModel> _calibrationTrends;
        private readonly CalibrationTrendCurveCollectionModel _calibrationTrendCurves;

        public TrendCalibrationCurveCalculator(CalibrationExpressionType calibrationExpressionType,
            IReadOnlyCollection<CalibrationTrendModel> calibrationTrends, CalibrationTrendCurveCollectionModel calibrationTrendCurves)
        {
            _calibrationExpressionType = calibrationExpressionType;
            _calibrationTrends = calibrationTrends;
            _calibrationTrendCurves = calibrationTrendCurves;
        }

        /// <summary>
        /// Calculate the calibration curve with trend curve correction.
        /// If the cycle number is completely outside all trend curve intervalls we return null.
        /// </summary>
        public ICalibrationCurve Calculate(PointModel point)
        {
            // Points outside the span get null; for example, trends covering cycles 5 to 20 reject
            // cycle 25.
            if (!Contains(point.CumulativeCycleNumber))
            {
                return null;
            }

            var calibrationTrendCurveModel = _calibrationTrendCurves.FindCurve(point);
            if (calibrationTrendCurveModel != null)
            {
                return calibrationTrendCurveModel;
            }

            var trendPoints = CalculateTrendPoints(point);

            var calibrationTrendCurveEntity =
                CalibrationTrendCurveModel.CreateDefaultEntity(point.CurveKey.AsString(), _calibrationExpressionType);

            foreach (var trendPoint in trendPoints)
            {
                trendPoint.AddTo(calibrationTrendCurveEntity.TrendPoints);
            }

            calibrationTrendCurveModel =
                new CalibrationTrendCurveModel(calibrationTrendCurveEntity, trendPoints, point);
            // The curve is added before Fit runs, so it stays in the collection whatever the fit
            // result.
            _calibrationTrendCurves.Add(calibrationTrendCurveModel);

            calibrationTrendCurveModel.Fit();

            return calibrationTrendCurveModel;
        }

        private IReadOnlyCollection<TrendPointModel> CalculateTrendPoints(PointModel point)
        {
            return _calibrationTrends
                .Where(t => t.IsFitSuccessful)
                .Select(t => CalculateTrendPoint(point, t))
                .ToList();
        }

        private static TrendPointModel CalculateTrendPoint(PointModel point,
            CalibrationTrendModel calibrationTrendModel)
        {
            // Each trend is evaluated at this single cycle in the Before mode, and its expected
            // concentration pairs with that response as one x/y trend point.
            var cycleNumbers = new double[] { point.CumulativeCycleNumber };
            var yCalibration =
                calibrationTrendModel.Calculate(ChannelNormalizationMode.Before, cycleNumbers);

            var expectedConcentration = calibrationTrendModel.ExpectedConcentration;
            var observedInstrumentResponse = yCalibration[0];

            return new TrendPointModel(TrendPointModel.CreateDefaultEntity(expectedConcentration,
                observedInstrumentResponse));
        }

        private bool Contains(int cumulativeCycleNumber)
        {
            // Only trends with included calibration points count toward the span. The span runs
            // from the smallest minimum to the largest maximum, so gaps between trends still count
            // as inside.
            var relevantCalibrationTrends = _calibrationTrends
                .Where(t => t.IncludedCalibrationPoints.Any()).ToList();

            if (!relevantCalibrationTrends.Any())
            {
                return false;
            }

            var min = relevantCalibrationTrends.Min(t => t.MinCumulativeCycleNumber);
            var max = relevantCalibrationTrends.Max(t => t.MaxCumulativeCycleNumber);
            
            return min <= cumulativeCycleNumber && cumulativeCycleNumber <= max;
        }
    }
}
