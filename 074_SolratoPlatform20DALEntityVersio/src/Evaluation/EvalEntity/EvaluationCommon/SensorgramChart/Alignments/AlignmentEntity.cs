using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Subalignment. Handles all sub-alignment types
    /// </summary>
    [DataContract]
    [KnownType(typeof(AlignmentDetailEntity))]
    [KnownType(typeof(ReportPointDetailEntity))]
    [KnownType(typeof(InjectionDetailEntity))]
    public class AlignmentEntity
    {
        /// <summary>
        /// Gets or sets the alignment type.
        /// </summary>
        /// <value>The alignment type.</value>
        [DataMember]
        public AlignmentType AlignmentType { get; set; }

        /// <summary>
        /// Gets or sets the selected alignment detail entity.
        /// </summary>
        /// <value>The selected alignment detail entity.</value>
        [DataMember]
        public AlignmentDetailEntity SelectedAlignmentDetailEntity { get; set; }
    }
}
