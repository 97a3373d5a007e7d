/*
 * An adjustment detail that points at one injection event by injection type, event, injection
 * index and sub-injection index. Both constructors set AdjustmentDetailType to InjectionDetail.
 * Equality and hashing use only those four values, so two separate instances for the same event
 * compare equal and can serve as the same dictionary key.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class InjectionDetailEntity : AdjustmentDetailEntity
    {
        /// <summary>
        /// Defaults to no injection type, the start event, and zero for both indexes.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0){      
        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            AdjustmentDetailType = AdjustmentDetailType.InjectionDetail;
            InjectType = injectType; 
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }

        public InjectionTypeDal InjectType { get; set; }

        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }

        public int SubInjectionIndex { get; set; }

        protected bool Equals(InjectionDetailEntity other)
        {
            return InjectType == other.InjectType && InjectionEvent == other.InjectionEvent && InjectionIndex == other.InjectionIndex && SubInjectionIndex == other.SubInjectionIndex;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact type match, so an instance of a subclass never equals an instance
            // of this class, even when all four values match.
            if (obj.GetType() != GetType()) return false;
            return Equals((InjectionDetailEntity)obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap around instead of throwing when overflow
            // checking is on. For example, if the casts give 1 and 0 and the indexes are 2 and 3,
            // the hash goes 397, then 157611, then 62571564.
            unchecked
            {
                var hashCode = (int)InjectType;
                hashCode = (hashCode * 397) ^ (int)InjectionEvent;
                hashCode = (hashCode * 397) ^ InjectionIndex;
                hashCode = (hashCode * 397) ^ SubInjectionIndex;
                return hashCode;
            }
        }        
    }
}
