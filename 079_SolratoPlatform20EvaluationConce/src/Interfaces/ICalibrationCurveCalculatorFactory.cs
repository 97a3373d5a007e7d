/*
 * Builds a curve calculator from a group's calibration curves, trends and trend curves;
 * ResultsCalculator builds a new one for each point it calculates.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface ICalibrationCurveCalculatorFactory
    {
        ICalibrationCurveCalculator Create(
            IReadOnlyCollection<CalibrationCurveModel> calibrationCurves,
            IReadOnlyCollection<CalibrationTrendModel> calibrationTrends,
            CalibrationTrendCurveCollectionModel calibrationTrendCurves);
    }
}
