using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// An alignment entity represents and alignment made to one of the curve's axis
    /// </summary>
    [DataContract]
    [KnownType(typeof(AlignmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AlignmentEntity
    {
        /// <summary>
        /// Type of alignment made
        /// </summary>
        [DataMember]
        public AlignmentType AlignmentType { get; set; }

        /// <summary>
        /// Holds detail information about this alignment. e.g ligand density,
        /// name of the report point that in this case aligns the curve.
        /// This object must be cast to an subclass of <see cref="AlignmentDetailEntity"/>
        /// to get the actual concrete value.
        /// </summary>
        [DataMember]
        public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }
}
