/*
 * Adds editing to the step queue callback: copying returns the new step view model, and moves
 * report from and to indices.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface IStepQueueEditableViewModelCallback : IStepQueueViewModelCallback
	{
		StepQueueItemViewModel CopyStep(StepQueueItemViewModel stepViewModel);

		void StepMoved(int fromIndex, int toIndex);

		void StepRemoved(IStepQueueItemContentViewModel stepViewModel);

		void ChildStepMoved(int fromIndex, int toIndex, StepQueueItemViewModel stepQueueItemViewModel);
	}
}
