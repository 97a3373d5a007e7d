using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Import.TimeCorrections
{
    /// <summary>
    /// Converts a curve with time corrections into one without, keeping the original time points.
    /// </summary>
    internal static class TimeCorrector
    {
        /// <summary>
        /// Create corrected sensorgram data.
        /// </summary>
        /// <param name="curve">Sensorgram data from the original BLR file.</param>
        public static TimeCorrectorCurve PerformCorrection(TimeCorrectorCurve curve)
        {
            // With no corrections, or all of them zero, the curve is returned unchanged apart from
            // dropping the correction list.
            if (curve.TimeCorrections.All(c => decimal.Equals(c.Correction, 0)))
            {
                return TimeCorrectorCurve.CreateWithoutTimeCorrections(curve.XDeltaValues, curve.YValues);
            }

            // Expands the delta encoding into one x value per y value.
            float[] xValuesIn = TimeCorrectorConverters.ToSingleArray(curve.XDeltaValues, curve.YValues.Count);

            // "Corrected" is the result of applying the time correction.
            var xValuesCorrected = new List<float>();
            var yValuesCorrected = new List<float>();
            // Shifts each x by its correction; points whose shifted x does not rise are dropped.
            PerformValueCorrection(xValuesIn, curve.YValues, curve.TimeCorrections.ToList(), xValuesCorrected, yValuesCorrected);

            var yValuesOut = new List<float>();
            // Resamples the shifted curve back onto the original x values.
            Interpolate(xValuesIn, xValuesCorrected, yValuesCorrected, yValuesOut);

            // Interpolation may stop early, so only deltas whose Index lies within the shortened y
            // list are kept.
            return TimeCorrectorCurve.CreateWithoutTimeCorrections(curve.XDeltaValues.TakeWhile(d => d.Index < yValuesOut.Count).ToList(), yValuesOut);
        }

        /// <summary>
        /// Produces strictly increasing corrected x values, which Interpolate needs for its bracket
        /// search.
        /// </summary>
        private static void PerformValueCorrection(
            IReadOnlyList<float> xValuesIn,
            IReadOnlyList<float> yValuesIn,
            IList<TimeCorrectorTimeCorrection> timeCorrections,
            ICollection<float> xValuesCorrected,
            ICollection<float> yValuesCorrected)
        {
            var points = xValuesIn.Count;
            var previousXValueCorrected = float.NegativeInfinity;

            for (var i = 0; i < points; i++)
            {
                var xValueIn = xValuesIn[i];
                var yValueIn = yValuesIn[i];
                // Corrections are non-negative, so a point only moves earlier; for example x 10
                // with correction 2 becomes 8.
                var xValueCorrected = xValueIn - (float)GetCorrection(xValueIn, timeCorrections);

                // remove values which are out of order
                if (i > 0 && xValueCorrected <= previousXValueCorrected)
                {
                    continue;
                }

                xValuesCorrected.Add(xValueCorrected);
                yValuesCorrected.Add(yValueIn);
                previousXValueCorrected = xValueCorrected;
            }
        }

        /// <summary>
        /// Picks the correction of the last range whose FromTime is at or below x. Corrections must
        /// be sorted by FromTime and must not be empty.
        /// </summary>
        private static decimal GetCorrection(float x, IList<TimeCorrectorTimeCorrection> timeCorrections)
        {
            var size = timeCorrections.Count;

            if (size == 1)
            {
                return timeCorrections[0].Correction;
            }

            var i = 0;

            for (; i < (size - 1); i++)
            {
                if (x >= timeCorrections[i].FromTime && x < timeCorrections[i + 1].FromTime)
                {
                    return timeCorrections[i].Correction;
                }
            }

            // Past the loop, i is size - 1, so x values outside every range, including those
            // before the first FromTime, take the last correction.
            return timeCorrections[i].Correction;
        }

        /// <summary>
        /// Take data that have been subjected to correction with varying steps per point.
        /// Interpolate to get 'samples per second'.
        /// </summary>
        /// <param name="xValuesIn">X values before correction.</param>
        /// <param name="xValuesCorrected">X values after correction.</param>
        /// <param name="yValuesCorrected">Y values after correction.</param>
        /// <param name="yValuesOut">Will receive the interpolated Y values.</param>
        internal static void Interpolate(
            IReadOnlyList<float> xValuesIn,
            IReadOnlyList<float> xValuesCorrected, 
            IReadOnlyList<float> yValuesCorrected, 
            ICollection<float> yValuesOut)
        {
            // i0 only moves forward because xValuesIn rises, so the whole search is linear.
            var i0 = 0;
            // The count comes from the corrected list, which is never longer than xValuesIn.
            var points = yValuesCorrected.Count;
            var x0 = xValuesCorrected[0];
            // Indexing the first and last items throws on an empty corrected list.
            var x1 = xValuesCorrected[points - 1];
            var y0 = yValuesCorrected[0];
            var y1 = yValuesCorrected[points - 1];

            for (var i = 0; i < points; i++)
            {
                var xIn = xValuesIn[i];

                if (xIn < x0)
                {
                    // Less than min,
                    // no need to interpolate,
                    // move to the next compressed value.
                    continue;
                }

                if (xIn > x1)
                {
                    // Greater than max,
                    // no need to interpolate
                    // we must have reached the end of the data.
                    break;
                }

                double value;

                // Exact ends are taken directly, because the bracket search below needs a point on
                // each side.
                if (Math.Abs(xIn - x0) < float.Epsilon)
                {
                    // Data is the same as the compressed x-data at this position,
                    // no interpolation required
                    // but we need to move to the next data.
                    value = y0;
                }
                else if (Math.Abs(xIn - x1) < float.Epsilon)
                {
                    // Data is the same as the compressed x-data at this position,
                    // no interpolation required.
                    value = y1;
                }
                else
                {
                    // Ends within the range because xIn lies strictly between x0 and x1 and the
                    // corrected x values rise.
                    while (true)
                    {
                        // we know that xData is greater than xCorrected[i0]
                        // now find the correct bracket
                        if (xValuesCorrected[i0] <= xIn && xValuesCorrected[i0 + 1] > xIn)
                        {
                            // Left and right bracket points on x-axis with corresponding y-values.
                            double xLeft = xValuesCorrected[i0];
                            double xRight = xValuesCorrected[i0 + 1];
                            double yLeft = yValuesCorrected[i0];
                            double yRight = yValuesCorrected[i0 + 1];

                            // Line equation, y = kx + m
                            value = yLeft + (xIn - xLeft) / (xRight - xLeft) * (yRight - yLeft);
                            break;
                        }

                        i0++;
                    }
                }

                yValuesOut.Add((float)value);
            }
        }
    }
}
