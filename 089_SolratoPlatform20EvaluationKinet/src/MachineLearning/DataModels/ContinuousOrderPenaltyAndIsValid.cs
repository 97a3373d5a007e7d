/*
 * Immutable value that pairs an optional penalty with a validity flag and a molar concentration.
 * Instances are ordered so that validity outranks penalty, and all four comparison operators go
 * through CompareTo.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
	using System;

	internal readonly struct ContinuousOrderPenaltyAndIsValid : IComparable<ContinuousOrderPenaltyAndIsValid>
	{
		public ContinuousOrderPenaltyAndIsValid(double? penalty, bool isValid, double molarConcentration)
		{
			Penalty = penalty;
			IsValid = isValid;
			MolarConcentration = molarConcentration;
		}

		public double? Penalty { get; }
		public bool IsValid { get; }
		public double MolarConcentration { get; }

		/// <summary>
		/// Invalid placeholder with no penalty and concentration -1. Under CompareTo it ranks below
		/// every valid instance.
		/// </summary>
		public static ContinuousOrderPenaltyAndIsValid CreateInvalid() => new(penalty: null, isValid: false, molarConcentration: -1);

		public int CompareTo(ContinuousOrderPenaltyAndIsValid other)
		{
			// bool.CompareTo puts false before true, so a valid value is always greater than an
			// invalid one, whatever the penalties.
			var isValidComparison = this.IsValid.CompareTo(other.IsValid);

			// When validity is equal, the penalties decide and a null penalty counts as negative
			// infinity. For example, 0.3 against null gives a positive result, and null against
			// null gives 0.
			return isValidComparison == 0
				? this.Penalty?.CompareTo(other.Penalty ?? double.NegativeInfinity) ?? double.NegativeInfinity.CompareTo(other.Penalty ?? double.NegativeInfinity)
				: isValidComparison;
		}

		public static bool operator <(ContinuousOrderPenaltyAndIsValid left, ContinuousOrderPenaltyAndIsValid right) => left.CompareTo(right) < 0;
		public static bool operator >(ContinuousOrderPenaltyAndIsValid left, ContinuousOrderPenaltyAndIsValid right) => left.CompareTo(right) > 0;
		public static bool operator <=(ContinuousOrderPenaltyAndIsValid left, ContinuousOrderPenaltyAndIsValid right) => left.CompareTo(right) <= 0;
		public static bool operator >=(ContinuousOrderPenaltyAndIsValid left, ContinuousOrderPenaltyAndIsValid right) => left.CompareTo(right) >= 0;
	}
}
