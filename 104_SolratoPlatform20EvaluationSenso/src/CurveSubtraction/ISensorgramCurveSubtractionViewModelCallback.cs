/*
 * Declares the single notification raised when the selected blank definition changes.
 */
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction
{
	public interface ISensorgramCurveSubtractionViewModelCallback
	{
		void SelectedBlankDefinitionChanged();
	}
}
