/*
 * Tests how far named parameter groups can be scaled up or down before the squared residual sum
 * rises more than 0.5% above the fitted sum. CalculateFittedSquareSum must run and succeed first,
 * because Calculate divides by the value it stores. Calculate builds sign pairs, shifts the
 * parameters temporarily through ValueShifter and recomputes the residual sum for each pair. It
 * keeps enlarging the shift until every pair exceeds the tolerance or the shift reaches 0.9.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Calculators
{
	internal class UValueCombinationCalculator : IUValueCombinationCalculator
	{
		/// <summary>
		/// Either zero or <see cref="MinusOneAndPlusOne"/>, when there are no two names passed into <see cref="Calculate"/>.
		/// </summary>
		private static readonly IReadOnlyCollection<int> MinusOneAndPlusOne = new[] { -1, 1 };

		private static readonly IReadOnlyCollection<int> Zero = new[] { 0 };

		private readonly IParameterProvider _parameterProvider;

		private readonly ISquaredResidualSumCalculator _squaredResidualSumCalculator;

		private double _fittedSquareSum;

		public UValueCombinationCalculator(
			IParameterProvider parameterProvider,
			ISquaredResidualSumCalculator squaredResidualSumCalculator)
		{
			_parameterProvider = parameterProvider;
			_squaredResidualSumCalculator = squaredResidualSumCalculator;
		}

		public bool CalculateFittedSquareSum()
		{
			var fittedSquareSum = _squaredResidualSumCalculator.Calculate();
			// A null sum, or one below double.Epsilon, is rejected, so the later division never
			// divides by zero.
			if (!fittedSquareSum.HasValue || fittedSquareSum.Value < double.Epsilon)
			{
				return false;
			}

			_fittedSquareSum = fittedSquareSum.Value;
			return true;
		}

		[CanBeNull]
		public double? Calculate([CanBeNull] string name1, [CanBeNull] string name2, double uValue)
		{
			var isNameEmpty = string.IsNullOrEmpty(name2);
			var parameters1 = _parameterProvider.GetParameters(name1).ToList();
			var parameters2 = (isNameEmpty ? Enumerable.Empty<IParameterValueProvider>() : _parameterProvider.GetParameters(name2)).ToList();

			// Without name2 this gives the pairs (-1,0) and (1,0); with name2 it gives all four
			// sign combinations of -1 and 1.
			var indexPairs = MinusOneAndPlusOne
				.SelectMany(
					// If no name2 given ...
					_ => isNameEmpty
						// ... process one loop ...
						? Zero
						// ... otherwise multiple ones.
						: MinusOneAndPlusOne,
					(index1, index2) => new IndexPair(index1, index2))
				.ToList();

			while (true)
			{
				var processPairs = indexPairs.ToList();

				foreach (var indexPair in indexPairs)
				{
					var squaredResidualSum = CalculateShiftedSquareSum(indexPair, parameters1, parameters2, uValue);
					if (!squaredResidualSum.HasValue)
					{
						return null;
					}

					var multiple = squaredResidualSum / _fittedSquareSum;
					// Example: a fitted sum of 100 and a shifted sum of 100.6 give a ratio of
					// 1.006, so that pair is dropped as already out of tolerance.
					if (multiple > 1.005)
					{
						processPairs.Remove(indexPair);
					}
				}

				// Returns the current shift once every pair exceeds the tolerance. Otherwise only
				// the pairs still within tolerance are tested again at the next, larger shift.
				if (!processPairs.Any())
				{
					return uValue;
				}

				// Maximum distortion allowed
				uValue *= 1.3;
				if (uValue >= 0.9)
				{
					return uValue;
				}

				indexPairs = processPairs;
			}
		}

		[CanBeNull]
		private double? CalculateShiftedSquareSum(
			IndexPair key,
			IReadOnlyList<IParameterValueProvider> parameters1,
			IReadOnlyList<IParameterValueProvider> parameters2,
			double uValueCurrent)
		{
			// Both shifters restore the original values when disposed, so each pair is evaluated
			// starting from the fitted parameters; an index of 0 means no shift.
			using (new ValueShifter(parameters1, key.Index1 * uValueCurrent))
			{
				using (new ValueShifter(parameters2, key.Index2 * uValueCurrent))
				{
					return _squaredResidualSumCalculator.Calculate();
				}
			}
		}
	}
}
