/*
 * Holds one chart tab: whether it is selected, its sensorgram chart settings, and its curve
 * subtraction settings, which carry their own IsSelected flag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction;

    using EvaluationCommon.SensorgramChart;

    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }

        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
