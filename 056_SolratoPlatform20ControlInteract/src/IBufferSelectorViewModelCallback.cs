/*
 * Notifies a listener when the user picks a different buffer.
 */
namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
	public interface IBufferSelectorViewModelCallback
	{
		void SelectedBufferChanged();
	}
}
