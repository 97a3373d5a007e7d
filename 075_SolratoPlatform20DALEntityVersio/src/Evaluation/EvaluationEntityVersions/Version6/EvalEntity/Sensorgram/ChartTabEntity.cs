/*
 * Pairs one sensorgram chart with its curve subtraction settings and a selected flag for a chart
 * tab. Both references start null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram.CurveSubtraction;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }

        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
