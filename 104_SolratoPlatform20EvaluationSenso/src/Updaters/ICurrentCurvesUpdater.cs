/*
 * Declares refreshing the current curves and building a table, optionally adding columns.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public interface ICurrentCurvesUpdater
	{
		void UpdateCurrentCurves();
		void CreateTable(bool addColumns);
	}
}
