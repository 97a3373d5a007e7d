/*
 * Pairs a sensorgram chart with its curve-subtraction settings and a selection flag for one chart
 * tab.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        /// <summary>
        /// Not created here, so the NoSubtraction default from CurveSubtractionEntity's constructor
        /// applies only once an instance is assigned.
        /// </summary>
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
