/*
 * Fits a least-squares line to paired x and y samples, using the two calculators' cached means and
 * squared deviations. It stores the slope and the residual standard deviation, or null for both
 * when the x values do not vary. NullableConverters turn NaN, infinite or out-of-range results
 * into null, so callers test for null instead of NaN.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.CurveMath
{
    public class LinearRegression
    {
        public float? Slope { get; private set; }
        public float? LinearRegressionStandardDeviation { get; private set; }

        public LinearRegression(IEnumerable<float> xValues, IEnumerable<double> yValues)
            : this(new FloatValuesCalculator(xValues), new DoubleValuesCalculator(yValues)) {
        }

        public LinearRegression(FloatValuesCalculator xValues, DoubleValuesCalculator yValues)
        {
            if (yValues == null) {
                throw new ArgumentNullException("yValues");
            }
            if (xValues == null) {
                throw new ArgumentNullException("xValues");
            }
            if (xValues.Length != yValues.Length) {
                throw new ArgumentException("xvalues and yvalues must be of same length");
            }
            var numberOfData = xValues.Length;

            // The residual variance divides by n-2, so fewer than three points would divide by
            // zero or by a negative count.
            if (numberOfData < 3)
                throw new ArgumentException("Too few points to find fitted line.");
            
            var squaredDeviations = xValues.SumOfSquaredDeviations();
            // When every x is equal, Sxx is 0 and no slope exists, so both results become null.
            if (squaredDeviations > 0) {
                var sum = (double)0;
                for (var i = 0; i < xValues.Length; i++) {
                    // The Mean calls are cached after the first loop pass, so repeated calls here
                    // cost nothing extra.
                    sum += (xValues[i] - xValues.Mean()) * (yValues[i] - yValues.Mean());
                }
                
                // Slope = Sxy / Sxx. Example: x {0, 1, 2} and y {1, 3, 5} give Sxy = 4 and Sxx =
                // 2, so the slope is 2.
                Slope = (sum/squaredDeviations).ToNullableFloat();

                // linear regression standard deviation
                var v = (yValues.SumOfSquaredDeviations() - sum * sum / squaredDeviations) / (numberOfData - 2);
                // Continuing the example, Syy = 8 and 8 - 16 / 2 = 0, so this gives 0. If rounding
                // makes v slightly negative, Sqrt yields NaN and the property becomes null.
                LinearRegressionStandardDeviation = Math.Sqrt(v).ToNullableFloat();
            } else {
                Slope = null;
                LinearRegressionStandardDeviation = null;
            }
        }
    }
    
    
    public static class NullableConverters{
        /// <summary>
        /// NaN and both infinities map to null, and every finite value passes through unchanged.
        /// </summary>
        public static double? ToNullable(this double value) {
            return double.IsNaN(value) || double.IsInfinity(value) ? null : value;
        }
        
        public static float? ToNullable(this float value) {
            return float.IsNaN(value) || float.IsInfinity(value) ? null : value;
        }

        public static float? ToNullableFloat(this double value) {
            if (double.IsNaN(value) || double.IsInfinity(value)) {
                return null;
            }
            // A finite double beyond float range, such as 1e300, becomes float infinity here and
            // is then turned into null.
            var result = (float) value;    // may overflow
            return float.IsNaN(result) || float.IsInfinity(result) ? null : result;
        }
    }
}
