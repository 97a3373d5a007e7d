/*
 * Top-level holder for a sensorgram chart that joins its display settings and its axis alignments.
 * Both start null because there is no constructor.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart
{
    public class SensorgramChartEntity
    {
        public SensorgramChartSettingsEntity SensorgramChartSettingsEntity { get; set; }
        public AlignmentsEntity AlignmentsEntity { get; set; }
 
    }
}
