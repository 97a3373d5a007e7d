/*
 * Exposes a settable list of flow-path indicator view models, so callers can replace the whole
 * list or edit it.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
	public interface ICommandFlowPathIndicatorViewModelsProvider
	{
		List<CommandFlowPathIndicatorViewModel> CommandFlowPathIndicatorViewModels { get; set; }
	}
}
