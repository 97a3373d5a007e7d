/*
 * Creates a new TrendCalibrationCurveCalculator on each call, passing on the expression type fixed
 * at construction together with the trends and the trend-curve collection. The calibration curves
 * argument is ignored. The collection is passed through rather than replaced, so curves the
 * calculator builds land in the caller's collection.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class TrendCalibrationCurveCalculatorFactory : ICalibrationCurveCalculatorFactory
    {
        private readonly CalibrationExpressionType _calibrationExpressionType;

        public TrendCalibrationCurveCalculatorFactory(CalibrationExpressionType calibrationExpressionType)
        {
            _calibrationExpressionType = calibrationExpressionType;
        }

        public ICalibrationCurveCalculator Create(IReadOnlyCollection<CalibrationCurveModel> calibrationCurves, IReadOnlyCollection<CalibrationTrendModel> calibrationTrends,
            CalibrationTrendCurveCollectionModel calibrationTrendCurves)
        {
            return new TrendCalibrationCurveCalculator(_calibrationExpressionType, calibrationTrends, calibrationTrendCurves);
        }
    }
}
