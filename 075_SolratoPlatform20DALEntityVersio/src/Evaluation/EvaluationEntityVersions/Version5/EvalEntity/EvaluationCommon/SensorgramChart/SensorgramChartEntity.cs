/*
 * Groups a sensorgram chart's display settings with its axis adjustments. Both are plain
 * references that stay null until set.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartEntity
    { 
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }

        public AdjustmentsEntity AdjustmentsEntity { get; set; }
    }
}
