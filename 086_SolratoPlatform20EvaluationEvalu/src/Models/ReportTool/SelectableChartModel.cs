using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    /// <summary>
    /// Chart item for the report setup tool.
    /// </summary>
    public class SelectableChartModel : SelectableItemModel
    {
        private readonly ChartEntity _chart;

        /// <summary>
        /// Create a chart object from the DAL entity.
        /// </summary>
        /// <param name="chart">The source entity to wrap.</param>
        public SelectableChartModel(ChartEntity chart) : base(chart)
        {
            // The same entity is kept as its ChartEntity type so the chart comment can be read and
            // written without casting the base field.
            _chart = chart;
        }

        /// <summary>
        /// Get the comment for the chart
        /// </summary>
        public string Comment
        {
            // Reads and writes go straight to the entity, like Selected in the base class.
            get => _chart.Comment;
            set => _chart.Comment = value;
        }
    }
}
