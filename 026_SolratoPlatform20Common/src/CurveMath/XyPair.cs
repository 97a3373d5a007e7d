using System;

namespace Solrato.Platform20.Common.CurveMath
{
    /// <summary>
    /// Pairs an x array with a y array of the same length. It stores the caller's arrays without
    /// copying, so changes made through XValues(), YValues() or the original references are visible
    /// everywhere.
    /// </summary>
    public class XyPair
    {
        private readonly float[] _xValues;
        private readonly double[] _yValues;

        public float[] XValues()
        {
            return _xValues;
        }

        public double[] YValues()
        {
            return _yValues;
        }

        public XyPair(float[] xValues, double[] yValues)
        {
            if (xValues == null) {
                throw new ArgumentNullException("xValues");
            }
            if (yValues == null) {
                throw new ArgumentNullException("yValues");
            }

            // Equal lengths let index i address a matching x and y in both arrays.
            if (xValues.Length != yValues.Length) {
                throw new ArgumentException("xValues.Length != yValues.Length.");
            }
            _xValues = xValues;
            _yValues = yValues;
        }
    }
}
