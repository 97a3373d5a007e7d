/*
 * Top-level saved state of a sensorgram chart, pairing its display settings with its axis
 * alignment choices.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartEntity
    {
        /// <summary>
        /// Holds the captions, axis ranges, chosen report points and the toggles for injections and
        /// boundary lines.
        /// </summary>
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }

        /// <summary>
        /// Holds which alignment is selected for the X axis and for Y zeroing and normalization.
        /// </summary>
        public AlignmentsEntity AlignmentsEntity { get; set; }
    }
}
