namespace Solrato.Platform20.Common.JalviRo.Api
{
    /// <summary>
    /// The interface for a curve that can live directly on the chart.
    /// </summary>
    public interface IChartCurve : ICurveBase, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The curve points
        /// </summary>
        ISampleData Points { get; }

        ChartCurveShape Shape { get; }
    }
}
