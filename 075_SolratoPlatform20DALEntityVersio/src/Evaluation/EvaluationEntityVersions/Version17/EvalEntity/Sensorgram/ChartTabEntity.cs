/*
 * One chart tab of a sensorgram: whether it is the selected tab, the sensorgram chart it holds,
 * and its curve subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
