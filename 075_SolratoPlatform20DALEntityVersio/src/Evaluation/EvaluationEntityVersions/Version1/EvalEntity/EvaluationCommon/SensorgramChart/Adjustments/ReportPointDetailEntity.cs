/*
 * An adjustment detail that refers to a report point through its key.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class ReportPointDetailEntity : AdjustmentDetailEntity
    {
        /// <summary>
        /// Leaves the key null and, unlike the other constructor, does not set the type tag.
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
