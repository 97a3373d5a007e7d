/*
 * Searches for the largest relative parameter shift, the u value, at which the fit's squared
 * residual sum stays within tolerance, trying each UValueDirection in turn. Calculate first has
 * the combination calculator store the fitted residual sum. For each direction it then asks that
 * calculator to widen the shift from a running start value, so each direction begins where the
 * previous one stopped. The direction that yields the largest value is reported, and any failed
 * sub-calculation fails the whole result with a null value.
 */
using System;
using System.Linq;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Calculators
{
	internal class UValueCalculator : IUValueCalculator
	{
		private readonly IUValueCombinationCalculator _combinationCalculator;

		/// <summary>
		/// Initializes a new <see cref="UValueCalculator"/> instance.
		/// </summary>
		public UValueCalculator(IUValueCombinationCalculator combinationCalculator)
		{
			_combinationCalculator = combinationCalculator;
		}

		/// <summary>
		/// Calculates the max u value that is still not significantly different from the fitted curve.
		/// </summary>
		public UValueResults Calculate()
		{
			var searchedMaxU = 0.0;

			var maxUDirection = UValueDirection.ka;

			// The starting shift is 0.5%. The combination calculator grows it by a factor of 1.3
			// per step, so it passes its 0.9 cap after 20 steps, at about 0.95.
			var uValueCurrent = 5 * 1E-3;

			if (!_combinationCalculator.CalculateFittedSquareSum())
			{
				return new UValueResults(UValueStatus.CalculationFailed, maxUDirection, null);
			}

			foreach (UValueDirection uValueDirection in Enum.GetValues(typeof(UValueDirection)))
			{
				GetNamesToCombine(uValueDirection, out var parameterName1, out var parameterName2);

				var uValueSearch = CalculateCombination(parameterName1, parameterName2, uValueCurrent, uValueDirection);

				if (!uValueSearch.HasValue)
				{
					return new UValueResults(UValueStatus.CalculationFailed, maxUDirection, null);
				}

				// Because the last result is carried forward, no later direction starts below it,
				// which shortens their searches.
				uValueCurrent = uValueSearch.Value;

				if (uValueSearch > searchedMaxU)
				{
					searchedMaxU = uValueSearch.Value;
					maxUDirection = uValueDirection;

					// Once 0.9 is reached no further direction is tried, because the combination
					// calculator stops growing the shift at that same cap.
					if (searchedMaxU >= 0.9)
					{
						break;
					}
				}
			}

			return new UValueResults(UValueStatus.CalculationSuccessful, maxUDirection, searchedMaxU);
		}

		/// <summary>
		/// Single directions shift one parameter group and leave name2 null, while paired
		/// directions shift the two named groups together.
		/// </summary>
		private static void GetNamesToCombine(UValueDirection direction, out string name1, out string name2)
		{
			switch (direction)
			{
				case UValueDirection.ka:
				case UValueDirection.kd:
				case UValueDirection.Rmax:
					name1 = direction.ToString();
					name2 = null;
					break;
				case UValueDirection.kakd:
					name1 = UValueDirection.ka.ToString();
					name2 = UValueDirection.kd.ToString();
					break;
				case UValueDirection.kaRmax:
					name1 = UValueDirection.ka.ToString();
					name2 = UValueDirection.Rmax.ToString();
					break;
				case UValueDirection.kdRmax:
					name1 = UValueDirection.kd.ToString();
					name2 = UValueDirection.Rmax.ToString();
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
			}
		}

		[CanBeNull]
		private double? CalculateCombination([CanBeNull] string name1, [CanBeNull] string name2, double uValue, UValueDirection direction)
		{
			switch (direction)
			{
				case UValueDirection.ka:
				case UValueDirection.kd:
				case UValueDirection.Rmax:
					return _combinationCalculator.Calculate(name1, null, uValue);
				case UValueDirection.kakd:
				case UValueDirection.kaRmax:
				case UValueDirection.kdRmax:
					return _combinationCalculator.Calculate(name1, name2, uValue);
				default:
					throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
			}
		}
	}
}
