/*
 * Exposes the selected step's content view model for reading and replacing.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface IStepQueueViewModelCallback
	{
		IStepQueueItemContentViewModel SelectedStepContent { get; set; }
	}
}
