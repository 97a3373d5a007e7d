/*
 * Holds the selected adjustment for each chart axis. Nothing here sets either one, so each stays
 * null until assigned.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments
{
    public class AdjustmentsEntity
    {
        public AdjustmentEntity SelectedXAxisAdjustment { get; set; }
        public AdjustmentEntity SelectedYAxisAdjustment { get; set; }
    }
}
