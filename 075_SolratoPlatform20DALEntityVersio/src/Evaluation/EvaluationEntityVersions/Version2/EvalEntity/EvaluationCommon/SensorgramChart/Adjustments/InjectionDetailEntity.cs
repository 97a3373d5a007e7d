/*
 * Adjustment detail that picks out an injection by type, event, index and sub-index. Equality and
 * hashing both use exactly these four fields, so two separately built details for the same
 * injection compare equal and land in the same hash bucket.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class InjectionDetailEntity : AdjustmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }

        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }

        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Chains to the full constructor so that a parameterless instance also has
        /// AdjustmentDetailType set to InjectionDetail.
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

        protected bool Equals(InjectionDetailEntity other)
        {
            return InjectType == other.InjectType && InjectionEvent == other.InjectionEvent &&
                   InjectionIndex == other.InjectionIndex && SubInjectionIndex == other.SubInjectionIndex;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly, so an instance of a subclass never equals a
            // base instance, even when all four fields agree.
            if (obj.GetType() != GetType()) return false;
            return Equals((InjectionDetailEntity) obj);
        }

        public override int GetHashCode()
        {
            // Overflow in the multiplications wraps around here instead of throwing.
            unchecked
            {
                // Each step multiplies by 397 and XORs in the next field. For example, if
                // InjectType and InjectionEvent give 0, InjectionIndex is 2 and SubInjectionIndex
                // is 1, the steps give 0, 0, 2 and then 2*397 ^ 1 = 795.
                int hashCode = (int)InjectType;
                hashCode = (hashCode*397) ^ (int)InjectionEvent;
                hashCode = (hashCode*397) ^ InjectionIndex;
                hashCode = (hashCode*397) ^ SubInjectionIndex;
                return hashCode;
            }
        }
    }
}
