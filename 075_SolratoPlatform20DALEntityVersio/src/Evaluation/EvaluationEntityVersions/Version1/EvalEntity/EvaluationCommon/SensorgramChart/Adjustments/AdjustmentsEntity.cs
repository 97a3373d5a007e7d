/*
 * Holds the selected adjustment for the x axis and the one for the y axis; either may be null.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class AdjustmentsEntity
    {
        public AdjustmentEntity SelectedXAxisAdjustment { get; set; }
        public AdjustmentEntity SelectedYAxisAdjustment { get; set; }
    }
}
