using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// Timeslice from the Affinity Range row in the UI
    /// </summary>
    public class AffinityRangeEntity
    {
        // Absolute or Relative
        public double RelativeTime { get; set; }

        // In secs
        public int Window { get; set; }

        // Whether RelativeTime is before or relative the start or end of
        // the injection.
        public RelativePositionDal RelativePosition { get; set; }

        /// <summary>
        /// The comparison uses exact double equality on RelativeTime, so 1.0 and 1.0000001 count as
        /// different ranges.
        /// </summary>
        protected bool Equals(AffinityRangeEntity other)
        {
            return RelativeTime.Equals(other.RelativeTime) && Window == other.Window && RelativePosition == other.RelativePosition;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // A derived type never equals its base type, which keeps Equals symmetric.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AffinityRangeEntity) obj);
        }

        /// <summary>
        /// The hash combines the same three fields that Equals compares, so equal ranges give equal
        /// hashes. Changing a field afterwards changes the hash of a key already stored in a
        /// dictionary.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = RelativeTime.GetHashCode();
                // Multiplying by 397 with unchecked arithmetic lets the hash wrap on overflow
                // instead of throwing.
                hashCode = (hashCode*397) ^ Window;
                hashCode = (hashCode*397) ^ (int) RelativePosition;
                return hashCode;
            }
        }


    }
}
