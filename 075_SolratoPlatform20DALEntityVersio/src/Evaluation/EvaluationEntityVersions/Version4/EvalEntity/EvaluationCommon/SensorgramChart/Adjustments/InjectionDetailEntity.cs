/*
 * Adjustment detail naming an injection by type, event, index and sub-index, with value equality
 * over those four fields.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class InjectionDetailEntity : AdjustmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }

        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }

        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Chains to the full constructor, so AdjustmentDetailType is set to InjectionDetail here
        /// too.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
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
        /// AdjustmentDetailType is not compared; only the four fields decide.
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
            // Requires the exact runtime type, so a derived instance never equals a plain one.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InjectionDetailEntity) obj);
        }

        /// <summary>
        /// Folds the four fields with multiplier 397, wrapping on overflow via unchecked; if both
        /// enums convert to 0, InjectionIndex is 1 and SubInjectionIndex 0, the steps give 0, 0, 1,
        /// 397.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // All four fields are settable, so changing one after the instance is used as a
                // key changes its hash.
                var hashCode = (int)InjectType;
                hashCode = (hashCode * 397) ^ (int)InjectionEvent;
                hashCode = (hashCode * 397) ^ InjectionIndex;
                hashCode = (hashCode * 397) ^ SubInjectionIndex;
                return hashCode;
            }
        }
    }
}
