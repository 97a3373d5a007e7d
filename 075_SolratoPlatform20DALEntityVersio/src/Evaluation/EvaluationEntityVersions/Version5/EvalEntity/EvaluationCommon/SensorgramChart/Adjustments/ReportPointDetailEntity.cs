/*
 * An adjustment detail that refers to a report point through its key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class ReportPointDetailEntity : AdjustmentDetailEntity
    {
        /// <summary>
        /// Leaves both the key and AdjustmentDetailType unset. The other constructor, by contrast,
        /// marks the type as ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AdjustmentDetailType = AdjustmentDetailType.ReportPointDetail;
        }

        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }
    }
}
