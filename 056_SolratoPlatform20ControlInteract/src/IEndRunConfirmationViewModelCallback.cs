/*
 * Lets a confirmation dialog report ending a run, aborting it, or a failed abort.
 */
namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
	public interface IEndRunConfirmationViewModelCallback
	{
		void AbortingRun();

		void EndingRun();

		void AbortRunFailed();
	}
}
