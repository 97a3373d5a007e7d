/*
 * Notifies a listener that the channel selection has been updated.
 */
namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
	public interface ICallbackInstrumentActionInteractiveRunActionPendingViewModel
	{
		void UpdatedChannelSelection();
	}
}
