/*
 * Describes one chart alignment as an alignment type plus an optional detail. The detail property
 * is typed as the abstract base, so the instance must be one of the derived classes listed in
 * KnownType for the data-contract serializer to write it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public abstract class AlignmentDetailEntity
    {
        /// <summary>
        /// Each derived class's constructor sets this value to mark which kind of detail it is.
        /// </summary>
        public AlignmentDetailType AlignmentDetailType { get; set; }

    }

    [DataContract]
    [KnownType(typeof(AlignmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AlignmentEntity
    {
        [DataMember] public AlignmentType AlignmentType { get; set; }
        [DataMember] public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }
}
