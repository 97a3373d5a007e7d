/*
 * Immutable record of a calibration curve with its signed cycle and channel distances to a point;
 * a non-negative distance means the curve lies at or before the point.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Calculators
{
    public class CalibrationCurveDistance
    {
        public CalibrationCurveModel Curve { get; }
        public int CycleDistance { get; }
        public int ChannelDistance { get; }

        public CalibrationCurveDistance(CalibrationCurveModel curve, int cycleDistance, int channelDistance)
        {
            Curve = curve;
            CycleDistance = cycleDistance;
            ChannelDistance = channelDistance;
        }
    }
}
