/*
 * Declares one notice that a tie command's selection changed, passing that command.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
	public interface ICommandSelectionSynchronizer
	{
		void CommandSelectedChanged(ITieCommand tieCommand);
	}
}
