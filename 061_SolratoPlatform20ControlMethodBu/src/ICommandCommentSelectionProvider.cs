/*
 * Declares one parameterless call that selects the command.
 */
namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface ICommandCommentSelectionProvider
	{
		void SelectCommand();
	}
}
