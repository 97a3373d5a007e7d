/*
 * Describes an affinity range by a relative time, a window size and a relative position. It uses
 * value equality over all three fields, so two ranges with the same values are treated as one key
 * in hash-based collections.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }

        public int Window { get; set; }

        public RelativePositionDal RelativePosition { get; set; }

        #region Equals

        /// <summary>
        /// Assumes other is non-null, because the public overload filters null first. Double.Equals
        /// is used for RelativeTime, so two NaN values count as equal here, unlike the == operator.
        /// </summary>
        protected bool Equals(AffinityRangeEntity other)
        {
            return RelativeTime.Equals(other.RelativeTime) && Window == other.Window && RelativePosition == other.RelativePosition;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so a subclass instance never equals a base
            // instance even when its fields match.
            if (obj.GetType() != GetType()) return false;
            return Equals((AffinityRangeEntity)obj);
        }

        public override int GetHashCode()
        {
            // Unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build.
            unchecked
            {
                int hashCode = RelativeTime.GetHashCode();
                // The hash of RelativeTime is multiplied by 397 and XORed with Window, then the
                // same is done with the enum's integer value. For example, with RelativeTime hash
                // h, Window 2 and position value 1, the result is ((h*397)^2)*397^1.
                hashCode = (hashCode * 397) ^ Window;
                hashCode = (hashCode * 397) ^ (int)RelativePosition;
                return hashCode;
            }
        }

        #endregion
    }

}
