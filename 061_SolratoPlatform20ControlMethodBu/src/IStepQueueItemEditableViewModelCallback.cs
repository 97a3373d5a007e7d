/*
 * Lets an editable step item ask its owner to remove, copy or move a child step, and to check
 * whether steps share a parent or a step is a child.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface IStepQueueItemEditableViewModelCallback
	{
		void OnRemoveStepCommand(StepQueueItemViewModel selectedStep);

		void CopyStep(StepQueueItemViewModel step);

		bool HasSameParent(StepQueueItemViewModel step1ViewModel, StepQueueItemViewModel step2ViewModel);

		void ChildStepMoved(int fromIndex, int toIndex, StepQueueItemViewModel stepQueueItemViewModel);

		bool IsChildStep(StepQueueItemViewModel stepQueueItemViewModel);
	}
}
