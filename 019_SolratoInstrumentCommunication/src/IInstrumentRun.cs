using System;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Provides support for executing commands and uploding/downloading files.
    /// </summary>
    public interface IInstrumentRun : IDisposable
    {
        /// <summary>
        /// Same connection information as IInstrumentBackgroundRun, given here through the
        /// interface.
        /// </summary>
        IConnectionData ConnectionData { get; }

        /// <summary>
        /// Run a command and wait for the reply.
        /// </summary>
        /// <param name="command">The command line to run.</param>
        /// <param name="timeoutMilliseconds">
        /// Number of milliseconds, or Timeout.Infinite (-1) to wait indefinetly, 
        /// or 0 to return immediately with the timeout value.
        /// </param>
        /// <param name="exitCode">The returned exit code. Only valid if the function returns true.</param>
        /// <returns>True if the command was successfully executed, false if a timeout occured.</returns>
        /// <exception cref="NotSupportedException">
        /// If connect options flag CommandOutput=true was not set.
        /// </exception>
        /// <exception cref="InvalidOperationException">If <paramref name="command"/> is null.</exception>    
        /// <exception cref="ArgumentException">
        /// If <paramref name="command"/> is emtpy or contains invalid character sequences.
        /// </exception>
        /// <exception cref="InstrumentConnectionException">
        /// If the command could not be started or the connection was lost.
        /// </exception>
        bool TryRunCommand(string command, int timeoutMilliseconds, out ExitCode exitCode);

        /// <summary>
        /// Same as the overload above, and also returns the command output in returnedData.
        /// </summary>
        bool TryRunCommand(string command, int timeoutMilliseconds, out ExitCode exitCode, out string returnedData);

        /// <summary>
        /// Blocking form that returns only the command output.
        /// </summary>
        string RunCommand(string command, int timeoutMilliseconds);

        /// <summary>
        /// Stops the running command.
        /// </summary>
        void KillCommmand();

        /// <summary>
        /// Download a text file in synchronous mode and wait for the reply.
        /// </summary>
        /// <param name="text">Text file.</param>
        /// <param name="saveAsInstrumentFileName">File name where the text file will be written.</param>
        /// <param name="timeoutMilliseconds">
        /// Number of milliseconds, or Timeout.Infinite (-1) to wait indefinetly, 
        /// or 0 to return immediately with the timeout value.
        /// </param>
        /// <param name="exitCode">The returned exit code. </param>
        /// <returns>True if the command was successfully executed, false if a timeout occured.</returns>
        /// <exception cref="NotSupportedException">
        /// If connect options USE binary=true was not set.
        /// </exception>
        /// <exception cref="InvalidOperationException">If any of the arguments is null.</exception>   
        /// <exception cref="ArgumentException">If <paramref name="saveAsInstrumentFileName"/> is invalid path name.</exception>
        /// <exception cref="FileNotFoundException">If the input file could not be opened.</exception>
        /// <exception cref="IOException">
        /// If the client application is not running on a windows platform or if the file security attributes
        /// evaluation failed. See innerexception for platform invoke error codes.
        /// </exception>
        /// <exception cref="SecurityException">
        /// If the calling client processes did not have read permissions to the file.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// For various file oriented I/O violations.
        /// </exception>
        /// <exception cref="PathTooLongException">
        /// If <paramref name="saveAsInstrumentFileName"/>length is too long.
        /// </exception>
        /// <exception cref="InstrumentConnectionException">
        /// If the command could not be communicated or the connection was lost.
        /// </exception>
        bool TryDownloadTextFileToInstrument(string text, string saveAsInstrumentFileName,
                                             int timeoutMilliseconds, out ExitCode exitCode);

        /// <summary>
        /// Throwing form of TryDownloadTextFileToInstrument.
        /// </summary>
        void DownloadTextFileToInstrument(string text, string saveAsInstrumentFileName, int timeoutMilliseconds);

        /// <summary>
        /// Binary form of TryDownloadTextFileToInstrument, with the same timeout rules: -1 waits
        /// forever, 0 returns immediately.
        /// </summary>
        bool TryDownloadBinaryFileToInstrument(byte[] bytes, string saveAsInstrumentFileName, int timeoutMilliseconds, out ExitCode exitCode);

        /// <summary>
        /// Throwing form of TryDownloadBinaryFileToInstrument.
        /// </summary>
        void DownloadBinaryFileToInstrument(byte[] bytes, string saveAsInstrumentFileName, int timeoutMilliseconds);

        /// <summary>
        /// Upload a text file from the current working directory (CWD) of the instrument.
        /// </summary>
        /// <param name="fileName">A path-less file name.</param>
        /// <param name="timeoutMilliseconds">
        /// Number of milliseconds, or Timeout.Infinite (-1) to wait indefinetly, 
        /// or 0 to return immediately with the timeout value.
        /// </param>
        /// <param name="exitCode">
        /// The returned exit code, only valid if the method returns true.
        /// </param>
        /// <param name="fileContent">
        /// The returned text file content. This content is not affected by end-of-line conventions in 
        /// the file on the instrument.
        /// </param>
        /// <returns>True if the text file could be uploaded, false if a timeout occured.</returns>
        /// <exception cref="NotSupportedException">
        /// If connect options USE binary=true was not set.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If <paramref name="fileName"/> is invalid file name.
        /// </exception>
        /// <exception cref="FileNotFoundException">
        /// If an uploaded file could not be created locally.
        /// </exception>
        /// <exception cref="IOException">
        /// If an uploaded file could not be created. innerexception will contain more details.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// For various file oriented I/O violations.
        /// </exception>
        bool TryUploadTextFileFromInstrument(string fileName, int timeoutMilliseconds, out ExitCode exitCode, out string fileContent);

        /// <summary>
        /// Same as the other method overload, except that this method will wait indefinetly for a reply
        /// and does not return the exit code from the instrument.
        /// </summary>
        /// <param name="fileName">A path-less file name.</param>
        /// <param name="timeoutMilliseconds">
        /// Number of milliseconds, or Timeout.Infinite (-1) to wait indefinetly, 
        /// or 0 to return immediately with the timeout value.
        /// </param>
        /// <returns>
        /// The returned text file content. This content is not affected by end-of-line conventions in 
        /// the file on the instrument.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// If the ExitCode is non-zero.
        /// </exception>
        string UploadTextFileFromInstrument(string fileName, int timeoutMilliseconds);

        /// <summary>
        /// Upload a binary file from the current working directory (CWD) of the instrument.
        /// </summary>
        /// <param name="fileName">A path-less file name.</param>
        /// <param name="timeoutMilliseconds">
        /// Number of milliseconds, or Timeout.Infinite (-1) to wait indefinetly, 
        /// or 0 to return immediately with the timeout value.
        /// </param>
        /// <param name="exitCode">
        /// The returned exit code, only valid if the method returns true.
        /// </param>
        /// <param name="fileContent">
        /// The returned binary file content.
        /// </param>
        /// <returns>True if the binary file could be uploaded, false if a timeout occured.</returns>
        /// <exception cref="NotSupportedException">
        /// If connect options USE binary=true was not set.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If <paramref name="fileName"/> is invalid file name.
        /// </exception>
        /// <exception cref="FileNotFoundException">
        /// If an uploaded file could not be created locally.
        /// </exception>
        /// <exception cref="IOException">
        /// If an uploaded file could not be created. innerexception will contain more details.
        /// </exception>
        /// <exception cref="UnauthorizedAccessException">
        /// For various file oriented I/O violations.
        /// </exception>
        bool TryUploadBinaryFileFromInstrument(string fileName, int timeoutMilliseconds, out ExitCode exitCode, out byte[] fileContent);

        /// <summary>
        /// Same as the other method overload, except that this method will wait indefinetly for a reply
        /// and does not return the exit code from the instrument.
        /// </summary>
        /// <param name="fileName">A path-less file name.</param>
        /// <param name="timeoutMilliseconds">
        /// Number of milliseconds, or Timeout.Infinite (-1) to wait indefinetly, 
        /// or 0 to return immediately with the timeout value.
        /// </param>
        /// <returns>
        /// The returned binary file content.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// If the ExitCode is non-zero.
        /// </exception>
        byte[] UploadBinaryFileFromInstrument(string fileName, int timeoutMilliseconds);
    }
} 
