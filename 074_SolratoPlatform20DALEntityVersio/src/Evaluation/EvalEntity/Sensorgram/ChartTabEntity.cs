/*
 * One chart tab of a sensorgram item: a selection flag, its sensorgram chart settings and its
 * curve subtraction settings. SensorgramEntity holds one such tab.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }

        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
