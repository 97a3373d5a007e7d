/*
 * Holds two negative integer constants named for the average and trends calibration curve kinds.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    public static class CalibrationCurveNumberType
    {
        public const int Average = -1;
        public const int Trends = -2;
    }
}
