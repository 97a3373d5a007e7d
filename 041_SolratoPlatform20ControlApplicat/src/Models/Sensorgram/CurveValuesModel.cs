/*
 * Holds a curve's X and Y as double arrays plus a Y offset, which defaults to the first Y value,
 * and turns them into aligned or interpolated forms for charting. The constructors that take
 * arrays keep them without copying when the length matches both, and copy a prefix otherwise. The
 * constructors that take an offset then overwrite YOffset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class CurveValuesModel
    {
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public double[] XValues { get; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public double[] YValues { get; }

        public double YOffset { get; private set; }

        public bool IsEmpty => YValues?.Length == 0;

        public CurveValuesModel()
        {
            XValues = Array.Empty<double>();
            YValues = Array.Empty<double>();
        }

        public CurveValuesModel(XyValues values)
        {
            XValues = ToDoubleArray(values.XValues);
            YValues = values.YValues.ToArray();
            if (YValues.Length != 0)
            {
                YOffset = YValues[0];
            }
        }

        /// <summary>
        /// length is clipped to the X array length. Example: length 4 with 6-element arrays copies
        /// the first 4 points, while length 6 with both arrays of 6 stores them as they are, so
        /// later changes by the caller show through.
        /// </summary>
        public CurveValuesModel(double[] xArray, double[] yArray, int length)
        {
            if (length > xArray.Length)
            {
                length = xArray.Length;
            }
            if (length == xArray.Length && length == yArray.Length)
            {
                XValues = xArray;
                YValues = yArray;
                if (yArray.Length != 0)
                {
                    YOffset = yArray[0];
                }
            }
            else
            {
                XValues = new double[length];
                YValues = new double[length];
                // Nothing is copied when the Y array is empty, leaving zero-filled arrays of the
                // clipped length.
                if (yArray.Length != 0)
                {
                    Array.Copy(xArray, XValues, length);
                    Array.Copy(yArray, YValues, length);
                    YOffset = yArray[0];
                }
            }
        }

        public CurveValuesModel(double[] xArray, double[] yArray) : this(xArray, yArray, xArray.Length)
        {
        }

        /// <summary>
        /// Runs the array constructor first, then replaces its first-Y offset with the given one.
        /// </summary>
        public CurveValuesModel(double yOffset, double[] xArray, double[] yArray, int length) : this(xArray, yArray, length)
        {
            YOffset = yOffset;
        }

        public CurveValuesModel(double yOffset, double[] xArray, double[] yArray) : this(yOffset, xArray, yArray, xArray.Length)
        {
        }

        public void UpdateYOffset(double newYOffset)
        {
            YOffset = newYOffset;
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private double[] ToDoubleArray(IReadOnlyCollection<float> floats)
        {
            var result = new double[floats.Count];
            var i = 0;
            foreach (var point in floats)
            {
                result[i++] = point;
            }
            return result;
        }

        /// <summary>
        /// NoAlignment returns the stored YValues array itself. Other alignments return a new array
        /// shifted down by their offset; for example, StartAtZeroAlignment turns [5,7,9] into
        /// [0,2,4].
        /// </summary>
        public double[] TransformYDataIfNeeded(ICurveAlignment alignment)
        {
            if (alignment is NoAlignment)
            {
                return YValues;
            }
            if (YValues.Length == 0)
            {
                return Array.Empty<double>();
            }
            var newYOffset = alignment.YOffset(this);

            var newArray = new double[YValues.Length];
            for (var i = 0; i < YValues.Length; i++)
            {
                newArray[i] = YValues[i] - newYOffset;
            }
            return newArray;
        }

        /// <summary>
        /// Always applies the offset, which is 0 for NoAlignment, and narrows X to float. Y is
        /// indexed by the length of X, so Y must be at least as long.
        /// </summary>
        public XyValues ToXyValues(ICurveAlignment alignment)
        {
            var floatXArray = new float[XValues.Length];
            var doubleYArray = new double[XValues.Length];
            var newYOffset = alignment.YOffset(this);
            for (var i = 0; i < XValues.Length; i++)
            {
                floatXArray[i] = (float) XValues[i];
                doubleYArray[i] = YValues[i] - newYOffset;
            }
            return new XyValues(floatXArray, doubleYArray);
        }

        /// <summary>
        /// Builds a float-X copy on every call and leaves the interpolation to
        /// XyValues.CalculateInterpolatedY.
        /// </summary>
        public double YValueAt(double xValue)
        {
            var floatXArray = new float[XValues.Length];
            for (var i = 0; i < XValues.Length; i++)
            {
                floatXArray[i] = (float)XValues[i];
            }
            var xyValues = new XyValues(floatXArray, YValues);
            return xyValues.CalculateInterpolatedY((float)xValue);
        }
    }
}
