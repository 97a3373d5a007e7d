/*
 * Declares the states a command moves through and a start handler that carries an estimated run
 * time.
 */
using System;

namespace Solrato.Platform20.Control.InteractiveRunBusiness
{
	public delegate void CommandStartedEventHandler(Guid commandId, TimeSpan estimatedRunTime);

	public enum CommandState
	{
		NotReadyToRun,
		ReadyToRun,
		Running,
		Completed,
		CycleTooLong
	};
}
