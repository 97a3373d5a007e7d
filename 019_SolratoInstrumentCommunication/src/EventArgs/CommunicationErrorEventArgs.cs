/*
 * Carries an error message with its ExitCode; the constructor sets both, and outside code can only
 * read them.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
	public class CommunicationErrorEventArgs : System.EventArgs
	{
		public string Message { get; private set;  }

		public ExitCode ExitCode { get; private set; }

		public CommunicationErrorEventArgs( String message, ExitCode exitCode )
		{
			Message = message;
			ExitCode = exitCode;
		}
	}
}
