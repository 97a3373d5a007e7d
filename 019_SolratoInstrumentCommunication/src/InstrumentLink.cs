namespace Solrato.InstrumentCommunication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Threading;
    using Requests;
    using Solrato.InstrumentCommunication.EventArgs;
    using Solrato.InstrumentCommunication.Internal;
    using Solrato.InstrumentCommunication.SynchronizedReceiver;
    using Solrato.InstrumentCommunication.Trace;

    public class InstrumentLink : IDisposable, IPacketReceiver
    {
        /* isDisposed stays false until Dispose(bool disposing) has been called; at that moment it is set to true.
         *
         * After connecting, an InstrumentLink holds a LowLevelLink, which carries the commands and replies
         * between the computer and the instrument controller. Disconnecting releases that LowLevelLink.
         */
        #region Data members
        protected bool isDisposed;                                      // initially false, set to true at destruction
        protected Dispatcher _dispatcher = null;                        // when set, events are raised through this dispatcher
        SynchronizedPacketReceiverQueue _myPrivateReceiverQueue = null; // If an instance must have a private single synchronization queue
        protected Connection _connection;                               // receives exceptions thrown by event handlers
        LowLevelLink _link = null;                                      // after connecting: the link that carries the sent and received packets
        /// <summary>
        /// When set to true, this InstrumentLink will wait until the previous command has finished, before sending a command to the instrument controller.
        /// </summary>
        protected bool _busy = false;                                   // busy When set to true, this InstrumentLink will wait until the previous command has finished, before sending a command to the instrument controller.
        ISynchronizedPacketReceiverQueue _packetReceiverQueue = ConnectionSpecificReceiverQueue.Default;
        protected ManualResetEvent _readyEvent = new ManualResetEvent(true);
        /// <summary>
        /// Signalled while the InstrumentLink is connected to a device that is online for communication.
        /// </summary>
        ManualResetEvent _onlineEvent = new ManualResetEvent(false);
        ManualResetEvent _onlineOrFailureEvent = new ManualResetEvent(false);
        StringBuilder _output = new StringBuilder();
        Queue<string> _commandQueue = new Queue<string>();
        object _tag;                                            // free to use by the client
        bool _captureOutput;                                    // when true, received output is collected in _output
        ExitCode _exitCode;                                     // exit code of the last finished request

        string _debugLastCommandLine = "";                      // when the link is connected: the command last started; when not connected: that command with a ' (not connected)'-suffix
        #endregion

        #region Properties
        /// <summary>
        /// Can be used to store a reference to some other object.
        /// </summary>
        public object Tag
        {
            [DebuggerStepThrough]
            get { return _tag; }
            [DebuggerStepThrough]
            set { _tag = value; }
        }

        /// <summary>
        /// when true, causes received output to be captured
        /// </summary>
        public bool EnableCaptureOutput
        {
            [DebuggerStepThrough]
            get { return _captureOutput; }
            [DebuggerStepThrough]
            set { _captureOutput = value; }
        }

        /// <summary>
        /// The output captured since the last call to Clear().
        /// It can also be set, to preset the captured output.
        /// </summary>
        public string CapturedOutput
        {
            [DebuggerStepThrough]
            get { return _output.ToString(); }
            [DebuggerStepThrough]
            set
            {
                if (value == null)
                {
                    _output = new StringBuilder();
                }
                else
                {
                    _output = new StringBuilder(value);
                }
            }
        }

        /// <summary>
        /// After each command is executed, this property contains the exit code of the last executed command.
        /// </summary>
        public ExitCode LastExitCode
        {
            [DebuggerStepThrough]
            get { return _exitCode; }
            [DebuggerStepThrough]
            set { _exitCode = value; }
        }

        LowLevelLink ConnectedLink
        {
            [DebuggerStepThrough]
            get
            {
                var connectedLink = _link;
                if (connectedLink == null)
                {
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NotConnected);
                }
                return connectedLink;
            }
        }

        /// <summary>
        /// The LinkId can be used to identify messages that were sent by the instrument.
        /// </summary>
        public string LinkId
        {
            [DebuggerStepThrough]
            get { return (_link == null) ? "0." : _link.LinkId; }
        }

        /// <summary>
        /// Numeric form of the LinkId, 0 when not connected.
        /// </summary>
        internal int LinkIdNumber
        {
            [DebuggerStepThrough]
            get { return (_link == null) ? 0 : _link.LinkIdNumber; }
        }

        public DebugOrigin DebugOrigin { get; }

        /// <summary>
        /// IsBusy is true when this InstrumentLink
        /// - awaits a response, OR
        /// - has queued commands to be sent out
        /// </summary>
        public bool IsBusy
        {
            [DebuggerStepThrough]
            get { return (_link != null) ? _link.IsBusy : false; }
        }

        public ConnectionData ConnectionData { get; private set; }

        [Obsolete("This method should no longer be used, use .ConnectionData.IsSimulator instead")]
        public bool IsSimulator
        {
            [DebuggerStepThrough]
            get { return ConnectionData.IsSimulator; }
        }

        /// <summary>
        /// True until this instance has been disposed.
        /// </summary>
        public bool IsValid
        {
            get { return !isDisposed; }
        }

        public bool IsConnected()
        {
            return _link != null;
        }
        #endregion

        #region Synchronization wait handles
        /// <summary>
        /// True when the link is online and not busy, so a command can be started.
        /// </summary>
        public bool IsReady
        {
            [DebuggerStepThrough]
            get { return (this.ConnectionState == ConnectionState.Online) && (!this.IsBusy); }
        }

        /// <summary>
        /// Signalled while the link is online.
        /// Better use ConnectAndWaitUntilOnline() to wait for the online state after connecting.
        /// </summary>
        public WaitHandle OnlineWaitHandle
        {
            [DebuggerStepThrough]
            get { return _onlineEvent; }
        }

        /// <summary>
        /// Signalled when the connection state becomes Online or Failure.
        /// </summary>
        public WaitHandle OnlineOrFailureWaitHandle
        {
            [DebuggerStepThrough]
            get { return _onlineOrFailureEvent; }
        }

        /// <summary>
        /// Signalled when the link completed activity and is ready: no request, no queued commands.
        /// </summary>
        public WaitHandle ReadyWaitHandle
        {
            [DebuggerStepThrough]
            get { return _readyEvent; }
        }

        /// <summary>
        /// The state of the connection, NotConnected when there is no link.
        /// </summary>
        public ConnectionState ConnectionState
        {
            [DebuggerStepThrough]
            get { return (_link == null) ? ConnectionState.NotConnected : _link.ConnectionState; }
        }

        public void Clear()
        {
            _output = new StringBuilder();
            _exitCode.Clear();
        }

        [Obsolete("Use the ConnectionState property instead")]
        public ConnectionState GetConnectionState() { return this.ConnectionState; }

        /// <summary>
        /// Raised for each line of output that is received.
        /// </summary>
        /// <remarks>
        /// The event is dispatched via a Dispatcher if a dispatcher is set.
        /// </remarks>
        public event OutputEventHandler Output;
        public event BinaryOutputEventHandler BinaryOutput;

        /// <summary>
        /// Is an event that is raised when a request has completed.
        /// </summary>
        /// <remarks>
        /// The event is dispatched via a Dispatcher if a dispatcher is set.
        /// </remarks>
        public event ReadyEventHandler Ready;
        /// <summary>
        /// Raised when the ConnectionState changes
        /// </summary>
        /// <remarks>
        /// The event is dispatched via a Dispatcher if a dispatcher is set.
        /// </remarks>
        public event ConnectionStateChangedEventHandler ConnectionStateChanged;
        /// <summary>
        /// Is an event that is raised when a status message is received.
        /// </summary>
        /// <remarks>
        /// The event is dispatched via a Dispatcher if a dispatcher is set.
        /// </remarks>
        public event StatusMessageEventHandler StatusMessage;

        public event ProgressReportEventHandler ProgressReport;

        internal delegate void OnConnectionStateChangedHandler(ConnectionStateChangedEventArgs e);
        internal delegate void OnOutputHandler(OutputEventArgs e);
        internal delegate void OnProgressReportHandler(ProgressReportEventArgs e);
        internal delegate void OnReadyHandler(ReadyEventArgs e);
        internal delegate void OnStatusMessageHandler(StatusMessageEventArgs e);
        #endregion

        /// <summary>
        /// Create an unconnected InstrumentLink that raises its events via the current dispatcher.
        /// </summary>
        public InstrumentLink([CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
            : this(true)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);
        }

        public InstrumentLink(bool useThreadSafeEvents, [CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);

            // With thread-safe events, the events run on the dispatcher of the thread that creates
            // the link, normally the UI thread.
            if (useThreadSafeEvents != false)
            {
                _dispatcher = Dispatcher.CurrentDispatcher;
                _dispatcher.ShutdownFinished += _dispatcher_ShutdownFinished;
                _dispatcher.ShutdownStarted += _dispatcher_ShutdownStarted;
            }
            else
            {
                _dispatcher = null;
            }
        }

        public InstrumentLink(Dispatcher dispatcherForEvents, [CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);

            _dispatcher = dispatcherForEvents;
            if (_dispatcher != null)
            {
                _dispatcher.ShutdownFinished += _dispatcher_ShutdownFinished;
                _dispatcher.ShutdownStarted += _dispatcher_ShutdownStarted;
            }
        }

        /// <summary>
        /// Creates an unconnected InstrumentLink.
        /// </summary>
        /// <param name="dispatcherForEvents">when not null, the events are raised via this dispatcher</param>
        /// <param name="synchronizeResponces">
        /// When false, this InstrumentLink receives its packets through a private receiver queue.
        /// </param>
        public InstrumentLink(Dispatcher dispatcherForEvents, bool synchronizeResponces, [CallerFilePath] string sourceFile = "", [CallerLineNumber] int sourceLine = 0)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);

            _dispatcher = dispatcherForEvents;
            if (_dispatcher != null)
            {
                _dispatcher.ShutdownFinished += _dispatcher_ShutdownFinished;
                _dispatcher.ShutdownStarted += _dispatcher_ShutdownStarted;
            }
            if (!synchronizeResponces)
            {
                // The private queue belongs to this instance and is disposed in Dispose; the
                // shared default queue is never disposed here.
                _packetReceiverQueue = _myPrivateReceiverQueue = new SynchronizedPacketReceiverQueue();
            }
        }

        /// <summary>
        /// Disconnecting at shutdown start stops incoming packets from being dispatched to a
        /// dispatcher that is going away.
        /// </summary>
        private void _dispatcher_ShutdownStarted(object sender, System.EventArgs e)
        {
            Disconnect();
        }

        private void _dispatcher_ShutdownFinished(object sender, System.EventArgs e)
        {
            Dispose();
        }

        /// <remarks>Always the last fallback in case of heap confusion</remarks>
        ~InstrumentLink()
        {
            Dispose(false);
        }

        /// <summary>
        /// Creates a connection with the instrument at address.
        /// </summary>
        /// <param name="address"></param>
        public void Connect(InstrumentAddress address)
        {
            // prevent a race condition between Connect and Disconnect
            lock (this)
            {
                if (_link != null)
                {
                    throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AlreadyConnected);
                }
                // The manager receives this instance as the receiver of the packets and uses the
                // chosen receiver queue, which is shared unless the constructor made a private
                // one.
                _link = InstrumentCommunicationManager.Instance.Connect(address, this, _packetReceiverQueue, DebugOrigin);
                this.ConnectionData = _link.ConnectionData.Clone();
            }
        }

        public void ConnectAndWaitUntilOnline(InstrumentAddress address, int timeoutInMilliseconds)
        {
            Connect(address);
            // A state reached before the wait, Online or Failure, leaves the handle set, so the
            // wait returns at once.
            if (!_onlineOrFailureEvent.WaitOne(timeoutInMilliseconds))
            {
                throw new TimeoutException();
            }
            if (ConnectedLink.ConnectionState == ConnectionState.Failure)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionStateFailure);
            }
        }
        /// <summary>
        /// Disconnects the instrument. This method throws no exceptions when not connected.
        /// </summary>
        public void Disconnect()
        {
            // prevent a race condition between Connect and Disconnect
            lock (this)
            {
                var m = _link;
                _link = null;
                if (m != null)
                {
                    m.Disconnect();
                }
            }
        }

        #region Send and receive commands to/from the instrument
        #region Base methods for sending commands to the instrument
        void CheckOnlineAndNotBusy(string methodName)
        {
            // Busy is tested first, so a busy link reports InstrumentLinkIsBusy even if it has
            // also gone offline.
            if (IsBusy)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InstrumentLinkIsBusy, methodName);
            }
            if (!IsConnected())
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NotConnected);
            }
            // States ordered at or below Offline, including NotConnected, count as not online;
            // this relies on the declaration order of ConnectionState.
            if (ConnectionState <= ConnectionState.Offline)
            {
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.Offline);
            }
        }

        /// <summary>
        /// Starts a command using the InstrumentLink; the link must be online and not busy.
        /// </summary>
        /// <param name="commandLine"></param>
        public void StartCommand(string commandLine)
        {
            CheckOnlineAndNotBusy("StartCommand");
            // Throws NullReferenceException for a null commandLine; QueueCommand passes the text
            // untrimmed.
            commandLine = commandLine.Trim();
            // Reset before queueing, so that a HandleReady raised by this command cannot be lost
            // between queueing and a later wait.
            _readyEvent.Reset();
            ConnectedLink.QueueCommand(commandLine);
        }

        /// <summary>
        /// Queues a command on the link; the link must be online.
        /// The command is sent after the commands queued before it have finished.
        /// </summary>
        /// <param name="commandLine"></param>
        public void QueueCommand(string commandLine)
        {
            if (! IsConnected())
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.NotConnected);
            if (ConnectionState <= ConnectionState.Offline)
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.Offline);

            // The event is reset only when the link is idle; while busy it is already reset and
            // will be set when the whole queue has finished.
            if (!IsBusy)
                _readyEvent.Reset();
            ConnectedLink.QueueCommand(commandLine);
        }

        /// <summary>
        /// Runs a command on the other side of the connection and returns the exit code in returnedExitCode
        /// and the output received meanwhile in returnedOutput.
        /// </summary>
        /// <param name="commandLine">sent to the instrument</param>
        /// <param name="millisecondsTimeout"></param>
        /// <param name="returnedExitCode"></param>
        /// <param name="returnedOutput"></param>
        /// <returns>
        /// true if no error has been returned.
        /// </returns>
        public bool TryRunCommand(string commandLine, int millisecondsTimeout, out ExitCode returnedExitCode, out string returnedOutput)
        {
            // Capture is forced on for the run and the previous setting is restored afterwards, in
            // the finally block so it happens on exceptions too.
            bool previousCaptureOutput = _captureOutput;
            try
            {
                _captureOutput = true;
                return TryRunCommand(commandLine, millisecondsTimeout, out returnedExitCode);
            }
            finally
            {
                // The returned output also holds anything captured before this call, because
                // _output is not cleared first.
                returnedOutput = _output.ToString();
                _captureOutput = previousCaptureOutput;
                // When the caller had capture switched off, the text collected only for this call
                // is discarded so it does not leak into CapturedOutput.
                if (! _captureOutput)
                {
                    _output.Clear();
                }
            }
        }

        /// <summary>
        /// Runs a command on the other side of the connection and waits until it has finished.
        /// </summary>
        /// <param name="commandLine">sent to the instrument</param>
        /// <param name="millisecondsTimeout"></param>
        /// <param name="returnedExitCode"></param>
        /// <returns>
        /// true when no error has been returned.
        /// </returns>
        public bool TryRunCommand(string commandLine, int millisecondsTimeout, out ExitCode returnedExitCode)
        {
            if (!IsConnected())
            {
                // Checked here instead of relying on exceptions from QueueCommand, so the
                // disconnected and offline cases return false without throwing.
                returnedExitCode = new ExitCode(Settings.CID_InstrumentCommunication, 127u);      // not connected
                return false;
            }

            if (ConnectionState <= ConnectionState.Offline)
            {
                returnedExitCode = new ExitCode(Settings.CID_InstrumentCommunication, 201u);      // offline
                return false;
            }

            try
            {
                QueueCommand(commandLine);

                // The wait covers both commands queued by this call and any queued before it,
                // because _readyEvent is only reset when the link was idle.
                if (!_readyEvent.WaitOne(millisecondsTimeout))       // wait no more than system timeout
                {
                    returnedExitCode = new ExitCode(Settings.CID_InstrumentCommunication, 202u);  // timeout
                    // On a timeout the request is killed and the timeout code is stored as the
                    // last exit code, so LastExitCode reports the timeout even if the killed
                    // request never reports back.
                    ConnectedLink.KillRequest();
                    _exitCode = returnedExitCode;
                    // The result of this second wait is ignored; it only gives the HandleReady
                    // from the kill time to arrive before the method returns, though that may
                    // overwrite _exitCode again.
                    _readyEvent.WaitOne(5000);              // wait five seconds to give the fired event a chance to arrive
                    return false;
                }
                returnedExitCode = _exitCode;
                return ! _exitCode.IsError;
            }
            catch (InstrumentCommunicationException ex)
            {
                returnedExitCode = ex.ToExitCode();
                return false;
            }
        }
        #endregion

        public bool KillCommand()
        {
            if (!IsBusy)
            {
                return false;
            }
            // The field is read once into a local because Disconnect on another thread can set
            // _link to null; ConnectedLink below rereads it and can still throw NotConnected.
            var link = _link;

            if (link == null)
            {
                return false;
            }
            ConnectedLink.KillRequest();
            return true;
        }

        #region File transfers (files are downloaded asynchronously)
        /// <summary>
        /// Starts sending a file to the instrument controller.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="downloadAsFileName"></param>
        /// <param name="isTextFile"></param>
        public void StartDownloadFileToInstrument(string fileName, string downloadAsFileName, bool isTextFile)
        {
            // Ownership of the stream passes to the overload below, which closes it if starting
            // the request fails.
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            StartDownloadFileToInstrument(fileStream, downloadAsFileName, isTextFile);
        }

        public void StartDownloadFileToInstrument(TextReader downloadStream, Encoding useEncoding, string downloadAsFileName)
        {
            // The whole reader is loaded into memory and encoded at once, so large texts are held
            // twice; a null useEncoding throws before any request starts.
            MemoryStream memoryStream = new MemoryStream(useEncoding.GetBytes(downloadStream.ReadToEnd()));
            StartDownloadFileToInstrument(memoryStream, downloadAsFileName, true);
        }

        public void StartDownloadFileToInstrument(Stream stream, string downloadAsFileName, bool isTextFile)
        {
            try
            {
                CheckOnlineAndNotBusy("StartDownloadFileToInstrument");
                _readyEvent.Reset();
                DownloadFileRequest downloadFileRequest = new DownloadFileRequest(stream, "<stream>", downloadAsFileName, isTextFile);
                ConnectedLink.StartRequest(downloadFileRequest);
            }
            catch (Exception)
            {
                // A stream given to a request that never started is closed here, so the caller
                // must not reuse it after an exception.
                if (stream != null)
                {
                    stream.Close();
                }
                throw;
            }
        }

        bool WaitForDownloadToFinish(int millisecondsTimeout, out ExitCode returnedExitCode)
        {
            if (!_readyEvent.WaitOne(millisecondsTimeout) )
            {
                returnedExitCode = new ExitCode(Settings.CID_InstrumentCommunication, 202u);      // timeout
                if (_link != null)
                {
                    _link.KillRequest();
                }
                _readyEvent.WaitOne(5000);
                return false;
            }

            returnedExitCode = _exitCode;
            return ! _exitCode.IsError;
        }

        /// <summary>
        /// Sends a file to the instrument controller and waits until the controller has replied with an exit code.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="saveWithFileNameInInstrument"></param>
        /// <param name="isTextFile"></param>
        /// <param name="millisecondsTimeout"></param>
        /// <param name="returnedExitCode"></param>
        /// <returns>false when an error or a timeout occurred.</returns>
        public bool TryDownloadFileToInstrument(string fileName, string saveWithFileNameInInstrument, bool isTextFile, int millisecondsTimeout, out ExitCode returnedExitCode)
        {
            // This check runs before the try, so its InstrumentCommunicationException reaches the
            // caller instead of being turned into a false result.
            CheckOnlineAndNotBusy("TryDownloadFileToInstrument");
            try
            {
                StartDownloadFileToInstrument(fileName, saveWithFileNameInInstrument, isTextFile);
                return WaitForDownloadToFinish(millisecondsTimeout, out returnedExitCode);
            }
            catch (InstrumentCommunicationException ex)
            {
                returnedExitCode = ex.ToExitCode();
                return false;
            }
        }

        /// <summary>
        /// Sends the contents of a stream to the instrument controller and waits until the controller has replied with an exit code.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="saveWithFileNameInInstrument"></param>
        /// <param name="isTextFile"></param>
        /// <param name="millisecondsTimeout"></param>
        /// <param name="returnedExitCode"></param>
        /// <returns>false when an error or a timeout occurred.</returns>
        public bool TryDownloadFileToInstrument(Stream stream, string saveWithFileNameInInstrument, bool isTextFile, int millisecondsTimeout, out ExitCode returnedExitCode)
        {
            CheckOnlineAndNotBusy("TryDownloadFileToInstrument");
            try
            {
                StartDownloadFileToInstrument(stream, saveWithFileNameInInstrument, isTextFile);
                return WaitForDownloadToFinish(millisecondsTimeout, out returnedExitCode);
            }
            catch (InstrumentCommunicationException ex)
            {
                returnedExitCode = ex.ToExitCode();
                return false;
            }
        }

        /// <remarks>
        /// Usage: TrySaveTextAsFileInInstrument("Test\nTextToBeSaved\n", "Temp.txt", timeout, out exitCode);
        /// </remarks>
        public bool TrySaveTextAsFileInInstrument(string textToBeSaved, string saveWithFileNameInInstrument, int millisecondsTimeout, out ExitCode returnedExitCode)
        {
            // Text is sent as UTF-16 (Encoding.Unicode); TryUploadTextFileFromInstrument decodes
            // with the same encoding.
            using (Stream writeStream = new MemoryStream(Encoding.Unicode.GetBytes(textToBeSaved)))
            {
                return TryDownloadFileToInstrument(writeStream, saveWithFileNameInInstrument, true, millisecondsTimeout, out returnedExitCode);
            }
        }

        /// <summary>
        /// Starts receiving a file from the instrument controller, which is written to uploadAsFileName.
        /// </summary>
        public void StartUploadFileFromInstrument(string instrumentFileName, string uploadAsFileName, bool isTextFile)
        {
            CheckOnlineAndNotBusy("StartUploadFileFromInstrument");
            _readyEvent.Reset();
            // The local file is created or truncated before the request starts, so a failed start
            // can still leave an empty file behind.
            BinaryWriter binaryWriter = new BinaryWriter(new FileStream(uploadAsFileName, FileMode.Create, FileAccess.Write) );
            UploadFileRequest uploadFileRequest = new UploadFileRequest(instrumentFileName, uploadAsFileName, isTextFile, binaryWriter, true);
            ConnectedLink.StartRequest(uploadFileRequest);
        }

        /// <summary>
        /// Receives a file from the instrument controller and waits until the transfer has finished.
        /// </summary>
        public bool TryUploadFileFromInstrument(string instrumentFileName, string saveWithFileNameInPc, bool isTextFile, int millisecondsTimeout, out ExitCode returnedExitCode)
        {
            CheckOnlineAndNotBusy("TryUploadFileFromInstrument");
            try
            {
                StartUploadFileFromInstrument(instrumentFileName, saveWithFileNameInPc, isTextFile);
                if ( ! _readyEvent.WaitOne(millisecondsTimeout) )       // wait no more than system timeout
                {
                    returnedExitCode = ExitCode.TimeoutError;
                    if (_link != null)
                    {
                        _link.KillRequest();
                    }
                    _readyEvent.WaitOne(5000);              // wait five seconds to give the fired event a chance to arrive
                    return false;
                }
                returnedExitCode = _exitCode;
                return ! _exitCode.IsError;
            }
            catch (InstrumentCommunicationException ex)
            {
                returnedExitCode = ex.ToExitCode();
                return false;
            }
        }

        /// <summary>
        /// TryUploadTextFileFromInstrument receives a text file from the instrument controller, and returns the text.
        /// </summary>
        /// <param name="instrumentFileName"></param>
        /// <param name="millisecondsTimeout"></param>
        /// <param name="uploadedText"></param>
        /// <param name="returnedExitCode"></param>
        public bool TryUploadTextFileFromInstrument(string instrumentFileName, int millisecondsTimeout, out string uploadedText, out ExitCode returnedExitCode)
        {
            CheckOnlineAndNotBusy("TryUploadTextFileFromInstrument");
            try
            {
                using (var stream = new MemoryStream())
                {
                    using (BinaryWriter binaryWriter = new BinaryWriter(stream))
                    {
                        // The final false argument differs from StartUploadFileFromInstrument and
                        // appears to keep the writer open, so the MemoryStream can still be read
                        // after the transfer.
                        UploadFileRequest uploadFileRequest = new UploadFileRequest(instrumentFileName, "<string>", true, binaryWriter, false);
                        _readyEvent.Reset();
                        ConnectedLink.StartRequest(uploadFileRequest);
                        if ( ! _readyEvent.WaitOne(millisecondsTimeout) )       // wait no more than system timeout
                        {
                            uploadedText = "";
                            returnedExitCode = ExitCode.TimeoutError;
                            if (_link != null)
                            {
                                _link.KillRequest();
                            }
                            _readyEvent.WaitOne(5000);              // wait five seconds to give the fired event a chance to arrive
                            return false;
                        }
                        // Rewinds the buffer so the reader starts at the first uploaded byte; the
                        // text is decoded as UTF-16.
                        stream.Flush();
                        stream.Position = 0;
                        using (StreamReader streamReader = new StreamReader(stream, Encoding.Unicode))
                        {
                            uploadedText = streamReader.ReadToEnd();
                        }
                    }
                    returnedExitCode = _exitCode;
                    return ! _exitCode.IsError;
                }
            }
            catch (InstrumentCommunicationException ex)
            {
                returnedExitCode = ex.ToExitCode();
                uploadedText = "";
                return false;
            }
        }
        #endregion
        #endregion

        #region Implement IPacketReceiver

        bool IPacketReceiver.IsDisposed { get { return isDisposed; } }

        void IPacketReceiver.HandleBinaryOutput(int id, byte[] data)
        {
            try { OnBinaryOutput(new BinaryOutputEventArgs(id, data)); }
            catch (Exception ex) { _connection?.FireUnhandledException(ex); }
        }

        /// <summary>
        /// Stores the exit code of the finished request, signals the ReadyWaitHandle and raises the Ready event.
        /// </summary>
        void IPacketReceiver.HandleReady(bool directCall, ExitCode exitCode)
        {
            try
            {
                _exitCode = exitCode;
                // After a connection loss the online-or-failure handle is reset, so
                // ConnectAndWaitUntilOnline waits for a fresh Online or Failure state.
                if (exitCode.IsConnectionLost)
                {
                    _onlineOrFailureEvent.Reset();
                }
                // The handle is set before the Ready event is raised, so synchronous waiters are
                // released even if an event handler throws.
                _readyEvent.Set();
                OnReady(new ReadyEventArgs(exitCode));
            }
            catch (Exception ex) { _connection?.FireUnhandledException(ex); }
        }

        /// <summary>
        /// Updates the online wait handles and raises the ConnectionStateChanged event.
        /// </summary>
        /// <param name="e"></param>
        void IPacketReceiver.HandleConnectionStateChanged(bool directCall, ConnectionStateChangedEventArgs e)
        {
            // The handles may already be closed during teardown; setting a closed handle would
            // throw.
            if (! _onlineEvent.SafeWaitHandle.IsClosed)
            {
                if (e.State == ConnectionState.Online)
                {
                    _onlineEvent.Set();
                }
                else
                {
                    _onlineEvent.Reset();
                }
            }
            if (! _onlineOrFailureEvent.SafeWaitHandle.IsClosed)
            {
                if (e.State == ConnectionState.Online || e.State == ConnectionState.Failure)
                {
                    _onlineOrFailureEvent.Set();
                }
                else
                {
                    _onlineOrFailureEvent.Reset();
                }
            }
            try { OnConnectionStateChanged(e); }
            catch (Exception ex) { _connection?.FireUnhandledException(ex); }
        }

        string IPacketReceiver.DebugGetRelayInformation()
        {
            return "NA-Received directly";
        }

        internal string DebugLastCommandLine
        {
            get
            {
                var link = _link;
                if (link == null)
                    return _debugLastCommandLine + " (not connected)";
                // Caches the current command so it can still be reported, with a suffix, after
                // disconnecting.
                return _debugLastCommandLine = link.DebugLastCommandLine;
            }
        }

        string IPacketReceiver.DebugLastCommandLine { get { return this.DebugLastCommandLine; } }

        void IPacketReceiver.HandleOutput(string line)
        {
            try { OnOutput(new OutputEventArgs(line)); }
            catch (Exception ex) { _connection?.FireUnhandledException(ex); }
        }

        #endregion

        internal void HandleStatusMessage(StatusMessageEventArgs e)
        {
            try { OnStatusMessage(e); }
            catch (Exception ex) { _connection?.FireUnhandledException(ex); }
        }

        internal void HandleProgressReport(ProgressReportEventArgs e)
        {
            try { OnProgressReport(e); }
            catch (Exception ex) { _connection?.FireUnhandledException(ex); }
        }

        private void HandleMultilineOutput(OutputEventArgs multiLineArgs)
        {
            // A "\r\n" ending leaves the '\r' on each line, and a trailing '\n' produces an empty
            // last line.
            string[] lines = multiLineArgs.Text.Split('\n');
            foreach (string line in lines)
            {
                OutputEventArgs args = new OutputEventArgs(line);
                OutputEventHandler handler = this.Output;
                if (handler != null)
                {
                    handler(this, args);
                }
            }
        }

        protected void OnOutput(OutputEventArgs e)
        {
            if (_captureOutput)
            {
                // Captured lines are joined with "\n"; the first line gets no leading separator.
                if (_output.Length > 0)
                {
                    _output.Append("\n");
                }
                _output.Append(e.Text);
            }
            OutputEventHandler handler = this.Output;
            if (handler != null)
            {
                // Multiline results are handled via HandleMultilineOutput.
                if (e.Text.IndexOf('\n') == -1)
                {
                    if (_dispatcher != null)
                    {
                        // BeginInvoke makes the call asynchronous, so handlers may still run after
                        // the state that raised them has changed.
                        _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, this, e);
                    }
                    else
                    {
                        handler(this, e);
                    }
                }
                else
                {
                    if (_dispatcher != null)
                    {
                        _dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<OutputEventArgs>((OutputEventArgs args) => { HandleMultilineOutput(args); }), e);
                    }
                    else
                    {
                        HandleMultilineOutput(e);
                    }
                }
            }
        }
        protected void OnBinaryOutput(BinaryOutputEventArgs e)
        {
            var handler = this.BinaryOutput;
            if (handler != null)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, this, e);
                }
                else
                {
                    handler(this, e);
                }
            }
        }

        protected virtual void OnReady(ReadyEventArgs e)
        {
            var handler = this.Ready;
            if (handler != null)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, this, e);
                }
                else
                {
                    handler(this, e);
                }
            }
        }

        protected void OnConnectionStateChanged(ConnectionStateChangedEventArgs e)
        {
            var handler = this.ConnectionStateChanged;
            // ConnectionData is updated on the calling thread before the event is queued, so
            // handlers read a value that is at least as new as the event.
            this.ConnectionData = e.ConnectionData.Clone();
            if (handler != null)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, this, e);
                }
                else
                {
                    handler(this, e);
                }
            }
        }

        protected void OnStatusMessage(StatusMessageEventArgs e)
        {
            var handler = this.StatusMessage;
            if (handler != null)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, this, e);
                }
                else
                {
                    handler(this, e);
                }
            }
        }

        protected void OnProgressReport(ProgressReportEventArgs e)
        {
            var handler = this.ProgressReport;
            if (handler != null)
            {
                if (_dispatcher != null)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, handler, this, e);
                }
                else
                {
                    handler(this, e);
                }
            }
        }

        /// <summary>
        /// Make sure the instrument is disconnected on destruction, and release all resources.
        /// </summary>
        /// <param name="disposing">
        /// a value of 
        /// true indicates that Dispose is called from OUR code;
        /// false indicates that Dispose is called from the finalizer.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                // Repeated Dispose calls, including ones from the finalizer or from dispatcher
                // shutdown, return here without effect.
                if (isDisposed) { return; }
                if (IsConnected())
                {
                    Disconnect();
                }
                // Unsubscribing removes the dispatcher's reference to this instance, so the
                // dispatcher no longer keeps it alive.
                if (_dispatcher != null)
                {
                    _dispatcher.ShutdownStarted -= _dispatcher_ShutdownStarted;
                    _dispatcher.ShutdownFinished -= _dispatcher_ShutdownFinished;
                    _dispatcher = null;
                }
                if (_myPrivateReceiverQueue != null)
                {
                    _myPrivateReceiverQueue.Dispose();
                    _myPrivateReceiverQueue = null;
                }
                isDisposed = true;
            }
        }

        /// <summary>
        /// Release all resources used by this instance.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
