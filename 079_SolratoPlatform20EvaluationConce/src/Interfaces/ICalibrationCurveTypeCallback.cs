/*
 * Exposes the selected calibration curve type: preceding, average or trends.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces
{
    public interface ICalibrationCurveTypeCallback
    {
        CalibrationCurveType CalibrationCurveType { get; }
    }
}
