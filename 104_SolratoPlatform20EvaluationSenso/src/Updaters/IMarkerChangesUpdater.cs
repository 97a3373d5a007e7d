/*
 * Declares toggles for showing excluded data and curve markers, each taking the new visibility.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public interface IMarkerChangesUpdater
	{
		void UpdateExcludedDataVisible(bool value);
		void UpdateCurveMarkersVisible(bool value);
	}
}
