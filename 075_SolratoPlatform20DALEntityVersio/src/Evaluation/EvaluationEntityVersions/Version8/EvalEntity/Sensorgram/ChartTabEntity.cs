/*
 * Ties together, for one chart tab, a selection flag, the sensorgram chart settings and the curve
 * subtraction settings; both nested entities are null until assigned.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }

        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
