/*
 * Serializable alignment: its type plus one selected detail held through the abstract base. The
 * KnownType entries let the data contract serializer write and read either concrete detail kind in
 * that member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
