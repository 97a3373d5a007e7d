/*
 * Data contract for one axis adjustment: its type and the chosen detail, stored through the
 * abstract detail base.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    [DataContract]
    [KnownType(typeof(AdjustmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AdjustmentEntity
    {
        [DataMember]
        public AdjustmentType AdjustmentType { get; set; }

        /// <summary>
        /// KnownType on the class lets this property carry an injection detail or a report point
        /// detail.
        /// </summary>
        [DataMember]
        public AdjustmentDetailEntity SelectedAdjustmentDetailEntity { get; set; }
    }
}
