/*
 * Holds one tie command and marks it selected on request. AssignTieCommand must run before
 * SelectCommand, which otherwise dereferences an unset field.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public class CommandCommentSelectionProvider : ICommandCommentSelectionProvider
	{
		private ITieCommand _tieCommand;

		public void SelectCommand()
		{
			_tieCommand.IsSelected = true;
		}

		public void AssignTieCommand(ITieCommand tieCommand)
		{
			_tieCommand = tieCommand;
		}
	}
}
