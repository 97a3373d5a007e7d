/*
 * Callback through which a prediction model table row reports that its model was removed or its
 * read-only state changed.
 */
namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public interface IPredictionModelsTableRowViewModelCallback
	{
		void PredictionModelRemoved();
		void PredictionModelReadOnlyChanged();
	}
}
