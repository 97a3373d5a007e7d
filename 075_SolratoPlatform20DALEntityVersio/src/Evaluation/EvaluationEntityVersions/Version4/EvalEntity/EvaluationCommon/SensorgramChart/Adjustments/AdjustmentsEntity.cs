/*
 * Holds the selected adjustment for the X axis and for the Y axis, each null until set.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class AdjustmentsEntity
    {
        public AdjustmentEntity SelectedXAxisAdjustment { get; set; }
        public AdjustmentEntity SelectedYAxisAdjustment { get; set; }
    }
}
