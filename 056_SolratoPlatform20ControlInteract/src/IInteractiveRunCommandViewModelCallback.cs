/*
 * Callbacks a command view model uses for selection, closing settings, and switching to ready or
 * edit.
 */
namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
	public interface IInteractiveRunCommandViewModelCallback
	{
		void CommandSelected(IInteractiveRunCommandForm command);

		void CloseSettings();

		void SetReadyToStart();

		void SetEdit();
	}
}
