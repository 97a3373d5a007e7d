/*
 * Reports an outcome as an ExitCode. Successful is true when that code is not an error, and
 * ErrorMessage keeps the given message only for error codes; otherwise it is empty.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
	public class DeploymentReadyEventArgs : System.EventArgs
	{
		public ExitCode ExitCode { get; private set;  }

		public bool Successful
		{
			get { return ! ExitCode.IsError; }
		}

		public string ErrorMessage { get; private set; }

		public DeploymentReadyEventArgs( ExitCode exitCode, String errorMessage )
		{
			ErrorMessage = "";
			ExitCode = exitCode;
			if ( exitCode.IsError )
				ErrorMessage = errorMessage;
		}
	}
}
