/*
 * Carries a warning id with its arguments and message. IgnoreWarning starts false and is the only
 * property that code outside the class can change.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
	public class DeploymentWarningEventArgs : System.EventArgs
	{
		public DeploymentWarnings WarningId { get; private set;  }

		public Object[] Arguments { get; private set; }

		public string Message { get; private set; }

		public bool IgnoreWarning { get; set; }

		public DeploymentWarningEventArgs( DeploymentWarnings id, Object[] arguments, string message )
		{
			WarningId = id;
			Arguments = arguments;
			Message = message;
			IgnoreWarning = false;
		}
	}
}
