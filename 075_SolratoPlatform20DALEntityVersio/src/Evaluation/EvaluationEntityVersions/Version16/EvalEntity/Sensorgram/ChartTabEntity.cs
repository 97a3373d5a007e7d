using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram
{
    /// <summary>
    /// Represents a chart tab in the charts part of the Sensorgram of a Evaluation.
    /// </summary>
    public class ChartTabEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this item is selected.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the SensorgramChartEntity for this Entity.
        /// </summary>
        public SensorgramChartEntity SensorgramChartEntity { get; set; }

        /// <summary>
        /// Gets or sets the CurveSubtractionEntity for sensorgram curve subtraction.
        /// </summary>
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
