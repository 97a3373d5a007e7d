/*
 * Pairs an adjustment type with the selected detail, which is held as the abstract base. The
 * KnownType entries let serialization carry the report point and injection detail subclasses in
 * that field.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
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
