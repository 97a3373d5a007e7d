/*
 * Top-level sensorgram chart state: the chart settings object and the alignments object, each null
 * until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartEntity
    {
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }
        public AlignmentsEntity AlignmentsEntity { get; set; }
    }
}
