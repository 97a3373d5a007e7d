/*
 * Forwards chart requests to the dashboard chart view model given to Initialize: zooming out when
 * not zoomed, and recoloring the chart.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
    public sealed class ChartUpdater : IChartUpdater
    {
        private DashboardChartViewModel _dashboardChartViewModel;

        public void Initialize(DashboardChartViewModel dashboardChartViewModel)
        {
            _dashboardChartViewModel = dashboardChartViewModel;
        }

        /// <summary>
        /// Reaches through the sensorgram chart view model to its chart settings.
        /// </summary>
        void IChartUpdater.ChartZoomOutIfNotZoomed() =>
            _dashboardChartViewModel.SensorgramChartViewModel.ChartSettings.ZoomOutIfNotZoomed();

        void IChartUpdater.UpdateChartColors() => _dashboardChartViewModel.UpdateChartColors();
    }
}
