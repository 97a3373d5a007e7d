/*
 * Stores a series' affinity range as a relative time, a window and a relative position, and gives
 * it value equality. Two ranges are equal when all three fields match and both objects have
 * exactly the same runtime type. The hash code mixes the same three fields, so equal ranges always
 * hash alike and the class works as a dictionary key or set member.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
{
    public class AffinityRangeEntity
    {
        public double RelativeTime { get; set; }
        public int Window { get; set; }
        public RelativePositionDal RelativePosition { get; set; }

        protected bool Equals(AffinityRangeEntity other)
        {
            // double.Equals is used rather than ==, so two NaN relative times compare as equal
            // here.
            return RelativeTime.Equals(other.RelativeTime) && Window == other.Window && RelativePosition == other.RelativePosition;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Comparing exact runtime types means an instance of a derived class never equals a
            // base instance, even when all fields match.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((AffinityRangeEntity)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = RelativeTime.GetHashCode();
                // Multiply-and-xor with 397, wrapping on overflow; for example RelativeTime 0.0
                // (hash 0), Window 5 and a position whose int value is 2 give 0*397^5 = 5, then
                // 5*397 = 1985, then 1985^2 = 1987.
                hashCode = (hashCode * 397) ^ Window;
                hashCode = (hashCode * 397) ^ (int)RelativePosition;
                return hashCode;
            }
        }
    }
}
