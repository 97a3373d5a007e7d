using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram
{
    /// <summary>
    /// Entity object containing sensorgram chart parameters for a sensorgram evalaution item
    /// </summary>
    public class ChartTabEntity
    {
        /// <summary>
        /// Gets or sets whether the chart tab is seleceted
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the settings for the chart
        /// </summary>
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        /// <summary>
        /// Gets or sets the curve subtraction entity for this chart
        /// </summary>
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
