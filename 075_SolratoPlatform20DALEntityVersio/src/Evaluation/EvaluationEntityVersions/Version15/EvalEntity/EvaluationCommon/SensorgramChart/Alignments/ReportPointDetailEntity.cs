/*
 * Alignment detail that points at a report point through a ReportPointKeyEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Sets nothing, so the key is null and AlignmentDetailType keeps its default until
        /// assigned. Only the other constructor sets the type to ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }
    }
}
