/*
 * Identifies a point by cycle, solution, channel, flow cell and run. It also supplies a
 * value-based comparer, so these records can be deduplicated or looked up in sets and dictionaries
 * by content rather than by reference.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	internal class OutsideRange
	{
		internal int Cycle { get; set; }

		internal string Solution { get; set; }

		internal int Channel { get; set; }

		internal FlowCellType FlowCell { get; set; }

		internal Guid RunId { get; set; }

		public static IEqualityComparer<OutsideRange> OutsideRangeComparer { get; } = new OutsideRangeEqualityComparer();

		private sealed class OutsideRangeEqualityComparer : IEqualityComparer<OutsideRange>
		{
			public bool Equals(OutsideRange x, OutsideRange y)
			{
				if (ReferenceEquals(x, y)) return true;
				if (x == null) return false;
				if (y == null) return false;
				// An instance of a derived type never equals a base OutsideRange, even when every
				// field matches.
				if (x.GetType() != y.GetType()) return false;
				// Solution is compared ordinally, which is case-sensitive. This matches the
				// StringComparer.Ordinal hash below, so equal records always hash alike.
				return x.Cycle == y.Cycle && string.Equals(x.Solution, y.Solution, StringComparison.Ordinal) && x.Channel == y.Channel && x.FlowCell == y.FlowCell && x.RunId.Equals(y.RunId);
			}

			public int GetHashCode(OutsideRange obj)
			{
				unchecked
				{
					// FlowCell is not mixed into the hash, so records that differ only by flow
					// cell share a hash but still compare unequal.
					int hashCode = obj.Cycle;
					hashCode = (hashCode * 397) ^ (obj.Solution != null ? StringComparer.Ordinal.GetHashCode(obj.Solution) : 0);
					hashCode = (hashCode * 397) ^ obj.Channel;
					hashCode = (hashCode * 397) ^ obj.RunId.GetHashCode();
					return hashCode;
				}
			}
		}
	}
}
