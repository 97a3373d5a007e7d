/*
 * Declares chart operations for zooming out when not zoomed and refreshing chart colors.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public interface IChartUpdater
	{
		void ChartZoomOutIfNotZoomed();
		void UpdateChartColors();
	}
}
