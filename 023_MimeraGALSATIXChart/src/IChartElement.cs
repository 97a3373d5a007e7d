namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Interface to identify an element that exists on a chart.
    /// </summary>
    public interface IChartElement
    {
        /// <summary>
        /// Gets corresponding chart control.
        /// </summary>
        IChartControl Chart { get; }

        /// <summary>
        /// Method to call when the element is attached to the chart.
        /// </summary>
        /// <param name="chartControl">Chart control object.</param>
        void OnChartAttached(IChartControl chartControl);

        /// <summary>
        /// Method to call when the element is to be detached from the chart.
        /// </summary>
        void OnChartDetaching();
    }
}
