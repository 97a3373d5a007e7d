/*
 * An adjustment detail that points at one injection event by type, event, index and sub-index.
 * Equality covers those four fields, so equal details can be matched or used as hash keys. Both
 * constructors tag the instance as an injection detail.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class InjectionDetailEntity : AdjustmentDetailEntity
    {
        #region constructor

        /// <summary>
        /// Defaults to no injection type, the start event, and zero for both indices.
        /// </summary>
        public InjectionDetailEntity()
            : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0)
        {
        }

        public InjectionDetailEntity(
            InjectionTypeDal injectType, 
            InjectionEvent injectionEvent, 
            int injectionIndex, 
            int subInjectionIndex)
        {
            // Setting the tag here means the base type tag reads injection detail whichever
            // constructor ran.
            AdjustmentDetailType = AdjustmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }
        #endregion

        #region properties

        public InjectionTypeDal InjectType { get; set; }

        public InjectionEvent InjectionEvent { get; set; }

        public int InjectionIndex { get; set; }

        public int SubInjectionIndex { get; set; }

        #endregion

        /// <summary>
        /// Compares all four fields; the inherited type tag is not part of the comparison.
        /// </summary>
        protected bool Equals(InjectionDetailEntity other)
        {
            return this.InjectType == other.InjectType && this.InjectionEvent == other.InjectionEvent
                   && this.InjectionIndex == other.InjectionIndex && this.SubInjectionIndex == other.SubInjectionIndex;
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

            // The runtime type must match exactly, so an instance of a derived type is never equal
            // to this one.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((InjectionDetailEntity)obj);
        }

        /// <summary>
        /// Combines the four fields by multiplying by 397 and XOR-ing. For example, with underlying
        /// values type 1, event 0, index 2 and sub-index 0, the steps give 1, then 397, then
        /// 157611, then 62571567. Products that go past the int range wrap around in the default
        /// unchecked context. Changing a field after the object is used as a hash key loses it.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = (int)this.InjectType;
            hashCode = (hashCode * 397) ^ (int)this.InjectionEvent;
            hashCode = (hashCode * 397) ^ this.InjectionIndex;
            hashCode = (hashCode * 397) ^ this.SubInjectionIndex;
            return hashCode;
        }
    }
}
