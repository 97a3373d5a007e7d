/*
 * Holds an affinity range setting: a relative time, a window and a relative position. It compares
 * by value over those three fields.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

    public class AffinityRangeEntity
    {
        /// <summary>
        /// RelativeTime is compared with double.Equals, so two NaN values count as equal here,
        /// unlike with ==. The argument is not null-checked; the public overload guards against
        /// null first.
        /// </summary>
        protected bool Equals(AffinityRangeEntity other)
        {
            return this.RelativeTime.Equals(other.RelativeTime) && this.Window == other.Window && this.RelativePosition == other.RelativePosition;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // This is an exact runtime type check, so a subclass instance never equals a base
            // instance, even when all fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return this.Equals((AffinityRangeEntity)obj);
        }

        public override int GetHashCode()
        {
            // The unchecked block lets the multiply by 397 wrap around instead of throwing when
            // the project builds in checked mode.
            unchecked
            {
                var hashCode = this.RelativeTime.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Window;
                hashCode = (hashCode * 397) ^ (int)this.RelativePosition;
                return hashCode;
            }
        }

        public double RelativeTime { get; set; }

        public int Window { get; set; }

        public RelativePositionDal RelativePosition { get; set; }
    }
}
