/*
 * Callback through which a prediction models table reports selection changes, add clicks, removals
 * and read-only changes to its owner.
 */
namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public interface IPredictionModelsTableViewModelCallback
	{
		void SelectedPredictionModelChanged();
		void AddPredictionModelClicked();
		void PredictionModelRemoved();
		void PredictionModelReadOnlyChanged();
	}
}
