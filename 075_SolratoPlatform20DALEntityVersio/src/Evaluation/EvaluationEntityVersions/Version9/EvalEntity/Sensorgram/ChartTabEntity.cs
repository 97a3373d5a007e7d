/*
 * Pairs a sensorgram chart with its curve subtraction settings under one selectable tab. A new
 * CurveSubtractionEntity starts in NoSubtraction mode, but the reference held here stays null
 * until set.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram.CurveSubtraction;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram
{
    public class ChartTabEntity
    {
        public bool IsSelected { get; set; }
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
