/*
 * Callbacks for the commands list: a settable selected command form plus a removal notice.
 * IInteractiveRunCommand exposes the form behind a tie command property.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
	public interface ICommandsViewModelCallback
	{
		IInteractiveRunCommandForm SelectedCommandViewModel { get; set; }

		void CommandRemoved();
	}

	public interface IInteractiveRunCommand : ITieCommandAsProperty
	{
		IInteractiveRunCommandForm CommandForm { get; }
	}
}
