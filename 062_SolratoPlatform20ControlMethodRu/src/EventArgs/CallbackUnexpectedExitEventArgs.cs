/*
 * Event data for a callback that exited unexpectedly: carries the client method and cycle data,
 * the ExitCode and whether cycle data was available, all fixed at construction.
 */
using Solrato.InstrumentCommunication;
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public class CallbackUnexpectedExitEventArgs : CycleBaseEventArgs
	{
		private readonly bool _isClientCycleDataValid;

		public ExitCode ExitCode
		{
			get;
			private set;
		}

		public bool IsClientCycleDataValid => _isClientCycleDataValid;

		public CallbackUnexpectedExitEventArgs(object theClientMethodData, object theClientCycleData, ExitCode theExitCode, bool isCycleDataAvailable)
		{
			base.ClientMethodData = theClientMethodData;
			base.ClientCycleData = theClientCycleData;
			ExitCode = theExitCode;
			// The isCycleDataAvailable argument is what IsClientCycleDataValid reports.
			_isClientCycleDataValid = isCycleDataAvailable;
		}
	}
}
