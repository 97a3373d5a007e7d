/*
 * An axis alignment choice and its selected detail. The KnownType list lets the data-contract
 * serializer write and read the injection and report point detail subtypes through the abstract
 * base property.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
