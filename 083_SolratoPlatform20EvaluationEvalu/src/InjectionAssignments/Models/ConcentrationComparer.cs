/*
 * Compares two sequences of nullable floats by value. Callers such as LINQ set operations or
 * dictionaries can then treat equal concentration lists as one key.
 */
using System.Collections.Generic;
using System.Linq;

using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
	internal sealed class ConcentrationComparer : IEqualityComparer<IEnumerable<float?>>
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
			Justification = "The type is immutable.")]
		public static ConcentrationComparer Default
		{
			// Each read creates a new instance, because the comparer holds no state.
			get { return new ConcentrationComparer(); }
		}

		private ConcentrationComparer() { }

		public bool Equals(IEnumerable<float?> x, IEnumerable<float?> y)
		{
			var xx = x == null;
			var yy = y == null;

			switch (xx)
			{
				// Two null sequences count as equal, and one null against a non-null is unequal,
				// so SequenceEqual below is only ever reached with both sides non-null.
				case true when yy == true:
					return true;
				case true when yy == false:
				case false when yy == true:
					return false;
				default:
					// Order matters: {1, null} and {null, 1} differ, while two nulls at the same
					// position match.
					return x.SequenceEqual(y);
			}
		}

		/// <summary>
		/// Every sequence hashes to 0, so hashed collections put all keys in one bucket and fall
		/// back on Equals to tell them apart.
		/// </summary>
		public int GetHashCode(IEnumerable<float?> obj) => 0;
	}
}
