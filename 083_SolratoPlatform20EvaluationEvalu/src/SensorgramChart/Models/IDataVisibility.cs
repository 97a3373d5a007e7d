namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    /// <summary>
    /// Lets callers ask whether the selected curves have anything visible in the chart.
    /// </summary>
    public interface IDataVisibility
    {
        /// <summary>
        /// True if there is visible data in the chart for the currently selected curve(s).
        /// </summary>
        /// <returns>true: visible data in chart for currently selected curve(s), false otherwise</returns>
        bool IsSelectedCurvesInChartVisible();
    }
}
