using System;

namespace Solrato.BelbeZo.Statistics
{
	/// <summary>
	/// Descriptive statistics of a sample of values.
	/// </summary>
	public static class StatisticsExtensions
	{
		public static double Average(this double[] values)
		{
			double sum = 0;
			foreach (var v in values) { sum += v; }
			return sum / values.Length;
		}

		/// <summary>
		/// Middle value of the sorted sample, or the mean of the two middle values for an even count;
		/// NaN for an empty sample.
		/// </summary>
		public static double Median(this double[] values)
		{
			if (values.Length == 0) { return double.NaN; }
			var sorted = (double[])values.Clone();
			Array.Sort(sorted);
			int mid = sorted.Length / 2;
			return sorted.Length % 2 == 1 ? sorted[mid] : (sorted[mid - 1] + sorted[mid]) / 2;
		}

		/// <summary>
		/// Sample standard deviation (n - 1 in the denominator).
		/// </summary>
		public static double SD(this double[] values)
		{
			double mean = values.Average();
			double sum = 0;
			foreach (var v in values) { sum += (v - mean) * (v - mean); }
			return Math.Sqrt(sum / (values.Length - 1));
		}
	}
}
