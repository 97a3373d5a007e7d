/*
 * Pairs an alignment type with the selected alignment detail, for DataContract serialization. The
 * KnownType list lets the abstract-typed detail member hold a ReportPointDetailEntity or an
 * InjectionDetailEntity when it is written and read.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
