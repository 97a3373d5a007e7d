/*
 * Chooses the calibration curve for a point, or null when none applies.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface ICalibrationCurveCalculator
    {
        ICalibrationCurve? Calculate(PointModel point);
    }
}
