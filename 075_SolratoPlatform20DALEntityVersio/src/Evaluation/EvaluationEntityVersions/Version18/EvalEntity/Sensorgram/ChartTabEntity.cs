using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Sensorgram
{
    /// <summary>
    /// Holds the chart and curve subtraction settings of a chart tab.
    /// </summary>
    public class ChartTabEntity
    {
        /// <summary>
        /// Is the tab selected.
        /// </summary>
        public bool IsSelected { get; set; }
        
        /// <summary>
        /// Chart entity of the tab.
        /// </summary>
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        /// <summary>
        /// Curve Subtraction settings.
        /// </summary>
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
