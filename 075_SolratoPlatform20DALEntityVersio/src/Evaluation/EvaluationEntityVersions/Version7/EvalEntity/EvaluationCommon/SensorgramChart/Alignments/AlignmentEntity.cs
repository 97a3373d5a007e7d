/*
 * One axis alignment: its type plus the chosen detail, declared as the abstract detail base. The
 * known types let the data contract serializer handle the report point and injection subclasses in
 * that property.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    [DataContract]
    [KnownType(typeof(AlignmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AlignmentEntity
    {
        [DataMember]
        public AlignmentType AlignmentType { get; set; }
        [DataMember]
        public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }
}
