/*
 * Gathers the sensorgram chart settings: the general chart settings, which report point kinds to
 * show, whether injections are shown, a chart caption, and the range-matching flags. No
 * constructor fills the reference members, so each one starts out null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }
        /// <summary>
        /// Holds a list of per-kind selection entries; each one pairs a ShowReportPointChoiceType
        /// with an IsSelected flag.
        /// </summary>
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }
        public bool IsInjectionsShown { get; set; }
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
