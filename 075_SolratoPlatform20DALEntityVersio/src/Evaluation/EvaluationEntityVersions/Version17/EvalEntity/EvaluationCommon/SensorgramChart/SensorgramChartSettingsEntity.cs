/*
 * Display settings of a sensorgram chart: general chart settings, caption and ranges, which report
 * point choices are shown, and two switches for injection markers and boundary lines.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }

        /// <summary>
        /// Holds one selection flag per report point choice type.
        /// </summary>
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }

        /// <summary>
        /// Both switches are false on a new instance.
        /// </summary>
        public bool IsInjectionsShown { get; set; }

        public bool ShowBoundaryLines { get; set; }

        public ChartCaptionEntity ChartCaptionEntity { get; set; }

        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
