/*
 * Converts between the stored Curve entity and the TimeCorrector types. ToCorrector accepts only
 * delta-encoded curves. It decodes the Y bytes into floats and maps the delta and time-correction
 * rows one by one. TimeCorrector works on that curve. CopyTo then writes a result that has no time
 * corrections back into the entity: it replaces the Y bytes and the delta rows and clears the
 * entity's time corrections. ToSingleArray expands the delta runs into absolute X values, which
 * the correction step needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.TimeCorrections
{
    public static class TimeCorrectorConverters
    {
        /// <summary>
        /// Creates corrector curve from entity.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="curveEntity"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="curveEntity"/> holds wrong type curves.</exception>
        public static TimeCorrectorCurve ToCorrector(this Curve curveEntity)
        {
            if (curveEntity == null)
            {
                throw new ArgumentNullException(nameof(curveEntity));
            }

            // A non-null XValues means the curve stores explicit X values; only curves that carry
            // X as XDeltaValues are accepted.
            if (curveEntity.XValues != null /* is not Segmented curve */)
            {
                throw new ArgumentException("Only segmented curves supported.", nameof(curveEntity));
            }

            return new TimeCorrectorCurve(
                curveEntity.XDeltaValues.Select(ToCorrector).ToList(),
                ToSingleArray(curveEntity.YValues),
                curveEntity.TimeCorrections.Select(ToCorrector).ToList());
        }

        /// <summary>
        /// Copies time corrector curve to entity.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="curve"/> is <c>null</c> or <paramref name="curveEntity"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentException"><paramref name="curveEntity"/> holds wrong type curves.</exception>
        public static void CopyTo(this TimeCorrectorCurve curve, Curve curveEntity)
        {
            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            if (curveEntity == null)
            {
                throw new ArgumentNullException(nameof(curveEntity));
            }

            // Only a curve whose corrections are already applied is accepted, such as the one
            // TimeCorrector returns through CreateWithoutTimeCorrections. Clearing the entity's
            // TimeCorrections below then records that the stored data is corrected.
            if (curve.TimeCorrections.Any())
            {
                throw new ArgumentException("Time corrections not empty.", nameof(curve));
            }

            curveEntity.YValues = ToByteArray(curve.YValues);
            curveEntity.TimeCorrections.Clear();
            curveEntity.XDeltaValues.Clear();
            foreach (var deltaValue in curve.XDeltaValues)
            {
                curveEntity.XDeltaValues.Add(ToEntity(deltaValue));
            }
        }

        /// <summary>
        /// Entry i fills the indices from its Index up to the next entry's Index, and the last
        /// entry fills up to length. The first entry always starts at 0. X starts at the first
        /// entry's Offset (0 if null) and continues without gaps, so later Offsets are ignored.
        /// Example with length 5, (Index 0, Delta 1, Offset 10) and (Index 3, Delta 2): 10, 11, 12,
        /// then 13, 15. Arithmetic is done in decimal and each value is cast to float. Indices must
        /// ascend, and their runs must not add up to more than length, or the writes run past the
        /// array.
        /// </summary>
        public static float[] ToSingleArray(this IReadOnlyList<TimeCorrectorXDeltaValue> inArray, int length)
        {
            if (inArray == null)
            {
                throw new ArgumentNullException(nameof(inArray));
            }

            if (length < 0)
            {
                throw new ArgumentException("length < 0", nameof(length));
            }

            var outArray = new float[length];

            // With no entries, or a zero length, the result is an array of length zeros.
            if (inArray.Count == 0 || length == 0)
            {
                return outArray;
            }

            var xValueIndex = 0;
            var offset = inArray[0].Offset ?? 0;

            for (var i = 0; i < inArray.Count; ++i)
            {
                var repeatCount = (i + 1 < inArray.Count ? inArray[i + 1].Index : length) - (i > 0 ? inArray[i].Index : 0);
                var step = inArray[i].DeltaValue;
                for (var j = 0; j < repeatCount; ++j)
                {
                    outArray[xValueIndex++] = (float)(offset + j * step);
                }
                offset += repeatCount * step;
            }

            return outArray;
        }

        private static TimeCorrectorTimeCorrection ToCorrector(this TimeCorrection timeCorrectionEntity)
        {
            if (timeCorrectionEntity == null)
            {
                throw new ArgumentNullException(nameof(timeCorrectionEntity));
            }

            return new TimeCorrectorTimeCorrection(
                timeCorrectionEntity.FromTime,
                timeCorrectionEntity.Correction);
        }

        private static TimeCorrectorXDeltaValue ToCorrector(this XDeltaValue xDeltaValueEntity)
        {
            if (xDeltaValueEntity == null)
            {
                throw new ArgumentNullException(nameof(xDeltaValueEntity));
            }

            return new TimeCorrectorXDeltaValue(
                xDeltaValueEntity.Index,
                xDeltaValueEntity.DeltaValue,
                xDeltaValueEntity.Offset);
        }

        private static XDeltaValue ToEntity(this TimeCorrectorXDeltaValue xDeltaValue)
        {
            return new XDeltaValue
            {
                Index = xDeltaValue.Index, 
                DeltaValue = xDeltaValue.DeltaValue,
                Offset = xDeltaValue.Offset
            };
        }

        /// <summary>
        /// Y is stored as consecutive 4-byte floats read by BinaryReader. Trailing bytes that do
        /// not fill a whole float are ignored, because count rounds down.
        /// </summary>
        private static float[] ToSingleArray(this IReadOnlyCollection<byte> inArray)
        {
            var stream = new MemoryStream(inArray.ToArray());

            try
            {
                using (var br = new BinaryReader(stream))
                {
                    // BinaryReader now owns the stream and disposes it. Setting the local to null
                    // stops finally from disposing it a second time, while finally still disposes
                    // it if the reader's constructor throws.
                    stream = null;

                    var count = inArray.Count / 4;
                    var outArray = new float[count];

                    for (var i = 0; i < count; ++i)
                    {
                        outArray[i] = br.ReadSingle();
                    }

                    return outArray;
                }
            }
            finally
            {
                stream?.Dispose();
            }
        }

        /// <summary>
        /// The buffer is sized to exactly 4 bytes per float. A MemoryStream built over an existing
        /// array cannot grow, so more writes than that would throw.
        /// </summary>
        private static byte[] ToByteArray(this IReadOnlyCollection<float> inArray)
        {
            var outArray = new byte[inArray.Count * Marshal.SizeOf(typeof(float))];
            MemoryStream ms = null;

            try
            {
                ms = new MemoryStream(outArray);

                using (var bw = new BinaryWriter(ms))
                {
                    // Same ownership hand-off as in the reader: BinaryWriter disposes ms. outArray
                    // keeps the written bytes after disposal because the stream only wrapped it.
                    ms = null;

                    foreach (var t in inArray)
                    {
                        bw.Write(t);
                    }
                }
            }
            finally
            {
                ms?.Dispose();
            }

            return outArray;
        }
    }
}
