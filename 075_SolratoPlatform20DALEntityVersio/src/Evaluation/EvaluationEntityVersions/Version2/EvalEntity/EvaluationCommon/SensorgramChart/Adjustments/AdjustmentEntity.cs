/*
 * Data contract for one axis adjustment: its AdjustmentType and the detail chosen for it.
 * SelectedAdjustmentDetailEntity is typed as the abstract base class, so the KnownType attributes
 * name the report point and injection subclasses the serializer may find in that member.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    [DataContract]
    [KnownType(typeof(AdjustmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AdjustmentEntity
    {
        [DataMember]
        public AdjustmentType  AdjustmentType { get; set; }

        [DataMember]
        public AdjustmentDetailEntity SelectedAdjustmentDetailEntity { get; set; }
    }
}
