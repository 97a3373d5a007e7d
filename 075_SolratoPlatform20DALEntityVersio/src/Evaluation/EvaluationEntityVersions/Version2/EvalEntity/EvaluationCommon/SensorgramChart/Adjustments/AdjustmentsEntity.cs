/*
 * Holds the adjustment chosen for each chart axis, one for X and one for Y.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class AdjustmentsEntity
    {
        public AdjustmentEntity SelectedXAxisAdjustment { get; set; }

        public AdjustmentEntity SelectedYAxisAdjustment { get; set; }
    }
}
