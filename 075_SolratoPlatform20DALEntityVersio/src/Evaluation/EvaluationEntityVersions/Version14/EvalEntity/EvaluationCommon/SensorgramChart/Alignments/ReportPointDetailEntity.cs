/*
 * An alignment detail that points to a report point through its key; the one-argument constructor
 * also sets the type tag to ReportPointDetail.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Leaves ReportPointKeyEntity null and AlignmentDetailType at its default value, unlike
        /// the other constructor.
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
