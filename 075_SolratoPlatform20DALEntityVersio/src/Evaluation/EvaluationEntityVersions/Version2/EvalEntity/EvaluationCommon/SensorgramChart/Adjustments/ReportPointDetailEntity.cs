/*
 * Adjustment detail that points at a report point through its key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class ReportPointDetailEntity : AdjustmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// This constructor does not set AdjustmentDetailType, so it keeps the enum's default
        /// value; only the other constructor sets it to ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AdjustmentDetailType = AdjustmentDetailType.ReportPointDetail;
        }
    }
}
