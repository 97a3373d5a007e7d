/*
 * Read-only curve holding delta-encoded X runs, Y values and time corrections. ToCorrector builds
 * it from an entity. TimeCorrector.PerformCorrection turns it into a corrected curve, and CopyTo
 * stores that result back.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Import.TimeCorrections
{
    public class TimeCorrectorCurve
    {
        public IReadOnlyList<TimeCorrectorXDeltaValue> XDeltaValues { get; }
        public IReadOnlyList<float> YValues { get; }
        public IReadOnlyList<TimeCorrectorTimeCorrection> TimeCorrections { get; }

        public TimeCorrectorCurve(IReadOnlyList<TimeCorrectorXDeltaValue> xDeltaValues, IReadOnlyList<float> yValues, IReadOnlyList<TimeCorrectorTimeCorrection> timeCorrections)
        {
            XDeltaValues = xDeltaValues;
            YValues = yValues;
            TimeCorrections = timeCorrections;
        }

        /// <summary>
        /// An empty correction array marks the curve as already corrected, which CopyTo requires.
        /// </summary>
        public static TimeCorrectorCurve CreateWithoutTimeCorrections(IReadOnlyList<TimeCorrectorXDeltaValue> xDeltaValues, IReadOnlyList<float> yValues)
        {
            return new TimeCorrectorCurve(xDeltaValues, yValues, new TimeCorrectorTimeCorrection[0]);
        }
    }
}
