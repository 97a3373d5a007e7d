/*
 * Data contract for one axis alignment: its type and the selected detail, declared as
 * AlignmentDetailEntity. The KnownType entries let the serializer accept the base and both of its
 * shown subclasses there. AlignmentsEntity, which is not a data contract, holds the X alignment,
 * three Y alignments and a normalization flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    [DataContract]
    [KnownType(typeof (AlignmentDetailEntity))]
    [KnownType(typeof (InjectionDetailEntity))]
    [KnownType(typeof (ReportPointDetailEntity))]
    public class AlignmentEntity
    {
        [DataMember]
        public AlignmentType AlignmentType { get; set; }
        [DataMember]
        public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }

    public class AlignmentsEntity
    {
        public bool UseYNormalization { get; set; }
        public AlignmentEntity SelectedXAxisAlignment { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentZero { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalize { get; set; }
        public AlignmentEntity SelectedYAxisAlignmentNormalizeZero { get; set; }
    }
}
