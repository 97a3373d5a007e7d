/*
 * A parameterless delegate that yields commands, where out T admits providers of derived types.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
	public delegate IEnumerable<T> CommandSelectionSynchronizerCommandsProvider<out T>();
}
