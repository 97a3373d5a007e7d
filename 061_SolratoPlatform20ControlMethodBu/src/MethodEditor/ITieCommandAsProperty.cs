/*
 * Exposes one read-only tie command, which IMethodBuilderCommand builds on.
 */
using Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor
{
	public interface ITieCommandAsProperty
	{
		ITieCommand TieCommand { get; }
	}
}
