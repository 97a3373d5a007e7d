using System;

namespace Solrato.Platform20.Common.Processes
{
	/// <summary>
	/// The object that implements this interface will be given to the Processes-object in the Platform.
	/// This object will then carry out the logging as needed.
	/// </summary>
	public interface IProcessLogger
	{
		void LogInfo(string message);
		void LogError(string message);
		void LogError(Exception exception);
		/// <summary>
		/// The process name identifies the process; the descriptive name is the one for people to
		/// read.
		/// </summary>
		void LogProcessOutput(string processName, string processDescriptiveName, string message);
		/// <summary>
		/// Lines a child process wrote to its error stream.
		/// </summary>
		void LogProcessErrorDataReceived(string processName, string processDescriptiveName, string message);
	}
}
