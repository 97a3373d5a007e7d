/*
 * A value object for an affinity range, given by time, window and relative position, with equality
 * over all three fields.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
	public class AffinityRangeEntity
	{
		public double RelativeTime { get; set; }

		public int Window { get; set; }

		public RelativePositionDal RelativePosition { get; set; }

		/// <summary>
		/// double.Equals is used, so two NaN RelativeTime values count as equal, which == would not
		/// do.
		/// </summary>
		protected bool Equals(AffinityRangeEntity other)
		{
			return RelativeTime.Equals(other.RelativeTime) && Window == other.Window && RelativePosition == other.RelativePosition;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact runtime types must match, so a derived instance never equals a base
			// instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((AffinityRangeEntity) obj);
		}

		/// <summary>
		/// The fields are combined with multiply by 397 and XOR, and unchecked lets the
		/// multiplication wrap around instead of throwing.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				int hashCode = RelativeTime.GetHashCode();
				hashCode = (hashCode*397) ^ Window;
				hashCode = (hashCode*397) ^ (int) RelativePosition;
				return hashCode;
			}
		}
	}
}
