using System;
using System.Threading.Tasks;
namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Provides continous background monitoring of and command execution on an instrument.
    ///
    /// Commands will not be started until the instrument is fully loaded, and will be
    /// aborted if the instrument is disconnected.When the instrument is reconnected again,
    /// the monitor will start the command again, until Dispose is called.
    ///
    /// Monitoring is a background thread that will not flood the application with events when
    /// the instrument is offline. The command runs on a separate background thread - so if
    /// the command takes a long time, this monitor will appear unresponsive.The 
    /// CommandOutput event can be used to observe command progress in that case.
    /// </summary>
    public interface IInstrumentBackgroundRun : IDisposable
    {
        /// <summary>
        /// True while a command started by this instance is still running.
        /// </summary>
        bool IsBusy { get; }
        /// <summary>
        /// This exposes the concrete ConnectionData type, whereas IInstrumentRun exposes the
        /// IConnectionData interface.
        /// </summary>
        ConnectionData ConnectionData { get; }

        /// <summary>
        /// This allows the calling client to wait for either connection or failure or possibly a specific state
        /// </summary>
        /// <param name="waitForOnlineOrFailureOnly">Specify true to waitfor only connection or lost connection, specify false to detect all states</param>
        /// <returns>Returns the state. If OutOfProcess server dies, you always get ConnectionState.NotConnected</returns>
        Task<ConnectionState> WaitForConnectionStateChangeAsync(bool waitForOnlineOrFailureOnly);

        /// <summary>
        /// Starts executing a command on the instrument, and return a task. The task will complete
        /// when the command talks to its the end.
        /// </summary>
        Task<CommandResult> StartAsync(string commandLine);

        /// <summary>
        /// Replace the default connection status event handling with a custom delegate. The state change
        /// is initiated from a background thread.
        /// </summary>
        void InstallConnectionStateMonitor(Action<ConnectionState> stateChangeCallback);

        /// <summary>
        /// Callback form of StartAsync: output arrives line by line and the exit code comes through
        /// readyHandler.
        /// </summary>
        void Start(string commandLine, Action<string> outputHandler, Action<ExitCode> readyHandler);

        /// <summary>
        /// The output is gathered into a CommandResult and readyHandler is called once at the end.
        /// </summary>
        void Start(string commandLine, Action<CommandResult> readyHandler);

        /// <summary>
        /// Upload a text file, from the current working directory of the instrument. The path-less
        /// filename must supplied when calling this method.
        /// </summary>
        /// <param name="fileName">
        /// Path-less filename referring to a file inside the current working directory.
        /// </param>
        /// <returns>The text file content.</returns>
        Task<string> UploadTextFileFromInstrumentAsync(string fileName);

        /// <summary>
        /// Download a text file, to the current working directory of the instrument. The path-less
        /// filename must supplied when calling this method.
        /// </summary>
        /// <param name="fileContent">Text file content.</param>
        /// <param name="instrumentFileName">
        /// Path-less filename referring to a file that will be written in the instruments current working
        /// directory.
        /// </param>
        /// <returns>Task that can be awaited.</returns>
        Task DownloadTextFileToInstrumentAsync(string fileContent, string instrumentFileName);

        /// <summary>
        /// Stops the command that is running in the background.
        /// </summary>
        void KillCommand();

    }
}
