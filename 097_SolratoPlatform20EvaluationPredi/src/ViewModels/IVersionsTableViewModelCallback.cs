/*
 * Callback through which the versions table reports selection changes and removed versions to its
 * owner.
 */
namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public interface IVersionsTableViewModelCallback
	{
		void SelectedVersionChanged();
		void VersionRemoved();
	}
}
