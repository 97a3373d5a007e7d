/*
 * Marks an axis adjustment as tied to a report point, identified by a ReportPointKeyEntity.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class ReportPointDetailEntity : AdjustmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }
        /// <summary>
        /// This constructor leaves the key null and AdjustmentDetailType at the enum's default
        /// value.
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
