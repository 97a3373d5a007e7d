/*
 * Holds one chart tab's saved state: whether the tab is selected, and its sensorgram chart and
 * curve subtraction settings, each kept in its own entity that nothing here creates.
 */
using Sensorgram = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram;
using EvaluationCommon = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }
        public EvaluationCommon.SensorgramChart.SensorgramChartEntity SensorgramChartEntity { get; set; }
        public Sensorgram.CurveSubtraction.CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
