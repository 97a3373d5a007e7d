/*
 * Builds a PrecedingCalibrationCurveCalculator from the calibration curves alone. The trend and
 * trend-curve arguments that ICalibrationCurveCalculatorFactory requires are ignored, so the
 * result does not depend on calibration trends.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class PrecedingCalibrationCurveCalculatorFactory : ICalibrationCurveCalculatorFactory
    {
        public ICalibrationCurveCalculator Create(IReadOnlyCollection<CalibrationCurveModel> calibrationCurves, IReadOnlyCollection<CalibrationTrendModel> calibrationTrends,
            CalibrationTrendCurveCollectionModel calibrationTrendCurves)
        {
            return new PrecedingCalibrationCurveCalculator(calibrationCurves);
        }
    }
}
