namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram
{
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction;
    using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart;

    /// <summary>
    ///     This class represents a tab containing a chart channel and the associated settings.
    /// </summary>
    public class ChartTabEntity
    {
        /// <summary>
        /// Marks the tab that is selected when the document is opened.
        /// </summary>
        public bool IsSelected { get; set; }
        public SensorgramChartEntity SensorgramChartEntity { get; set; }
        public CurveSubtractionEntity CurveSubtractionEntity { get; set; }
    }
}
