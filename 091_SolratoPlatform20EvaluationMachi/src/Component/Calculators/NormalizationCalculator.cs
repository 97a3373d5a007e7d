/*
 * Provides z-score normalization helpers. CalculateAverageAndStandardDeviation computes the mean
 * and the sample standard deviation (dividing by n - 1), and Normalize maps each value v to (v -
 * mean) / deviation. For example, 2, 4 and 6 give mean 4, squared deviations 4 + 0 + 4 = 8, 8 / 2
 * = 4, and deviation 2, so they normalize to -1, 0 and 1.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Calculators
{
    internal readonly struct AverageAndStandardDeviation
    {
        public double Average { get; }

        public double StandardDeviation { get; }

        public AverageAndStandardDeviation(double average, double standardDeviation)
        {
            Average = average;
            StandardDeviation = standardDeviation;
        }
    }

    internal static class NormalizationCalculator
    {
        public static AverageAndStandardDeviation CalculateAverageAndStandardDeviation(IReadOnlyList<float> values)
        {
            // An empty list gets mean 0 and deviation 1, which makes normalization leave values
            // unchanged.
            if (values.Count == 0)
            {
                return new AverageAndStandardDeviation(0, 1);
            }

            var average = values.Average();
            // A single value would divide by n - 1 = 0, so its deviation is fixed at 1.
            if (values.Count == 1)
            {
                return new AverageAndStandardDeviation(average, 1);
            }

            var standardDeviation = CalculateStandardDeviation(values, average);
            return new AverageAndStandardDeviation(average, standardDeviation);
        }

        public static IReadOnlyList<float> Normalize(IReadOnlyList<float> values, AverageAndStandardDeviation averageAndStandardDeviation)
        {
            // A constant column has deviation 0 and is returned as is rather than divided by zero.
            if (averageAndStandardDeviation.StandardDeviation < double.Epsilon)
            {
                return values;
            }
            return values.Select(v => (float)((v - averageAndStandardDeviation.Average) / averageAndStandardDeviation.StandardDeviation)).ToList();
        }

        private static double CalculateStandardDeviation(IReadOnlyCollection<float> values, float average)
        {
            return System.Math.Sqrt(CalculateSumOfSquaredDeviations(values, average) / (values.Count - 1));
        }

        private static double CalculateSumOfSquaredDeviations(IEnumerable<float> values, float average)
        {
            return values.
                Select(v => v - average).
                Aggregate(0d, (s, d) => s + d * d);
        }
    }
}
