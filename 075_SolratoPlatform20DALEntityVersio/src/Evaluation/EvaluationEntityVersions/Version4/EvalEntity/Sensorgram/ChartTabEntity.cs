/*
 * One sensorgram chart tab: whether it is selected, its chart settings and its curve subtraction
 * settings.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }

        /// <summary>
        /// The types are written with full names because this file has no using directives.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity SensorgramChartEntity { get; set; }

        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
