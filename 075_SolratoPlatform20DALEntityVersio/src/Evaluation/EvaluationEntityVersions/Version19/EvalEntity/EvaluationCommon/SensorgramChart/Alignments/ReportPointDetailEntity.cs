/*
 * Alignment detail that anchors on a report point key. Only the constructor taking a key sets the
 * ReportPointDetail tag, and the parameterless one leaves both properties at their defaults.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            this.ReportPointKeyEntity = reportPointKeyEntity;
            this.AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }

        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }
    }
}
