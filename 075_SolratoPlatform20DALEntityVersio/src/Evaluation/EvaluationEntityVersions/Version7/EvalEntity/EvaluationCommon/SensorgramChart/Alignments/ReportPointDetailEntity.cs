/*
 * Alignment detail that points at a report point through its key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Leaves both the key and AlignmentDetailType at their defaults; only the other
        /// constructor sets the kind to ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity()
        { }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }
    }
}
