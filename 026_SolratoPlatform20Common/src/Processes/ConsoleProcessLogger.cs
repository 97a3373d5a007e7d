/*
 * Writes every log call to the console, with info and error messages printed the same way and
 * process output tagged with the process name and descriptive name.
 */
using System;

namespace Solrato.Platform20.Common.Processes
{
    public sealed class ConsoleProcessLogger : IProcessLogger
    {
        public void LogInfo(string message) => Console.WriteLine(message);

        public void LogError(string message) => Console.WriteLine(message);

        /// <summary>
        /// Only the exception message is printed, not its type or stack trace.
        /// </summary>
        public void LogError(Exception exception) => Console.WriteLine("Exception: " + exception.Message);

        public void LogProcessOutput(string processName, string processDescriptiveName, string message) => Console.WriteLine(
            $"Process '{processName}' ({processDescriptiveName}) output: {message}");

        public void LogProcessErrorDataReceived(string processName, string processDescriptiveName, string message) => Console.WriteLine(
            $"Process '{processName}' ({processDescriptiveName}) error: {message}");
    }
}
