/*
 * Computes summary statistics over a fixed set of float values, the same way the double calculator
 * does, but with mixed precision. Sum, squared deviations and standard deviation are held as
 * doubles, while the mean, median, minimum and maximum come back as floats. Each derived value is
 * cached on first request, and the chain runs from Sum through Mean and SumOfSquaredDeviations to
 * StandardDeviation. LinearRegression reads this type through its indexer and its cached Mean.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.CurveMath
{
    public class FloatValuesCalculator
    {
        private readonly float[] _values;
        /// <summary>
        /// The mean is cached at float precision, so every deviation is measured from a rounded
        /// value.
        /// </summary>
        private float? _mean;
        private double? _sum;
        private double? _standardDeviation;
        private double? _squaredStandardDeviation;

        public FloatValuesCalculator(IEnumerable<float> values)
        {
            if (values == null) {
                throw new ArgumentNullException("values");
            }
            // The input is copied here, which keeps the caches valid after the caller's sequence
            // changes.
            _values = values.ToArray();
        }

        public int Length
        {
            get { return _values.Length; }
        }

        /// <summary>
        /// Throws InvalidOperationException on an empty set, as LINQ's Min and Max do.
        /// </summary>
        public float Min()
        {
            return _values.ToList().Min();
        }
        

        public float Max()
        {
            return _values.ToList().Max();
        }
        
        public double Sum()
        {
            // do lazy calculation
            if (_sum != null) {
                return _sum.Value;
            }
            // The sum is accumulated in double, so many float additions do not lose precision to
            // float rounding.
            var sum = (double)0;
            foreach (var p in _values) {
                sum += p;
            }
            _sum = sum;
            return _sum.Value;
        }
        
        /// <summary>
        /// Sample standard deviation (n-1)
        /// </summary>
        public float StandardDeviation()
        {
            return StandardDeviation(1f);
        }
        
        /// <param name="sigma">usually 1.0, 2.0 or 3.0. A value 2.0 gives about 95% (68% for a value of 1) coverage, if we expect a normal distribution.</param>
        public float StandardDeviation(float sigma)
        {
            // Zero or one values give NaN, because the n-1 divisor would be zero or the spread
            // undefined.
            if (_values.Length <= 1) {
                return float.NaN;
            }
            
            if (_standardDeviation == null) {
                _standardDeviation = Math.Sqrt(SumOfSquaredDeviations() / (_values.Length - 1));
            }
            // The cached double is scaled by sigma in double and only then narrowed to float.
            return (float) (_standardDeviation * sigma);
        }
        
        public double SumOfSquaredDeviations()
        {
            // do lazy calculation
            if (_squaredStandardDeviation != null) {
                return _squaredStandardDeviation.Value;
            }

            var mean = this.Mean();
            
            double result = 0;
            foreach (var p in _values) {
                // Both operands are float here, so each deviation and its square are computed in
                // float before being added to the double total.
                var v = p - mean;
                result += v * v;
            }
            _squaredStandardDeviation = result;
            return _squaredStandardDeviation.Value;
        }

        public float Mean()
        {
            if (_mean != null) {
                return _mean.Value;
            }
            if (_values.Length == 0) {
                return float.NaN;
            }

            // Example: {1, 2, 4} sums to 7.0 in double, and 7 / 3 is rounded to float as about
            // 2.3333333.
            _mean = (float)(Sum() / _values.Length);
            return _mean.Value;
        }

        public float Median()
        {
            if (_values.Length == 0) {
                return float.NaN;
            }
            
            var sortedValues = _values.OrderBy(v => v).ToArray();
            if (IsEvenNumberOfData(sortedValues)) {
                var startIndex = (sortedValues.Length / 2);
                // An even count averages the two middle values, so {1, 2, 3, 4} gives 2.5.
                return Mean(sortedValues[startIndex - 1], sortedValues[startIndex]);
            }
            return sortedValues[sortedValues.Length / 2];
        }

        private static float Mean(float f1, float f2)
        {
            // Widening to double first keeps the sum of two large floats from overflowing to
            // infinity before the halving.
            return (float)(((double)f1 + f2) / 2.0);
        }

        private static bool IsEvenNumberOfData(float[] sortedValues)
        {
            return sortedValues.Length % 2 == 0;
        }

        /// <summary>
        /// Throws IndexOutOfRangeException for an index outside 0 to Length-1.
        /// </summary>
        public float this[int value]
        {
            get { return _values[value]; }
        }
    }
}
