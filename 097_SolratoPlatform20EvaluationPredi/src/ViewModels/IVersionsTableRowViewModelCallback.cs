/*
 * Implemented by VersionsTableViewModel, which each version row calls after removing its version.
 */
namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public interface IVersionsTableRowViewModelCallback
	{
		void VersionRemoved();
	}
}
