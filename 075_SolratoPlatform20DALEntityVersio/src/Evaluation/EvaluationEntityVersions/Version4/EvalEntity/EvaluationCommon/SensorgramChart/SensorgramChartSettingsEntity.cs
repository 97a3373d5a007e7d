/*
 * Sensorgram chart settings: shared chart settings, which report point choices are shown, whether
 * injections are shown, and the chart caption.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }
        /// <summary>
        /// Wrapper object holding a list of choice entries, each with its own selection flag.
        /// </summary>
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }
        public bool IsInjectionsShown { get; set; }
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
    }
}
