/*
 * Display settings for a sensorgram chart, covering general chart settings, caption and ranges,
 * which report points to show, and flags for injection markers, cycle injection markers and
 * boundary lines.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }

        /// <summary>
        /// Holds one selection flag per report point choice type rather than a single value, so
        /// several kinds can be selected at once.
        /// </summary>
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }

        public bool IsInjectionsShown { get; set; }

        public bool IsCycleInjectionsShown { get; set; }

        public bool ShowBoundaryLines { get; set; }

        public ChartCaptionEntity ChartCaptionEntity { get; set; }

        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
