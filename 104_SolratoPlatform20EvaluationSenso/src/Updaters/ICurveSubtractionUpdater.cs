/*
 * Declares two curve subtraction refreshes; the blank definition handler calls both, in this
 * order.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Updaters
{
	public interface ICurveSubtractionUpdater
	{
		void UpdateSubtractedCurveGroupsAndSetCurrentCurves();
		void UpdateBlankSubtractionColumns();
	}
}
