/*
 * Condenses a set of samples into the figures reported for one point. Given paired x and y values,
 * it takes the median y as the absolute response, adds the y spread and range, and takes the slope
 * and residual deviation from a linear regression. Given only y values, it keeps just the mean as
 * the response and sets every other figure to null. NaN results become null through the
 * NullableConverters extensions.
 */
using System;

namespace Solrato.Platform20.Common.CurveMath
{
    public class ReportPointValues
    {
        public double AbsoluteResponse { get; private set; }
        public double? Slope { get; private set; }
        public double? StandardDeviation { get; private set; }
        public double? LinearRegressionStandardDeviation { get; private set; }

        public double? MaxValue { get; private set; }
        public double? MeanValue { get; private set; }
        public double? MinValue { get; private set; }

        /// <summary>
        /// The point this point belongs to; may be null
        /// </summary>
        public XyPoint Point {get; private set; }


        public ReportPointValues(XyValues xyValues)
            : this(xyValues, null) {
        }

        public ReportPointValues(XyValues xyValues, XyPoint xyPoint)
        {
            if (xyValues == null) {
                throw new ArgumentNullException("xyValues");
            }

            Point = xyPoint;

            // Both calculators are built before LinearRegression, so the y calculator's cached
            // mean and squared deviations are shared with the regression.
            var floatCalculator = new FloatValuesCalculator(xyValues.XValues);
            var yValuesCalculator = new DoubleValuesCalculator(xyValues.YValues);

            // The median is used as the response, so a single outlying y value does not shift it
            // the way it would shift the mean.
            AbsoluteResponse = yValuesCalculator.Median();

            StandardDeviation = yValuesCalculator.StandardDeviation().ToNullable();
            // Min and Max throw on empty input, and LinearRegression throws on fewer than three
            // points or on x and y counts that differ.
            MaxValue = yValuesCalculator.Max().ToNullable();
            MeanValue = yValuesCalculator.Mean().ToNullable();
            MinValue = yValuesCalculator.Min().ToNullable();

            var linearRegression = new LinearRegression(floatCalculator, yValuesCalculator);

            // A null slope from the regression, which occurs when all x values are equal, stays
            // null here.
            Slope = linearRegression.Slope != null ? linearRegression.Slope.Value : null;
            LinearRegressionStandardDeviation = linearRegression.LinearRegressionStandardDeviation != null ? 
                linearRegression.LinearRegressionStandardDeviation.Value : null;
        }

        public ReportPointValues(double[] yValues, XyPoint xyPoint)
        {
            // Point is assigned before the null check, although the exception means the object is
            // never returned to the caller.
            Point = xyPoint;

            if (yValues == null) {
                throw new ArgumentNullException("yValues");
            }
            var count = yValues.Length;
            if (count < 1)
                throw new ArgumentException("Too few points in array.");
            var sum = (double)0;
            for (var i = 0; i < count; i++) {
                sum += yValues[i];
            }
            // The mean is rounded to float precision before being stored as a double. Example: {1,
            // 2, 6} sums to 9, so the response is 3.
            AbsoluteResponse = (float)(sum / count);
            Slope = null;
            StandardDeviation = null;
            LinearRegressionStandardDeviation = null;
            MaxValue = null;
            MeanValue = null;
            MinValue = null;
        }
    }
}
