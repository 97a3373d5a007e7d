using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.SynchronizedReceiver;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Sends a command to the instrument. 
    /// </summary>
    public class InstrumentKeyValueMonitor : IInstrumentKeyValueMonitor, IDisposable, IPacketReceiver
    {
        /// <summary>
        /// Split separator for HandleOutput, used with a limit of 2 so only the first '=' separates
        /// key from value; "a=b=c" gives key "a" and value "b=c".
        /// </summary>
        private static readonly char[] EqualArray = "=".ToCharArray();

        #region Private Fields

        /// <summary>
        /// Gets the current connection.
        /// </summary>      
        private LowLevelLink? _link;

        /// <summary>
        /// Event triggered when the instrument responds.
        /// </summary>
        private readonly ManualResetEvent _onlineEvent = new ManualResetEvent(false);

        /// <summary>
        /// Event triggered when the instrument, well, is ready
        /// </summary>
        private readonly ManualResetEvent _readyEvent = new ManualResetEvent(false);

        /// <summary>
        /// Assigned only when synchronizedReplies is false; with synchronized replies it stays
        /// null, so DebugGetRelayInformation then throws a NullReferenceException.
        /// </summary>
        private readonly ISynchronizedPacketReceiverQueue _myPrivateQueue; // use this if we don't have a dispatching synchronization point. this is a state only used by the KeyValueMonitor
        /// <summary>
        /// Keys match case-insensitively, so "Temp" and "TEMP" are the same key; only one handler
        /// per key is allowed.
        /// </summary>
        private readonly Dictionary<string, Action<string>> _lookupTable = new Dictionary<string, Action<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Set from e.Ready on every connection state change; StartWhenOnline starts at once only
        /// when this is true and the link reports Online.
        /// </summary>
        private bool _gotOnline;
        /// <summary>
        /// Pending command line replayed each time the connection reports ready; Kill clears it, so
        /// only Kill stops the replay.
        /// </summary>
        private string? _startWhenOnline;
        private string _debugLastCommandLine = "";
        private ExitCode _lastExitCode;

        #endregion
#pragma warning disable 67

        /// <summary>
        /// Occurs when keyvalues are received from the SingleRunnerServer
        ///  The subscriber is _not_ called in the same thread as the event is fired in.
        /// </summary>
        public event EventHandler<KeyValueUpdateEventArgs>? KeyValueUpdate;

        /// <summary>
        /// Event triggered when the instrument is ready.
        /// </summary>
        public event EventHandler<System.EventArgs>? GoReceived;

        /// <summary>
        /// Occurs when the instrument becomes ready, that is ready to receive a new command.
        /// Registration for this method should be done when the monitor is not active.
        /// </summary>
        public event EventHandler<ReadyEventArgs>? Ready;
#pragma warning restore 67

#pragma warning disable CS8618
        /// <summary>
        /// Connection data about the instrument.
        /// </summary>      
        public ConnectionData ConnectionData { get; private set; }
#pragma warning restore CS8618

        /// <summary>
        /// Gets if the LowLevelLink is busy with any command (forwarded from the LowLevelLink.IsBusy)
        /// </summary>
        public bool IsBusy => _link?.IsBusy ?? false;

        // <summary>
        // Gets the invoker used to invoke events in a thread context.
        // </summary>
        protected Dispatcher? Dispatcher { get; }

        /// <summary>
        /// Gets whether Go has been received from the link after the last ready
        /// </summary>
        public bool IsGoReceived { get; private set; }

        /// <summary>
        /// Gets the debug origin, containing file and line number from when the instance was created.
        /// </summary>
        public DebugOrigin DebugOrigin { get; }

        /// <summary>
        /// Gets or sets the last started command line.
        /// </summary>
        protected string? CommandLine { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentKeyValueMonitor"/> class.
        /// </summary>
        /// <param name="address">The instrument address</param>
        /// <param name="synchronizedReplies">Use the same thread as the connection for call backs</param>
        /// <param name="useDispatcher">A dispatcher that should be used. But only if the synchronizedReplies is false.</param>
        public InstrumentKeyValueMonitor(InstrumentAddress address, bool synchronizedReplies, Dispatcher? useDispatcher, [System.Runtime.CompilerServices.CallerFilePath] string sourceFile = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLine = 0)
        {
            // Set before Connect because the link receives DebugOrigin; the chained constructors
            // assign it again with the same values.
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);
            ISynchronizedPacketReceiverQueue synchronizedPacketReceiverQueue;
            if (synchronizedReplies)
            {
                // Replies arrive on the connection's own thread, so _myPrivateQueue stays
                // unassigned on this path.
                synchronizedPacketReceiverQueue = ConnectionSpecificReceiverQueue.Default; // use dispatchers from our base class. (ConnectionSpecificReceiverQueue means the same thread as the connection)
            }
            else
            {
                synchronizedPacketReceiverQueue = _myPrivateQueue = new SynchronizedPacketReceiverQueue(); // use dispatchers from the KeyValueMonitor.
            }
            Dispatcher = useDispatcher;
            // The monitor registers itself as the receiver, so HandleConnectionStateChanged and
            // HandleOutput may run before the constructor returns and before ConnectionData is
            // set.
            _link = InstrumentCommunicationManager.Instance.Connect(address, this, synchronizedPacketReceiverQueue, DebugOrigin);
            this.ConnectionData = _link.ConnectionData.Clone();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentKeyValueMonitor"/> class.
        /// </summary>
        /// <param name="address">The instrument address</param>
        /// <param name="useDispatcher">A dispatcher that should be used.</param>
        public InstrumentKeyValueMonitor(InstrumentAddress address, Dispatcher? useDispatcher, [System.Runtime.CompilerServices.CallerFilePath] string sourceFile = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLine = 0)
            : this(address, true, useDispatcher, sourceFile, sourceLine)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstrumentKeyValueMonitor"/> class.
        /// </summary>
        /// <param name="address">The instrument address</param>
        public InstrumentKeyValueMonitor(InstrumentAddress address, [System.Runtime.CompilerServices.CallerFilePath] string sourceFile = "", [System.Runtime.CompilerServices.CallerLineNumber] int sourceLine = 0)
            : this(address, true, null, sourceFile, sourceLine)
        {
            DebugOrigin = new DebugOrigin(sourceFile, sourceLine);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="InstrumentKeyValueMonitor"/> class.
        /// </summary>
        ~InstrumentKeyValueMonitor()
        {
            // Finalizer path passes false, and Dispose(bool) releases nothing then, so an
            // undisposed monitor keeps its link until Dispose is called.
            Dispose(false);
        }

        /// <summary>
        ///    Checks if the instance is disposed and throws an ObjectDisposedException when so.
        /// </summary>
        private void CheckIfDisposed()
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("InstrumentKeyValueMonitor");
            }
        }

        /// <summary>
        /// Starts the monitor to run the specified command line.
        /// </summary>
        /// <param name="commandLine">The command line.</param>  
        public void Start(string commandLine) // InstrumentKeyValueMonitor
        {
            // All members lock on this, and callbacks from the link take the same lock, so a
            // handler called inline here must not wait on another thread that needs this monitor.
            lock (this)
            {
                CheckIfDisposed();
                _link!.QueueCommand(commandLine);
                // Reset after queueing, under the lock, so a ready event for an earlier command
                // that arrives before the lock is released is not taken as this command's result.
                _readyEvent.Reset(); // command queued. set link to not ready.
                CommandLine = commandLine;
            }
        }

        /// <summary>
        /// Starts the monitor to run the specified command line next time when instrument goes online.
        /// </summary>
        /// <param name="commandLine">The command line.</param>
        public void StartWhenOnline(string commandLine)
        {
            lock (this)
            {
                CommandLine = commandLine;
                _startWhenOnline = commandLine;
                // No disposed check here, so after Dispose _link is null and this line throws
                // NullReferenceException rather than ObjectDisposedException.
                if (_link!.ConnectionState == ConnectionState.Online && _gotOnline)
                {
                    // Start re-enters the lock this thread already holds, which Monitor allows.
                    Start(commandLine);
                }
            }
        }

        /// <summary>
        /// Kill link command and links only (keeps the connection alive)
        /// </summary>
        public void Kill()
        {
            lock (this)
            {
                CheckIfDisposed();
                _link!.KillRequest();
                // Cleared so the next ready connection state does not restart the killed command.
                _startWhenOnline = null; // cancel start when online request
            }
        }

        /// <summary>
        /// Adds a handler for a particular key received from the instrument.
        /// </summary>
        /// <param name="key">The keyword before the "="</param>
        /// <param name="valueChangedHandler">The callback invoked when receiving the key.</param>
        public void AddKeyHandler(string key, Action<string> valueChangedHandler)
        {
            lock (this)
            {
                CheckIfDisposed();
                // Dictionary.Add throws ArgumentException if the key, in any letter case, already
                // has a handler.
                _lookupTable.Add(key, valueChangedHandler);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:KeyValueUpdate"/> event.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected virtual void OnKeyValueReceived(string key, string value)
        {
            // Copied to a local so a subscriber that unsubscribes between the null test and the
            // call cannot cause a NullReferenceException.
            var th = KeyValueUpdate;
            if (th == null)
            {
                return;
            }
            // IsGoReceived is captured now, so a queued dispatcher call reports the state at
            // receipt, not at delivery.
            var args = new KeyValueUpdateEventArgs(key, value, this.IsGoReceived);
            if (Dispatcher == null)
            {
                th(this, args);
            }
            else
            {
                // BeginInvoke queues the call and returns at once, so the subscriber runs later on
                // the dispatcher thread, outside this lock.
                Dispatcher.BeginInvoke(th, this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:GoReceived"/> event.
        /// </summary>
        protected void OnGoReceived()
        {
            var th = GoReceived;
            if (th == null)
            {
                return;
            }

            if (Dispatcher == null)
            {
                // Raised inline on the receiving thread while HandleOutput holds the lock on this.
                th(this, new System.EventArgs());
            }
            else
            {
                Dispatcher.BeginInvoke(th, this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Raises the <see cref="E:Ready"/> event.
        /// </summary>
        protected virtual void OnReadyReceived(ExitCode exitCode)
        {
            var th = Ready;
            if (th == null)
            {
                return;
            }
            if (Dispatcher == null)
            {
                th(this, new ReadyEventArgs(exitCode));
            }
            else
            {
                Dispatcher.BeginInvoke(th, this, new ReadyEventArgs(exitCode));
            }
        }

        /// <summary>
        /// Wait until the link is online. Returns a timeout exit code when the link couldn't go online in the given time.
        /// </summary>
        /// <param name="timeoutMilliseconds">Milliseconds to wait at most.</param>
        /// <returns>The failure exit code of the connection when online, otherwise a timeout exit code.</returns>
        public ExitCode WaitUntilOnline(int timeoutMilliseconds)
        {
            lock (this)
            {
                CheckIfDisposed();
            }
            // Waiting happens outside the lock, so HandleOutput, HandleReady and state changes
            // for this monitor can run while it blocks.
            if (!_onlineEvent.WaitOne(timeoutMilliseconds))
            {
                // Returned on timeout; the same pair is returned by WaitUntilReady on timeout.
                return new ExitCode(65000, 202);
            }
            else
            {
                lock (this)
                {
                    // _onlineEvent is also set in Dispose, so disposal is reported here.
                    CheckIfDisposed();
                    return _link!.ConnectionData.FailureExitCode;
                }
            }
        }

        /// <summary>
        /// Wait until the instrument is ready.
        /// </summary>
        /// <param name="timeoutMilliseconds">Timeout in ms.</param>
        /// <returns></returns>
        public ExitCode WaitUntilReady(int timeoutMilliseconds)
        {
            lock (this)
            {
                CheckIfDisposed();
            }
            // Waits outside the lock, since HandleReady needs the same lock to set _readyEvent.
            if (!_readyEvent.WaitOne(timeoutMilliseconds))
            {
                return new ExitCode(65000, 202);
            }
            else
            {
                lock (this)
                {
                    CheckIfDisposed();
                    // Exit code stored by the last HandleReady before the event was set.
                    return _lastExitCode;
                }
            }
        }

        #region Implementation of IPacketReceiver

        /// <summary>
        ///     See <see cref="IPacketReceiver.IsDisposed" />
        /// </summary>
        bool IPacketReceiver.IsDisposed => IsDisposed;

        /// <summary>
        ///     See <see cref="IPacketReceiver.HandleOutput(string)" />
        /// </summary>
        void IPacketReceiver.HandleOutput(string line)
        {
            lock (this)
            {
                // Lines without '=' give one element and are checked only for "Go"; "key=" gives
                // an empty value, and "=v" gives an empty key.
                string[] keyValue = line.Split(EqualArray, 2);
                if (keyValue.Length != 2)
                {
                    // Case-insensitive, so "GO" and "go" also count; "Go=1" is treated as a
                    // key-value pair instead.
                    if (line.Equals("Go", StringComparison.OrdinalIgnoreCase))
                    {
                        IsGoReceived = true;
                        OnGoReceived();
                    }
                }
                else
                {
                    if (_lookupTable.TryGetValue(keyValue[0], out var handler))
                    {
                        if (Dispatcher == null)
                        {
                            // Runs the key handler inline, under the lock, before the general
                            // KeyValueUpdate event.
                            handler.Invoke(keyValue[1]);
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(handler, keyValue[1]);
                        }
                    }
                    // Raised for every key-value line, whether or not a key handler matched.
                    OnKeyValueReceived(keyValue[0], keyValue[1]);
                }
            }
        }

        /// <summary>
        ///     See <see cref="IPacketReceiver.HandleBinaryOutput(int,byte[])" />
        /// </summary>
        void IPacketReceiver.HandleBinaryOutput(int id, byte[] data)
        {
        }

        /// <summary>
        ///     See <see cref="IPacketReceiver.HandleReady(bool, ExitCode)" />
        /// </summary>
        void IPacketReceiver.HandleReady(bool directCall, ExitCode exitCode)
        {
            lock (this)
            {
                // Cleared at ready so a Go seen during the next command is reported fresh.
                IsGoReceived = false; // Processing Go can start at this point...
                _lastExitCode = exitCode;
                // Set before the Ready event so a waiter released here already sees _lastExitCode.
                _readyEvent.Set();
                OnReadyReceived(exitCode);
            }
        }

        /// <summary>
        ///     See <see cref="IPacketReceiver.HandleConnectionStateChanged(bool,Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventArgs)" />
        /// </summary>
        void IPacketReceiver.HandleConnectionStateChanged(bool directCall, ConnectionStateChangedEventArgs e)
        {
            lock (this)
            {
                // Late state changes after Dispose are ignored, since Start would throw on a
                // disposed instance.
                if (IsDisposed)
                {
                    return;
                }

                _gotOnline = e.Ready;
                if (e.Ready)
                {
                    _onlineEvent.Set();
                }
                else
                {
                    _onlineEvent.Reset();
                }
                // Whitespace-only pending commands are not replayed.
                if (e.Ready && !string.IsNullOrWhiteSpace(_startWhenOnline))
                {
                    Start(_startWhenOnline);
                }
            }
        }

        #endregion

        public string DebugGetRelayInformation() => _myPrivateQueue.RelayLogger.DebugGetRelayInformation();

        public string DebugLastCommandLine
        {
            get
            {
                var link = _link;
                if (link == null)
                {
                    return $"{_debugLastCommandLine} (disposed)";
                }
                // Caches the link's value so the text is still available, marked "(disposed)",
                // after _link is cleared.
                return _debugLastCommandLine = link.DebugLastCommandLine;
            }
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Gets whether the instance is disposed.
        /// </summary>
        protected bool IsDisposed => _link == null;

        /// <summary>
        /// Cleans up managed and maybe unmanaged resources.
        /// </summary>
        /// <param name="disposing">Clean up unmanaged resources?</param>
        protected virtual void Dispose(bool disposing)
        {
            lock (this)
            {
                if (IsDisposed)
                {
                    return;
                }
                // Only the explicit Dispose path releases anything; a finalizer call returns
                // without touching the link or events.
                if (disposing)
                {
                    _link?.Disconnect();
                    _link?.Dispose();
                    // Cleared right after disposing the link, which marks the monitor disposed for
                    // every later IsDisposed check.
                    _link = null;
                    _lookupTable.Clear();
                    // Both events are set before being disposed so threads blocked in WaitOne are
                    // released instead of waiting for their timeout.
                    _readyEvent.Set();
                    _onlineEvent.Set();
                    _readyEvent.Dispose();
                    _onlineEvent.Dispose();
                }
            }
        }

        /// <summary>
        /// Cleans up managed and non-managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
