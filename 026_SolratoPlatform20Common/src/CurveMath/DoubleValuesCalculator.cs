/*
 * Computes summary statistics over a fixed set of double values: sum, mean, sample standard
 * deviation, sum of squared deviations, median, minimum and maximum. The input is copied once, and
 * each of the four derived values is worked out on first request and then kept in a nullable cache
 * field. Mean builds on Sum, SumOfSquaredDeviations on Mean, and StandardDeviation on
 * SumOfSquaredDeviations, so any call order gives the same results.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.CurveMath
{
    public class DoubleValuesCalculator
    {
        private readonly double[] _values;
        private double? _mean;
        private double? _sum;
        private double? _standardDeviation;
        /// <summary>
        /// Caches the SumOfSquaredDeviations result, not a squared standard deviation.
        /// </summary>
        private double? _squaredStandardDeviation;

        public DoubleValuesCalculator(IEnumerable<double> values)
        {
            if (values == null) {
                throw new ArgumentNullException("values");
            }
            // The caches can stay valid because later changes to the caller's sequence cannot
            // reach this private copy.
            _values = values.ToArray();
        }

        public int Length
        {
            get { return _values.Length; }
        }


        /// <summary>
        /// On an empty set, LINQ's Min and Max throw InvalidOperationException instead of returning
        /// NaN.
        /// </summary>
        public double Min()
        {
            return _values.ToList().Min();
        }
        
        public double Max()
        {
            return _values.ToList().Max();
        }
        
        public double Sum()
        {
            // do lazy calculation
            if (_sum != null) {
                return _sum.Value;
            }
            var sum = 0.0;
            foreach (var p in _values) {
                sum += p;
            }
            _sum = sum;
            return _sum.Value;
        }
        
        /// <summary>
        /// Sample standard deviation (n-1)
        /// </summary>
        public double StandardDeviation()
        {
            return StandardDeviation(1.0);
        }
        
        /// <param name="sigma">usually 1.0, 2.0 or 3.0. A value 2.0 gives about 95% (68% for a value of 1) coverage, if we expect a normal distribution.</param>
        public double StandardDeviation(double sigma)
        {
            // A single value has no n-1 spread, so zero or one values give NaN and never divide by
            // zero.
            if (_values.Length <= 1) {
                return double.NaN;
            }
            
            if (_standardDeviation == null) {
                // Only the one-sigma value is cached, and sigma scales it on each call. Example:
                // {2, 4, 6} has mean 4 and squared deviations 8, so sqrt(8 / 2) = 2, and sigma 2
                // returns 4.
                _standardDeviation = Math.Sqrt(SumOfSquaredDeviations() / (_values.Length - 1));
            }
            return (_standardDeviation * sigma).Value;
        }
        
        public double SumOfSquaredDeviations()
        {
            // do lazy calculation
            if (_squaredStandardDeviation != null) {
                return _squaredStandardDeviation.Value;
            }

            var mean = this.Mean();
            
            var result = (double)0;
            // For an empty set the loop never runs, so 0 is cached even though Mean is NaN.
            foreach (var p in _values) {
                var v = p - mean;
                result += v * v;
            }
            _squaredStandardDeviation = result;
            return _squaredStandardDeviation.Value;
        }

        public double Mean()
        {
            if (_mean != null) {
                return _mean.Value;
            }
            // The NaN for an empty set is not cached, so every later call checks again.
            if (_values.Length == 0) {
                return double.NaN;
            }

            _mean = Sum() / _values.Length;
            return _mean.Value;
        }

        public double Median()
        {
            if (_values.Length == 0) {
                return double.NaN;
            }
            
            var sortedValues = _values.OrderBy(v => v).ToArray();
            // Example: {3, 1, 4, 2} sorts to {1, 2, 3, 4}, startIndex is 2, and the result is the
            // mean of 2 and 3, which is 2.5. {5, 1, 3} sorts to {1, 3, 5} and returns index 1,
            // which is 3.
            if (IsEvenNumberOfData(sortedValues)) {
                var startIndex = (sortedValues.Length / 2);
                return Mean(sortedValues[startIndex - 1], sortedValues[startIndex]);
            }
            return sortedValues[sortedValues.Length / 2];
        }

        private static double Mean(double f1, double f2)
        {
            return (f1 + f2) / 2.0;
        }

        private static bool IsEvenNumberOfData(double[] sortedValues)
        {
            return sortedValues.Length % 2 == 0;
        }

        /// <summary>
        /// Reads the copied array directly, so an index outside 0 to Length-1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double this[int value]
        {
            get { return _values[value]; }
        }
    }
}
