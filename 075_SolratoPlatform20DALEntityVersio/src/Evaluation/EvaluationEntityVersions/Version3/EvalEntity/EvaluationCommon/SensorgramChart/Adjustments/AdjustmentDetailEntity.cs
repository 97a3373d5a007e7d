/*
 * Holds the axis adjustments of a sensorgram chart: AdjustmentsEntity keeps one selected
 * AdjustmentEntity for the X axis and one for the Y axis. Each adjustment pairs an AdjustmentType
 * with a detail from one of two AdjustmentDetailEntity subclasses. One subclass is tied to an
 * injection by type, event, index and sub-index, the other to a report point through a
 * ReportPointKeyEntity. Each detail records its own kind in AdjustmentDetailType, and
 * InjectionDetailEntity has value equality over its four injection fields.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    /// <summary>
    /// The KnownType attributes let DataContractSerializer read and write
    /// SelectedAdjustmentDetailEntity, declared as the abstract base, as either concrete subclass.
    /// </summary>
    [DataContract]
    [KnownType(typeof (AdjustmentDetailEntity))]
    [KnownType(typeof (ReportPointDetailEntity))]
    [KnownType(typeof (InjectionDetailEntity))]
    public class AdjustmentEntity
    {
        [DataMember]
        public AdjustmentType AdjustmentType { get; set; }
        [DataMember]
        public AdjustmentDetailEntity SelectedAdjustmentDetailEntity { get; set; }
    }

    public class AdjustmentsEntity
    {
        public AdjustmentEntity SelectedXAxisAdjustment { get; set; }
        public AdjustmentEntity SelectedYAxisAdjustment { get; set; }
    }

    public abstract class AdjustmentDetailEntity
    {
        public AdjustmentDetailType AdjustmentDetailType { get; set; }
    }

    public class InjectionDetailEntity : AdjustmentDetailEntity
    {
        public InjectionTypeDal InjectType { get; set; }
        public InjectionEvent InjectionEvent { get; set; }
        public int InjectionIndex { get; set; }
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Defaults are InjectionTypeDal.None, the Start event, and indices 0 and 0.
        /// </summary>
        public InjectionDetailEntity() : this(InjectionTypeDal.None, InjectionEvent.Start, 0, 0) { }
        public InjectionDetailEntity(InjectionTypeDal injectType, InjectionEvent injectionEvent, int injectionIndex, int subInjectionIndex)
        {
            AdjustmentDetailType = AdjustmentDetailType.InjectionDetail;
            InjectType = injectType;
            InjectionEvent = injectionEvent;
            InjectionIndex = injectionIndex;
            SubInjectionIndex = subInjectionIndex;
        }

        /// <summary>
        /// Compares only the four injection fields and leaves out AdjustmentDetailType.
        /// </summary>
        protected bool Equals(InjectionDetailEntity other)
        {
            return InjectType == other.InjectType && InjectionEvent == other.InjectionEvent && InjectionIndex == other.InjectionIndex && SubInjectionIndex == other.SubInjectionIndex;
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

            // Requires an exact type match, so an instance of a further subclass never equals a
            // plain InjectionDetailEntity.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((InjectionDetailEntity)obj);
        }
        /// <summary>
        /// Mixes the same four fields as Equals using multiply-by-397 and XOR, wrapping on
        /// overflow. For example, casts giving 1 and 0 with indices 2 and 0 step through 1, 397,
        /// 157611, then 62571567.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = (int)InjectType;
                hashCode = (hashCode * 397) ^ (int)InjectionEvent;
                hashCode = (hashCode * 397) ^ InjectionIndex;
                hashCode = (hashCode * 397) ^ SubInjectionIndex;
                return hashCode;
            }
        }
    }

    public class ReportPointDetailEntity : AdjustmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Leaves AdjustmentDetailType at the enum's default value, unlike the other constructor,
        /// which sets ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AdjustmentDetailType = AdjustmentDetailType.ReportPointDetail;
        }
    }

    /// <summary>
    /// Keys a report point by its injection type, index and sub-index plus a report point type
    /// string.
    /// </summary>
    public class ReportPointKeyEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string ReportPointType { get; set; }
    }
}
