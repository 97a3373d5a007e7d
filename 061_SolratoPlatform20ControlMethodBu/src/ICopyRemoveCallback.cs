/*
 * Declares copy and remove requests, each taking the tie command to act on.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface ICopyRemoveCallback
	{
		void CopyCommand(ITieCommand tieCommand);

		void RemoveCommand(ITieCommand tieCommand);
	}
}
