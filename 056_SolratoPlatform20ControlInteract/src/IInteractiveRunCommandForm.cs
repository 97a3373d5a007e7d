/*
 * A command's form in an interactive run: its flow path view model, whether a form exists, its
 * base command id, and a ready-to-start switch.
 */
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;
using System;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
	public interface IInteractiveRunCommandForm
	{
		FlowPathCommandViewModel FlowPathViewModel { get; }

		bool HasCommandForm { get; }

		Guid BaseCommandId { get; }

		void SetReadyToStart();
	}
}
