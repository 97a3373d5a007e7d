/*
 * Display settings for a sensorgram chart: general chart settings, the report point choices that
 * are shown, a caption, the range options, and flags for showing injections and boundary lines. It
 * only holds references to other entities and never creates them, so each reference property is
 * null until it is assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }

        public bool IsInjectionsShown { get; set; }
        public bool ShowBoundaryLines { get; set; }
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
