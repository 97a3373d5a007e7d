/*
 * Gathers the sensorgram chart settings: general chart settings, which report point choices are
 * shown, whether injections are shown, the chart caption and the chart range options. It only
 * holds references, and each part is null until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }

        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }

        public bool IsInjectionsShown { get; set; }

        public ChartCaptionEntity ChartCaptionEntity { get; set; }

        /// <summary>
        /// This range options object carries its own remove-around-injection flag, separate from
        /// the per-curve flag in the removed-range entries.
        /// </summary>
        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
