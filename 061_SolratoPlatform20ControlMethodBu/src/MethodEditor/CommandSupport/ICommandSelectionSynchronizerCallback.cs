/*
 * Contravariant selection-change callback that takes one command of type T.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
	public interface ICommandSelectionSynchronizerCallback<in T>
	{
		void CommandSelectedChanged(T command);
	}
}
