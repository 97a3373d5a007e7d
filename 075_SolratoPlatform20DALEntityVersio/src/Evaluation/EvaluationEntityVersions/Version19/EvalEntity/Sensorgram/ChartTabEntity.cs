using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Sensorgram
{
    /// <summary>
    ///     This entity's role is to store the data of a single Chart/Curve tab.
    /// </summary>
    public class ChartTabEntity
    {
        /// <summary>
        /// Only the selection flag is kept per tab. The chart and subtraction state sit in the two
        /// entities below.
        /// </summary>
        public bool IsSelected { get; set; }
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
