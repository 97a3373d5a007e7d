namespace Solrato.Platform20.Common.Processes
{
    public class ProcessStartData
    {
        /// <summary>
        /// The restart parameters must not be null, because IsRestartAtExit reads them without a
        /// check.
        /// </summary>
        public ProcessStartData(string descriptiveName, string executableFileFullPath, string arguments, string processName, RestartAtExitParameters restartAtExitParameters, bool isProcessOutputLogEnabled = false)
        {
            DescriptiveName = descriptiveName;
            ExecutableFileFullPath = executableFileFullPath;
            Arguments = arguments;
            ProcessName = processName;
            RestartAtExitParameters = restartAtExitParameters;
            IsProcessOutputLogEnabled = isProcessOutputLogEnabled;
        }

        public string DescriptiveName { get; }
        public string ExecutableFileFullPath { get; }
        public string Arguments { get; }
        public string ProcessName { get; }
        public RestartAtExitParameters RestartAtExitParameters { get; }
        /// <summary>
        /// Filled in from RestartAtExitParameters; there is no separate flag.
        /// </summary>
        public bool IsRestartAtExit => RestartAtExitParameters.IsEnabled;
        public bool IsProcessOutputLogEnabled { get; }
    }
}
