/*
 * Alignment detail that points at a report point through a ReportPointKeyEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Leaves ReportPointKeyEntity null and AlignmentDetailType at the enum's default value;
        /// only the one-argument constructor sets ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity()
        {

        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }

        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }
    }
}
