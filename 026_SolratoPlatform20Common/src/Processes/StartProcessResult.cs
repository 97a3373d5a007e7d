/*
 * Immutable outcome of starting a process: a success flag and a message for the log, both fixed in
 * the constructor.
 */
namespace Solrato.Platform20.Common.Processes
{
    public class StartProcessResult
    {
        public bool IsSuccess { get; }
        public string LogMessage { get; }

        public StartProcessResult(bool isSuccess, string logMessage)
        {
            IsSuccess = isSuccess;
            LogMessage = logMessage;
        }
    }
}
