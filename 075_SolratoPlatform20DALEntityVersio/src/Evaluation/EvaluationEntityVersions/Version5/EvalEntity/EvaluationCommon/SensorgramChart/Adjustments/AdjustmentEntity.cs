/*
 * An adjustment with its type and its chosen detail. Because the detail is typed by its abstract
 * base, the known-type attributes let data contract serialization handle the injection and report
 * point detail subclasses.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    [DataContractAttribute]
    [KnownType(typeof(AdjustmentDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    public class AdjustmentEntity
    {     
        [DataMember]
        public AdjustmentType AdjustmentType { get; set; }

        [DataMember]
        public AdjustmentDetailEntity SelectedAdjustmentDetailEntity { get; set; }
    }
}
