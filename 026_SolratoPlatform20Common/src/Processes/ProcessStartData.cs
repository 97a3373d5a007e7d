/*
 * Holds what ProcessWrapper needs to launch a child process: the executable, its arguments, the
 * process name used to find it afterwards, the restart-at-exit settings and whether its output is
 * logged. These are fixed at construction. The account fields Domain, UserName, Password and
 * LoadProfile stay settable.
 */
namespace Solrato.Platform20.Common.Processes
{
    public class ProcessStartData
    {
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
        /// Reads through RestartAtExitParameters, so that object must be present;
        /// RestartAtExitParameters.RestartDisabled() supplies the off case.
        /// </summary>
        public bool IsRestartAtExit => RestartAtExitParameters.IsEnabled;
        public bool IsProcessOutputLogEnabled { get; }

        /// <summary>
        /// The account to start the process under; with no user name it starts as the current
        /// user.
        /// </summary>
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; } = string.Empty;
        public bool LoadProfile { get; set; }
    }
}
