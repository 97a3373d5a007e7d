/*
 * Declares one callback that reports the newly selected step item.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface IStepQueueItemViewModelCallback
	{
		void StepSelected(StepQueueItemViewModel selectedStep);
	}
}
