/*
 * Holds the saved state of a sensorgram chart as two parts: display settings and alignment
 * choices. The settings part gathers general chart settings, report point visibility choices, an
 * injection flag, a caption and ranges, each as its own entity type.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartEntity
    {
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }
        public AlignmentsEntity AlignmentsEntity { get; set; }
    }

    public class SensorgramChartSettingsEntity
    {
        public ChartSettingsEntity ChartSettingsEntity { get; set; }
        public ShowReportPointChoicesEntity ShowReportPointChoicesEntity { get; set; }
        /// <summary>
        /// IsInjectionsShown is the only plain value here; the other members are references with no
        /// initializer, so they stay null until assigned.
        /// </summary>
        public bool IsInjectionsShown { get; set; }
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
