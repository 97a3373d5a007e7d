/*
 * Pairs an adjustment type with one selected detail. The KnownType attributes let that
 * abstract-typed member be serialized and restored as either a ReportPointDetailEntity or an
 * InjectionDetailEntity.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    [DataContract]
    [KnownType(typeof(AdjustmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AdjustmentEntity
    {
        [DataMember]
        public AdjustmentType AdjustmentType { get; set; }
        [DataMember]
        public AdjustmentDetailEntity SelectedAdjustmentDetailEntity { get; set; }
    }
}
