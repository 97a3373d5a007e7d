/*
 * Holds the selected adjustment for each chart axis, X and Y; either may be null.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class AdjustmentsEntity
    {
        public AdjustmentEntity SelectedXAxisAdjustment { get; set; }

        public AdjustmentEntity SelectedYAxisAdjustment { get; set; }
    }
}
