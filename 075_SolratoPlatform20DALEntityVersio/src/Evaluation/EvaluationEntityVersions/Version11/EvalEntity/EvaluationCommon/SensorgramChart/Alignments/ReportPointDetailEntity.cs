/*
 * An alignment detail that refers to a report point through its key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Leaves AlignmentDetailType at its default and the key null. Only the other constructor
        /// sets the ReportPointDetail tag.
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
