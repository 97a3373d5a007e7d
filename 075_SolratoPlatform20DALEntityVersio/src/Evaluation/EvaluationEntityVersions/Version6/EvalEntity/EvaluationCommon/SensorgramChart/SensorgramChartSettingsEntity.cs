/*
 * Collects the display settings of a sensorgram chart: general chart settings, the report point
 * display choices, whether injections are shown, and a caption. The three reference members start
 * null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }
        public bool IsInjectionsShown { get; set; }
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
    }
}
