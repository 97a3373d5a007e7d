/*
 * Gathers the sensorgram chart state: display settings and axis alignments. The settings object in
 * turn holds general chart settings, the report point display choices, an injections-shown flag, a
 * caption and range-removal flags. Nothing here creates the nested objects, so each stays null
 * until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart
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
        public bool IsInjectionsShown { get; set; }
        public ChartCaptionEntity ChartCaptionEntity { get; set; }
        public ChartRangesEntity ChartRangesEntity { get; set; }
    }
}
