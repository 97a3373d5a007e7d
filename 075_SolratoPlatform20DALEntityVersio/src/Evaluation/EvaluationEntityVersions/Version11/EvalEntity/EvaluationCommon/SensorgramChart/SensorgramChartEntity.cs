/*
 * Pairs the chart settings with the alignment settings of a sensorgram chart; both references stay
 * null until assigned, because no constructor sets them.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartEntity
    {
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }
        public AlignmentsEntity AlignmentsEntity { get; set; }
    }
}
