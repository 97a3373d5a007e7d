/*
 * Joins tie command exposure with disposal and adds the command's form.
 */
using System;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
	public interface IMethodBuilderCommand : ITieCommandAsProperty, IDisposable
	{
		ICommandForm CommandForm { get; }
	}
}
