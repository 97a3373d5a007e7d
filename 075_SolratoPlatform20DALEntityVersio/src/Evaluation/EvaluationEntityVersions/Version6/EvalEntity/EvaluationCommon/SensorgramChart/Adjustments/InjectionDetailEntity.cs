/*
 * Identifies an injection adjustment by its injection type, event, injection index and sub-index.
 * It has value equality over exactly those four fields.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class InjectionDetailEntity : AdjustmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// The parameterless constructor delegates to the full one, so AdjustmentDetailType is
        /// always set to InjectionDetail, here with None, Start and both indexes at 0.
        /// </summary>
        public InjectionDetailEntity()
            : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
        }

        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            AdjustmentDetailType = AdjustmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }

        /// <summary>
        /// AdjustmentDetailType is not compared. It is fixed by the constructors, but its setter is
        /// public.
        /// </summary>
        protected bool Equals(InjectionDetailEntity other)
        {
            return InjectType == other.InjectType && InjectionEvent == other.InjectionEvent && InjectionIndex == other.InjectionIndex && SubInjectionIndex == other.SubInjectionIndex;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type check means that an instance of a further subclass never
            // equals a plain InjectionDetailEntity, even when all four fields match.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InjectionDetailEntity)obj);
        }

        /// <summary>
        /// Combines the same four fields that Equals compares, so equal instances hash alike. The
        /// properties are mutable, so an instance changed after insertion into a hash-based
        /// collection is no longer found there.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int)InjectType;
                // Multiplying by 397 before each XOR keeps the field order significant. With field
                // values 1, 0, 2 and 0, the steps give 397, then 157611, then 62571567. Unchecked
                // arithmetic lets the products wrap around without throwing.
                hashCode = (hashCode * 397) ^ (int)InjectionEvent;
                hashCode = (hashCode * 397) ^ InjectionIndex;
                hashCode = (hashCode * 397) ^ SubInjectionIndex;
                return hashCode;
            }
        }
    }
}
