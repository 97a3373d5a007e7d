using System;
using System.IO;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Requests;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Sends a command to the instrument. 
    /// </summary>
    public class InstrumentRun : IInstrumentRun, IDisposable, IPacketReceiver
    {

        #region Private Fields       

        /// <summary>
        /// Gets the current connection.
        /// </summary>
        private LowLevelLink? _link;
        /// <summary>
        /// Not readonly because Dispose sets it to null.
        /// </summary>
        private ManualResetEvent _readyEvent = new ManualResetEvent(false);
        ExitCode _exitCode;
        private readonly StringBuilder _output = new StringBuilder();
        private string _debugLastCommandLine = "";
        #endregion

        /// <summary>
        /// Gets connection data about the instrument.
        /// </summary>      
        public IConnectionData ConnectionData { get; private set; }

        /// <summary>
        /// Gets the debug origin, containing file and line number from when the instance was created.
        /// </summary>
        public DebugOrigin DebugOrigin { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentRun"/> class.
        /// </summary>
        /// <param name="address">The instrument address.</param> 
        public InstrumentRun(InstrumentAddress address, [System.Runtime.CompilerServices.CallerFilePath] string sourceFile = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLine = 0)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);
            // A null queue is passed, unlike the monitor; HandleOutput and HandleReady write
            // _output and _exitCode without locking.
            _link = InstrumentCommunicationManager.Instance.Connect(address, this, null, DebugOrigin);
            ConnectionData = _link.ConnectionData.Clone();
        }

        /// <summary>
        /// Try to run a command to the instrument (other simply communication).
        /// </summary>
        /// <param name="command">The command to run.</param>
        /// <param name="timeoutMilliseconds">The time to wait for the instrument to complete before timing out.</param>
        /// <param name="exitCode">The exit code from the instrument.</param>
        /// <returns></returns>
        public bool TryRunCommand(string command, int timeoutMilliseconds, out ExitCode exitCode)
        {
            return TryRunCommand(command, timeoutMilliseconds, out exitCode, out _);
        }

        private void CheckIfDisposed()
        {
            if (_link == null)
            {
                throw new ObjectDisposedException("InstrumentRun");
            }
        }

        /// <summary>
        /// After a timeout the running command is killed, then up to 5000 ms more is allowed for
        /// its ready reply so it does not spill into the next command; a 1000 ms timeout can
        /// therefore block about 6000 ms.
        /// </summary>
        private ExitCode WaitUntilReady(int timeoutMilliseconds)
        {
            if (_readyEvent.WaitOne(timeoutMilliseconds))
            {
                return _exitCode;
            }
            // Throws NullReferenceException if Dispose ran during the wait.
            _link!.KillRequest();

            _readyEvent.WaitOne(5000); // Give the library/kernel 5 sec to generate a response
            // Reported as a timeout even when the ready reply arrives within the extra wait.
            return ExitCode.TimeoutError;
        }

        /// <summary>
        /// Try to run a command to the instrument returning command outputs (other simply communication).
        /// </summary>
        /// <param name="command">The command to run.</param>
        /// <param name="timeoutMilliseconds">The time to wait for the instrument to complete before timing out.</param>
        /// <param name="exitCode">The exit code from the instrument.</param>
        /// <param name="returnedData">Any potential returned line of text.</param>
        /// <returns></returns>
        public bool TryRunCommand(string command, int timeoutMilliseconds, out ExitCode exitCode, out string returnedData)
        {
            CheckIfDisposed();
            try
            {
                // link call will reset the event
                if (!_link!.IsBusy)
                {
                    // no out standing commands. we don't want a potential pending result from a previous run
                    _readyEvent.Reset();
                }
                // Output from earlier runs is cleared, but output arriving between this clear and
                // the queueing still ends up in this result.
                _output.Clear();
                _link.QueueCommand(command);
                exitCode = WaitUntilReady(timeoutMilliseconds);
                returnedData = _output.ToString();
                // True only when the exit code is not an error; the output is returned either way.
                return !exitCode.IsError;
            }
            catch (InstrumentCommunicationException ex)
            {
                // Communication failures are turned into an exit code rather than thrown; other
                // exceptions propagate.
                exitCode = ex.ToExitCodeFavourConnectionLost();
                returnedData = _output.ToString();
                return false;
            }
        }

        /// <summary>
        /// Try to run a command to the instrument (other simply communication).
        /// </summary>
        /// <param name="command">The command to run.</param>
        /// <param name="timeoutMilliseconds">The time to wait for the instrument to complete before timing out.</param>
        /// <returns>The returned output</returns>
        public string RunCommand(string command, int timeoutMilliseconds)
        {
            if (!TryRunCommand(command, timeoutMilliseconds, out var exitCode, out var output))
            {
                // Wraps the failing exit code; output collected before the failure is lost to the
                // caller.
                throw new InstrumentErrorException(exitCode);
            }
            return output;
        }

        /// <summary>
        /// Kills the command execution (and only that) currently being runned.
        /// </summary>
        public void KillCommmand()
        {
            // Does nothing after Dispose, unlike the other public methods, which throw.
            _link?.KillRequest();
        }

        /// <summary>
        /// Try to download a text file to the instrument.
        /// </summary>
        /// <param name="text">The data as a string.</param>
        /// <param name="saveAsInstrumentFileName">The file name on the instrument to save to.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        /// <param name="exitCode">The exit code.</param>
        /// <returns>True when success, otherwise false.</returns>
        public bool TryDownloadTextFileToInstrument(string text, string saveAsInstrumentFileName, int timeoutMilliseconds, out ExitCode exitCode)
        {
            CheckIfDisposed();
            try
            {
                var req = new DownloadFileRequest(text, saveAsInstrumentFileName);
                if (!_link!.IsBusy)
                {
                    // no out standing commands. we don't want a potential pending result from a previous run
                    _readyEvent.Reset();
                }
                _link.QueueRequest(req);
                exitCode = WaitUntilReady(timeoutMilliseconds);
            }
            catch (InstrumentCommunicationException ex)
            {
                exitCode = ex.ToExitCodeFavourConnectionLost();
            }

            return !exitCode.IsError;
        }

        /// <summary>
        /// Download a text file to the instrument. Throws InstrumentErrorException on error.
        /// </summary>
        /// <param name="text">The data as a string.</param>
        /// <param name="saveAsInstrumentFileName">The file name on the instrument to save to.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        public void DownloadTextFileToInstrument(string text, string saveAsInstrumentFileName, int timeoutMilliseconds)
        {
            if (!TryDownloadTextFileToInstrument(text, saveAsInstrumentFileName, timeoutMilliseconds, out var exitCode))
            {
                throw new InstrumentErrorException(exitCode);
            }
        }

        /// <summary>
        /// Try to download a binary file to the instrument.
        /// </summary>
        /// <param name="bytes">The data as a array of bytes.</param>
        /// <param name="saveAsInstrumentFileName">The file name on the instrument to save to.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        /// <param name="exitCode">The exit code.</param>
        /// <returns>True when success, otherwise false.</returns>
        public bool TryDownloadBinaryFileToInstrument(byte[] bytes, string saveAsInstrumentFileName, int timeoutMilliseconds, out ExitCode exitCode)
        {
            CheckIfDisposed();
            try
            {
                using (var memoryStream = new MemoryStream(bytes))
                {
                    // The stream is disposed when this block ends, after WaitUntilReady returns,
                    // so it stays open while the request is pending unless the wait timed out.
                    var req = new DownloadFileRequest(memoryStream, "<bytes>", saveAsInstrumentFileName, false);
                    if (!_link!.IsBusy)
                    {
                        // no out standing commands. we don't want a potential pending result from a previous run
                        _readyEvent.Reset();
                    }
                    _link.QueueRequest(req);
                    exitCode = WaitUntilReady(timeoutMilliseconds);
                }
            }
            catch (InstrumentCommunicationException ex)
            {
                exitCode = ex.ToExitCodeFavourConnectionLost();
            }

            return !exitCode.IsError;
        }

        /// <summary>
        /// Download a binary file to the instrument. Throws InstrumentErrorException on error.
        /// </summary>
        /// <param name="bytes">The data as a array of bytes.</param>
        /// <param name="saveAsInstrumentFileName">The file name on the instrument to save to.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        public void DownloadBinaryFileToInstrument(byte[] bytes, string saveAsInstrumentFileName, int timeoutMilliseconds)
        {
            if (!TryDownloadBinaryFileToInstrument(bytes, saveAsInstrumentFileName, timeoutMilliseconds, out var exitCode))
            {
                throw new InstrumentErrorException(exitCode);
            }
        }

        /// <summary>
        /// Try to upload a text file from the instrument.
        /// </summary>
        /// <param name="fileName">The instrument file name to upload.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        /// <param name="exitCode">The exit code.</param>
        /// <param name="fileContent">The returned content as a string.</param> 
        /// <returns>True when success, otherwise false.</returns>
        public bool TryUploadTextFileFromInstrument(string fileName, int timeoutMilliseconds, out ExitCode exitCode, out string fileContent)
        {
            CheckIfDisposed();
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (var writer = new BinaryWriter(memoryStream))
                    {
                        var req = new UploadFileRequest(fileName, "<string>", false, writer, false);
                        if (!_link!.IsBusy)
                        {
                            // no out standing commands. we don't want a potential pending result from a previous run
                            _readyEvent.Reset();
                        }
                        _link.QueueRequest(req);
                        exitCode = WaitUntilReady(timeoutMilliseconds);
                        if (exitCode.IsError)
                        {
                            fileContent = "";
                            // Only exit code 903,4 is treated as success with empty content, and
                            // it is cleared so the final return is true.
                            if (exitCode.Equals(903, 4))
                            {
                                exitCode.Clear();
                                return true;
                            }
                            return false;
                        }
                        // Position is rewound so the reader starts at the first byte written by
                        // the upload.
                        memoryStream.Flush();
                        memoryStream.Position = 0;

                        // Bytes are decoded as UTF-16 little endian; content in another encoding
                        // gives wrong text.
                        using (StreamReader reader = new StreamReader(memoryStream, Encoding.Unicode))
                        {
                            // Disposing the reader also closes memoryStream, before the writer is
                            // disposed.
                            fileContent = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (InstrumentCommunicationException ex)
            {
                fileContent = "";
                exitCode = ex.ToExitCodeFavourConnectionLost();
            }
            return !exitCode.IsError;
        }

        /// <summary>
        /// Upload a text file from the instrument. Throws InstrumentErrorException on error.
        /// </summary>
        /// <param name="fileName">The instrument file name to upload.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        /// <returns>The data as a string.</returns>
        public string UploadTextFileFromInstrument(string fileName, int timeoutMilliseconds)
        {
            if (!TryUploadTextFileFromInstrument(fileName, timeoutMilliseconds, out var exitCode, out var fileContent))
            {
                throw new InstrumentErrorException(exitCode);
            }
            return fileContent;
        }

        /// <summary>
        /// Try to upload a binary file from the instrument.
        /// </summary>
        /// <param name="fileName">The instrument file name to upload.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        /// <param name="exitCode">The exit code.</param>
        /// <param name="fileContent">The returned content as an array of bytes.</param>
        /// <returns>True when success, otherwise false.</returns>
        public bool TryUploadBinaryFileFromInstrument(string fileName, int timeoutMilliseconds, out ExitCode exitCode, out byte[] fileContent)
        {
            CheckIfDisposed();
            try
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (var writer = new BinaryWriter(memoryStream))
                    {
                        var req = new UploadFileRequest(fileName, "<bytes>", true, writer, false);
                        if (!_link!.IsBusy)
                        {
                            // no out standing commands. we don't want a potential pending result from a previous run
                            _readyEvent.Reset();
                        }
                        _link.QueueRequest(req);
                        exitCode = WaitUntilReady(timeoutMilliseconds);
                        if (exitCode.IsError)
                        {
                            // Failed uploads give an empty array, never null.
                            fileContent = new byte[0];
                            return false;
                        }
                        memoryStream.Flush();
                        memoryStream.Position = 0;
                        // ToArray copies the whole buffer whatever the position, so the rewind
                        // above does not change the result.
                        fileContent = memoryStream.ToArray();
                    }
                }
            }
            catch (InstrumentCommunicationException ex)
            {
                fileContent = new byte[0];
                exitCode = ex.ToExitCodeFavourConnectionLost();
            }
            return !exitCode.IsError;
        }

        /// <summary>
        /// Upload a binary file from the instrument. Throws InstrumentErrorException on error.
        /// </summary>
        /// <param name="fileName">The instrument file name to upload.</param>
        /// <param name="timeoutMilliseconds">The instruments timeout in milliseconds when this function ends.</param>
        /// <returns>The data as a array of bytes.</returns>
        public byte[] UploadBinaryFileFromInstrument(string fileName, int timeoutMilliseconds)
        {
            if (!TryUploadBinaryFileFromInstrument(fileName, timeoutMilliseconds, out var exitCode, out var fileContent))
            {
                throw new InstrumentErrorException(exitCode);
            }
            return fileContent;
        }

        /// <summary>
        /// Cleans up managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            if (_link == null)
            {
                return;
            }
            // Set before the event so a thread still waiting sees AbortedError, although
            // WaitUntilReady reaches _link right after that and may throw.
            _exitCode = ExitCode.AbortedError;
            _readyEvent?.Set();
            _link?.Disconnect();
            _link?.Dispose();
            _link = null;
            _readyEvent?.Dispose();
            // Cleared after disposal, so a late HandleReady or a later call on this instance
            // throws NullReferenceException.
            _readyEvent = null;
            System.GC.SuppressFinalize(this);
        }

        #region Implementation of IPacketReceiver

        bool IPacketReceiver.IsDisposed => _link == null;

        void IPacketReceiver.HandleOutput(string line)
        {
            // Lines are joined with '\n' and no trailing newline, so "a" then "b" gives "a\nb".
            if (_output.Length > 0)
            {
                _output.Append('\n');
            }
            _output.Append(line);
        }

        void IPacketReceiver.HandleBinaryOutput(int id, byte[] data)
        { }

        void IPacketReceiver.HandleReady(bool directCall, ExitCode exitCode)
        {
            _exitCode = exitCode;
            _readyEvent.Set();
        }

        void IPacketReceiver.HandleConnectionStateChanged(bool directCall, ConnectionStateChangedEventArgs e)
        {
            // Takes a copy so later changes to the link's data do not show through this property.
            ConnectionData = e.ConnectionData.Clone();
        }

        string IPacketReceiver.DebugGetRelayInformation() => "NA-Received directly <InstrumentRun>";

        #endregion

        public string DebugLastCommandLine
        {
            get
            {
                LowLevelLink? link = _link;
                if (link == null)
                {
                    return $"{_debugLastCommandLine} (disposed)";
                }
                return _debugLastCommandLine = link.DebugLastCommandLine;
            }
        }

    }
}
