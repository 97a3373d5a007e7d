/*
 * Describes one initialization problem by its message, exception, InitializationAction and
 * severity.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces
{
	public interface IInitializationError
	{
		string Message { get; }
		Exception Exception { get; }

		InitializationAction Action  { get; }
        InitializationErrorSeverity Severity { get; }
	}
}
