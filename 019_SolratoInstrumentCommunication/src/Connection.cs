using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication.Communication;
using Solrato.InstrumentCommunication.Deployment;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Requests;
using Solrato.InstrumentCommunication.SynchronizedReceiver;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication
{
    /// <summary>
    /// Manages the connection with an Instrument.
    /// The parameter used depend on the communication medium used, be it serial or USB.
    /// If a connection is successfully established, it will exchange commands and responses with the Instrument.
    /// </summary>
    public class Connection : IConnection, IDisposable
    {
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public static ushort DefaultPacketVersion { get; set; } = 2; // to get compatible with other end

        private readonly ConnectionData _connectionData = new ConnectionData();
        private object _stateLock = new object();

        /// <summary>
        /// Event raised when an unhandled output is received.
        /// Per connection.
        /// </summary>
        public event OutputEventHandler UnhandledOutput;

        /// <summary>
        /// Event that occurs when a communication error happens during connection,
        /// or an existing connection is lost. 
        /// </summary>
        /// <remarks>
        /// The event handler can not call back to the Connection object
        /// and try to any operation.
        /// </remarks>
        public event EventHandler<CommunicationErrorEventArgs> CommunicationError;

        /// <summary>
        /// Event that occurs when the device state is changed. Per Connection.
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;


        /// <summary>
        /// Displays output.
        /// Use for test and debug purpose.
        /// </summary>
        /// <param name="log">if true sends the trace to the log file.</param>
        /// <param name="output">String to display.</param>
        /// <remarks>
        /// This method will triggger the event UnhandledOutput.
        /// </remarks>
        public void DisplayOutput(bool log, string output)
        {
            if (log && MyTrace.Status.IsEnabled)
                MyTrace.Status.WriteLine(output);

            var unhandledOutput = UnhandledOutput;
            unhandledOutput?.Invoke(this, new OutputEventArgs(output));
        }


        /// <param name="log"></param>
        /// <param name="output"></param>
        /// <returns><c>true</c> if trace was output</returns>
        public bool DisplayConnectionErrorOutput(bool log, string output, ExitCode exitCode)
        {
            if (log && MyTrace.Error.IsEnabled)
                MyTrace.Error.WriteLine(TraceId.ConnectionErrorOutput, output);

            var communicationError = CommunicationError;

            // While Offline, the exit code is recorded and the event may still be raised.
            if (State == ConnectionState.Offline)
            {
                LastConnectionFailureExitCode = exitCode;
            }
            else if ((State != ConnectionState.Failure) ||
                     (State != ConnectionState.CommunicationFailure) ||
                     (exitCode != LastConnectionFailureExitCode))
            {
                LastConnectionFailureExitCode = exitCode;

                if (exitCode.Equals(65000, 300, 10054))
                {
                    // Connection reset, suppress error as it is only a side effect
                    return false;
                }

                if (exitCode.IsConnectionLost)
                {
                    // Detected when an instrument upgrade reboots the software
                    // No need to report, it is expected.
                    return false;
                }
            }


            // Lost-connection codes are never raised as events, though they are still recorded.
            if (communicationError != null && !exitCode.IsConnectionLost)
            {
                communicationError(this, new CommunicationErrorEventArgs(output, exitCode));
                return true;
            }

            return false;
        }

        private bool _isDeviceOnline;
        /// <summary>
        /// Checks if the instrument device is online. Per Connection
        /// </summary>
        /// <returns>True if instrument device is online.</returns>
        public bool IsDeviceOnline
        {
            get { return _isDeviceOnline; }
            private set
            {
                if (value == _isDeviceOnline)
                    return;
                _isDeviceOnline = value;

                // Notify state changed
                var deviceStateChanged = DeviceStateChanged;
                deviceStateChanged?.Invoke(this, new DeviceStateChangedEventArgs(value, _isDeviceBlocked, Enabled));
            }
        }


        private bool _isDeviceBlocked;
        public bool IsDeviceBlocked
        {
            get { return _isDeviceBlocked; }
            private set
            {
                if (value == _isDeviceBlocked)
                    return;
                _isDeviceBlocked = value;

                // Notify state changed
                var deviceStateChanged = DeviceStateChanged;
                // When the device becomes blocked, online is cleared directly, without raising a
                // separate event. The single event that follows carries both values.
                if (value)
                {
                    // IsDeviceOnline causes Instrument Control to think the instrument is active and disconnect
                    _isDeviceOnline = false;
                }

                if (deviceStateChanged == null)
                    return;

                deviceStateChanged(this, new DeviceStateChangedEventArgs(_isDeviceOnline, value, Enabled));
            }
        }


        /// <summary>
        /// Special behavior to use with this connection.
        /// </summary>
        /// <remarks>
        /// Only possible to set before calling Connect.
        /// </remarks>
        public SpecialConnectionBehavior SpecialConnectionBehavior { get; set; }

        private Deployer _deployer;
        protected bool isConnected;
        private bool _isConnecting;
        private bool _disposed;
        private ConnectionState _state;
        private Thread _connectionThread;
        private Thread _readerThread;
        private Thread _writerThread;
        private DownloadManager _downloadManager;
        private readonly MyManualResetEvent _abortConnection = new MyManualResetEvent(false);
        private readonly MyManualResetEvent _disconnect = new MyManualResetEvent(false);
        private readonly ManualResetEventSlim _enableConnectionEvent = new ManualResetEventSlim(true);

        /// <summary>
        /// To be used for debugging hangs
        /// </summary>
        public string DebugGetRemainingLinks()
        {
            var info = new StringBuilder();
            foreach (var lnk in _links.GetConnectedLinks())
            {
                var busy = lnk.IsBusy ? " - Currently running" : "";
                var orgin = FormattableString.Invariant($"[File: {lnk.DebugOrigin.SourceFile}, line: {lnk.DebugOrigin.SourceLine}], ");
                info.AppendLine(FormattableString.Invariant($"{orgin}LinkId={lnk.LinkId}, Response: {lnk.DebugRelayInformation}, Last command: \"{lnk.DebugLastCommandLine}\"{busy}"));
            }

            lock (_outQueue)
            {
                if (_outQueue.Count > 0)
                {
                    info.AppendLine("Pending out commands/packets:");
                    foreach (var packet in _outQueue.ToList())
                    {
                        info.AppendLine((packet.GetDebugInfo()));
                    }
                }
            }

            if (DebugRelayLogger.BlockingOffender != null)
            {
                info.AppendLine("Blocking/Very slow responder:");
                info.AppendLine(DebugRelayLogger.BlockingOffender.ToString());
            }
            return info.ToString();
        }

        public ConnectionData ConnectionData => _connectionData;

        public uint InstrumentId => _connectionData.InstrumentId;

        public string InstrumentType => _connectionData.InstrumentType;

        /// <summary>
        /// Enables or disables connection with instrument
        /// </summary>
        public bool Enabled
        {
            get { return _enableConnectionEvent.IsSet; }
            set
            {
                if (value == _enableConnectionEvent.IsSet)
                    return;

                // Disabling resets the enable event before signalling disconnect and aborting, so
                // the connection loop sees the disabled state when it wakes.
                if (value)
                {
                    _enableConnectionEvent.Set();
                }
                else
                {
                    _enableConnectionEvent.Reset();
                    _disconnect.Set();
                    AbortConnection();
                }

                // Notify state changed
                var deviceStateChanged = DeviceStateChanged;
                // When we disable the device we get no more updates.
                if (!value)
                {
                    // Both flags are cleared without their setters, so only one state event is
                    // raised.
                    _isDeviceBlocked = false;
                    _isDeviceOnline = false;
                }

                if (deviceStateChanged != null)
                    deviceStateChanged(this, new DeviceStateChangedEventArgs(_isDeviceOnline, _isDeviceBlocked, value));

                DisplayOutput(true, value ? "**Enable connection" : "**Disable connection");
            }
        }

        private int PadPacketSizeToMultipleOf { get; set; }
        public ExitCode LastConnectionFailureExitCode
        {
            get { return _connectionData.FailureExitCode; }
            internal set
            {
                _connectionData.FailureExitCode = value;
                // Each distinct exit code is added once to the startup list; the array is replaced
                // rather than changed in place.
                if (!_connectionData.StartupExitCodes.Contains(value))
                {
                    var newStartupExitCodes = new List<ExitCode>(_connectionData.StartupExitCodes) { value };
                    _connectionData.StartupExitCodes = newStartupExitCodes.ToArray();
                }
            }
        }

        public RelayLogger DebugRelayLogger => _synchronizedPacketReceiverQueue.RelayLogger;

        /// <summary>
        /// Called by other threads. Disconnect all links that are old i.e. originated before session went offline.
        /// Needed because race conditions during disconnect.
        /// </summary>
        internal int OutdatedDisconnectAllLinks()
        {
            return _links.DisconnectAllLinks();
        }

        ISynchronizedPacketReceiverQueue IConnection.SynchronizedPacketReceiverQueue => _synchronizedPacketReceiverQueue;


        /// <summary>
        /// If it's the last link that was disconnected. Will also disconnect the connection
        /// </summary>
        internal void DisconnectAndDisposeLink(LowLevelLink link)
        {
            _links.FreeLink(link);

            // When the last link goes, the connection is removed, disconnected and disposed. The
            // manager call runs without holding a lock, as the comment below explains.
            if (_links.GetNumberOfConnectedLinks() == 0)
            {
                // Can not keep lock while doing this, otherwise problem with ConnectCompletedEventHandler lock thread
                // If has already been removed this will have no effect.
                InstrumentCommunicationManager.Instance.RemoveConnection(this);
                Disconnect();
                Dispose();
            }
        }

        private readonly Queue<PacketBuffer> _outQueue = new Queue<PacketBuffer>();
        private readonly ManualResetEvent _outPacketAvailable = new ManualResetEvent(false);


        /// <remarks>similar to TCP sliding window, all unack packets that are "sent" will be saved here</remarks>
        private readonly PendingAckPackets _pendingAckPackets = new PendingAckPackets();
        private ReceivePacketBuffer _receiveBuffer = new ReceivePacketBuffer();

        private readonly ManualResetEvent _newPacketReceivedEvent = new ManualResetEvent(false);

        private SynchronizedPacketReceiverQueue _synchronizedPacketReceiverQueue = new SynchronizedPacketReceiverQueue();
        private readonly LinkManager _links = new LinkManager();

        public Connection()
        {
            _downloadManager = new DownloadManager(_links);
            _deployer = new Deployer(this);
        }

        public InstrumentAddress Address => _instrumentAddress;

        internal Deployer Deployer => _deployer;

        public ConnectionState State
        {
            get
            {
                lock (_stateLock)
                {
                    return _state;
                }
            }
            internal set
            {
                lock (this)
                {
                    lock (_stateLock)
                    {
                        // Failure states always pass through, even when the state is unchanged, so
                        // that links receive each repeated failure.
                        if (_state == value && value != ConnectionState.Failure && value != ConnectionState.CommunicationFailure)
                            return; // Not an update.
                    }

                    // Every state at or below CommunicationFailure is treated as offline.
                    // Instrument data is cleared, busy links are released and downloads are closed
                    // before the new state is stored.
                    if (value <= ConnectionState.CommunicationFailure)
                    {
                        // Go offline, clear instrument data
                        _connectionData.Clear();
                        _connectionData.State = ConnectionState.Offline;

                        // This makes sure that ReadyEvent is not left in a shared links state
                        // if the connection has been closed but the instrument was not 
                        // shutdown etc. So the links are in the lets say wrong state.
                        _links.SendConnectionLostReadyEventToAllBusyLinks();

                        _downloadManager?.Close();
                    }

                    // Reaching Online, Initiating or Loading means contact was made, so the last
                    // failure exit code is cleared.
                    if (value == ConnectionState.Online ||
                        value == ConnectionState.Initiating ||
                        value == ConnectionState.Loading)
                    {
                        // When we successfully make contact state InstrumentCommunication state is Failure
                        _connectionData.FailureExitCode.Clear();
                    }

                    lock (_stateLock)
                    {
                        _state = value;
                        _connectionData.State = value;
                    }

                    // Links are notified outside _stateLock but inside the lock on this instance,
                    // so updates arrive in the order they were set.
                    _links.SendConnectionStateUpdate(value, _connectionData);
                }
            }
        }

        /// <summary>
        /// Will send CPT_INITPHASEDONE to clear deployment startup error.
        /// On what lower state should we work? Reconnect does not help init done will still fail.
        /// Different ways to handle it, one is to send an init done and lower a failed state to online, dont
        /// know what it takes to become offline, but if it does it should be ok. Another way could to be send a Reinit
        /// packet or something but it is not implemented. What if we are in a boot failure state then we should
        /// call reinit.
        /// </summary>
        internal void ClearStartupErrors()
        {
            lock (this)
            {
                lock (_stateLock)
                {
                    // Only Failure and Online can be cleared. Safe boot startup errors cannot be
                    // cleared and throw instead.
                    if (_state != ConnectionState.Failure && _state != ConnectionState.Online)
                        return;
                    if (this.ConnectionData.Flags.HasFlag(StateFlags.SF_SAFEBOOT))
                        throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.CannotClearSafeBootStartupError);
                    _connectionData.ClearStartupErrors();
                    State = ConnectionState.Online;
                }
            }
        }

        /// <summary>
        /// Send data packet to Instrument
        /// </summary>
        private void QueuePacket(PacketBuffer packet)
        {
            lock (_outQueue)
            {
                _outQueue.Enqueue(packet);
                _outPacketAvailable.Set(); // Signal that outgoing packet is available
            }
        }

        void IConnection.StartCommand(string commandLine, int linkId)
        {
            var packet = new PacketBuffer(PacketType.CPT_STARTCOMMAND, (ushort)linkId);
            packet.AddText(commandLine);
            packet.DebugAddInfo(linkId, commandLine);
            QueuePacket(packet);
        }

        void IConnection.NullRequest(int linkId)
        {
            _links.GetLinkOrNull(linkId)?.HandleExitCodeFromInstrument("0"); // server will respond with ExitCodePacket with 0 exit code.
        }

        void IConnection.Kill(int linkId)
        {
            Kill((ushort)linkId);
        }

        LowLevelLink IConnection.AllocateNewLink(IPacketReceiver client, DebugOrigin origin)
        {
            var link = _links.AllocateNewLink(this, client, origin);

            // Sync in case of running already.
            client.HandleConnectionStateChanged(/*sync*/true,
                new ConnectionStateChangedEventArgs(link.LinkIdNumber, State, ConnectionData));

            return link;
        }

        void IConnection.FreeLink(LowLevelLink link)
        {
            _links.FreeLink(link);

            // Unlike DisconnectAndDisposeLink, this only removes the connection from the manager.
            // It neither disconnects nor disposes it.
            if (_links.GetNumberOfConnectedLinks() <= 0)
            {
                InstrumentCommunicationManager.Instance.RemoveConnection(this);
            }
        }

        internal void Kill(ushort linkId)
        {
            var packet = new PacketBuffer(PacketType.CPT_KILL, linkId);
            QueuePacket(packet);
        }

        public void SendAck()
        {
            lock (_outQueue)
            {
                // A standalone ACK is not needed when anything is queued or a download packet is
                // waiting, because PrepareToSend adds the server counter to every outgoing packet.
                if (_outQueue.Count > 0) // We will piggyback anyhow Or q is not empty
                    return;

                if (_downloadManager?.IsOutPacketAvailable() ?? false) // Always send queue when we have one
                {
                    return;
                }

                var packet = new PacketBuffer(PacketType.CPT_ACK, 0);
                QueuePacket(packet);
            }
        }




        /// <summary>
        /// Start a file download from instrument.
        /// </summary>
        internal void StartFileDownload(DownloadFileRequest download)
        {
            _downloadManager.AddRequest(download);
            _outPacketAvailable.Set(); // Signal that outgoing packet(s) are available
        }

        void IConnection.StartFileDownload(DownloadFileRequest download)
        {
            StartFileDownload(download);
        }

        internal void StartFileUpload(string fileName, bool isTextFile, ushort linkId)
        {
            var packetType = PacketType.CPT_UPLOADOPENBINARY;
            if (isTextFile)
                packetType = PacketType.CPT_UPLOADOPENTEXT;
            var packet = new PacketBuffer(packetType, linkId);
            packet.AddText(fileName);
            packet.DebugAddInfo(linkId, FormattableString.Invariant($"<UploadFile> \"{fileName}\""));
            QueuePacket(packet);
        }

        void IConnection.StartFileUpload(string fileName, bool isTextFile, int linkId)
        {
            StartFileUpload(fileName, isTextFile, (ushort)linkId);
        }

        internal void SendCloseFileUpload(ushort linkId)
        {
            var packet = new PacketBuffer(PacketType.CPT_UPLOADCLOSE, linkId);
            QueuePacket(packet);
        }

        void IConnection.SendCloseFileUpload(int linkId)
        {
            SendCloseFileUpload((ushort)linkId);
        }

        private void HandleStdoutPacket()
        {
            var output = "";
            if (!_receiveBuffer.TryGetPacketText(out output))
            {
                DisplayOutput(true, "Stdout text is not available");
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.StdoutPacketTextNotAvailable);
            }

            SendAck();
            var link = _links.GetLinkOrNull(_receiveBuffer.LinkId);
            if (link != null)
                link.HandleOutput(output);
            else
                DisplayOutput(/*log*/true, "Unhandled Output>" + output);
        }

        private void HandleExitCodePacket()
        {
            var output = "";
            // ReSharper disable once UnusedVariable
            if (!_receiveBuffer.TryGetPacketText(out output))
            {
                DisplayOutput(true, "Exitcode is not available");
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ExitCodePacketDataNotAvailable);
            }

            SendAck();
            var link = _links.GetLinkOrNull(_receiveBuffer.LinkId);
            if (link != null)
                link.HandleExitCodeFromInstrument(output);
            else
                DisplayOutput(/*log*/true, "Unhandled Exit: " + output);
        }


        private void HandleBinaryOutputPacket(int id)
        {
            ArraySegment<byte> data;
            if (!_receiveBuffer.TryGetPacketData(out data))
            {
                DisplayOutput(true, "Binary out data is not available");
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.BinaryOutPacketDataNotAvailable);
            }
            SendAck();
            var link = _links.GetLinkOrNull(_receiveBuffer.LinkId);
            if (link != null)
            {
                // allocate new buffer as ArraySegment<byte> data object is volatile.
                var output = new byte[data.Count];
                Array.Copy(data.Array, data.Offset, output, 0, data.Count);
                link.HandleBinaryOutput(id, output);
            }
            else
            {
                DisplayOutput(true, "Unhandled BinaryOut: " + data.Count + " bytes");
            }
        }


        private void HandleUploadPacket(bool isTextFile)
        {
            ArraySegment<byte> data;
            if (!_receiveBuffer.TryGetPacketData(out data))
            {
                DisplayOutput(true, "Upload data is not available");
                /* this can actually happen but it is probably a bug in software */
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.UploadPacketDataNotAvailable);
            }

            SendAck();
            var link = _links.GetLinkOrNull(_receiveBuffer.LinkId);
            if (link != null)
            {
                // Unlike binary output, the upload segment is passed on without copying. The link
                // must use it before returning.
                link.HandleUpload(data);
            }
            else
            {
                DisplayOutput(true, "Unhandled Upload: " + data.Count + " bytes");
            }
        }

        private void HandleEndOfTransferPacket()
        {
            SendAck();
            var link = _links.GetLinkOrNull(_receiveBuffer.LinkId);
            if (link != null)
            {
                link.HandleEndOfTransfer();
            }
            else
            {
                DisplayOutput(true, "Unhandled: **End of transfer without client");
            }
        }


        /// <summary>
        /// Get a packet to send to server.
        /// </summary>
        /// <remarks>Current download blocks out all other packets, for speed purpose</remarks>
        private PacketBuffer GetPendingSendPacket()
        {
            lock (_outQueue)
            {
                PacketBuffer packet;

                // A full send window blocks everything else queued. An ACK-only packet carries the
                // current counters without adding to the window, so it can still go out and may
                // get the other end to acknowledge.
                if (_pendingAckPackets.IsFull())
                {
                    /* We have sent to many unacknowledged packets and we are running out
                       of buffer, we need to wait for some ACK before sending the next packet.
                       So sent an empty ACK packet to provoke one.   */
                    packet = new PacketBuffer(PacketType.CPT_ACK, 0);
                    var oldCounter = _receiveBuffer.LastReceivedServerCounter;
                    // The client counter is not increased here, so this ACK does not take a slot
                    // of its own in the window.
                    packet.PrepareToSend(_clientPacketCounter, oldCounter);
                    MyTrace.Status.WriteLine("Send buffer is stalled, send empty ACK: {0:X02},{1:X02}", _clientPacketCounter, oldCounter);
                    return packet;
                }

                // Download packets are pulled in only when the command queue is empty. This keeps
                // commands and ACKs ahead of bulk transfer while still keeping the writer busy
                // during a download.
                if (_outQueue.Count == 0)
                {
                    var downloadPacket = _downloadManager?.GetNextPacket();
                    if (downloadPacket != null)
                    {
                        // The event stays set after a download packet is enqueued, so the writer
                        // loop wakes again for the next download packet without another explicit
                        // signal.
                        _outPacketAvailable.Set();
                        _outQueue.Enqueue(downloadPacket);
                    }
                    else
                    {
                        // The event is reset under the queue lock, so a QueuePacket call that
                        // races with this one cannot lose its signal.
                        _outPacketAvailable.Reset();
                        return null;
                    }
                }

                packet = _outQueue.Peek();

                // Stale ACKs in front of other packets are dropped. Every outgoing packet carries
                // the latest server counter in PrepareToSend, so a packet further back does the
                // acknowledging anyway.
                while ((packet.Type == PacketType.CPT_ACK) && (_outQueue.Count > 1))
                {
                    _outQueue.Dequeue(); // Remove old ack
                    packet = _outQueue.Peek();
                }

                if (packet.Type == PacketType.CPT_ACK)
                {
                    // If we have already acknowledged it, also remove this AckPacket
                    if (_lastAcknowledgedServerPacketCounter == _receiveBuffer.LastReceivedServerCounter)
                    {
                        _outQueue.Dequeue();
                        return GetPendingSendPacket();
                    }
                }

                // Some commands are allowed to be resent, all others needs a packet update
                if (packet.IsPacketCounterUpdateNeeded)
                    _clientPacketCounter++;

                // The packet stays at the head of the queue; the writer dequeues it only after
                // SendPacket returns. If the send throws, the packet is still queued.
                packet.PrepareToSend(_clientPacketCounter, _receiveBuffer.LastReceivedServerCounter);

                // ACKs are never kept for retransmission. Every other packet is stored under its
                // client counter until the reader sees it acknowledged.
                if (packet.Type != PacketType.CPT_ACK)
                {
                    _pendingAckPackets.AddPacket(_clientPacketCounter, packet);
                }
                return packet;
            }
        }

        /// <summary>
        /// Actually sends the packet
        /// </summary>
        /// <param name="packet"></param>
        private void SendPacket(PacketBuffer packet)
        {
            if (PadPacketSizeToMultipleOf != 0)
                packet.PadPacketSizeToMultipleOf(PadPacketSizeToMultipleOf);

            // Padding is applied only when the instrument asked for it with SF_PADTO64 in its
            // connect reply.
            _instrumentIO.Send(packet);
        }


        /* Will send a packet to clear a sender deadlock, i.e. we cant send more packets
         * until we ack some of the other end's unacknowledged packets */
        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework")]
        private void SendAckToClearDeadlockIfPossible()
        {
            // The event is reset before the counter is read. A packet that arrives after the read
            // sets it again, so the writer's next wait does not miss it.
            _newPacketReceivedEvent.Reset();
            var oldCounter = _receiveBuffer.LastReceivedServerCounter;
            lock (_outQueue)
            {
                /* We have already sent last acknowledge.
                   Note: no packet is lost BocStream will retransmit it.  For some reason the
                   modelled instrument does not always like being retransmitted messages
                   even if it seems to be ok. I believe it's due to duplicated unsynchrnozied
                   commands.*/
                if (_lastAcknowledgedServerPacketCounter == oldCounter)
                    return;
            }
            MyTrace.Status.WriteLine("Send buffer is stalled, send empty ACK");
            // ResetSend is called before the ACK is sent directly, bypassing the queue. The queue
            // head may be a packet the window does not allow out yet.
            _instrumentIO.ResetSend();
            var packet = new PacketBuffer(PacketType.CPT_ACK, 0);
            packet.PrepareToSend(_clientPacketCounter, oldCounter);
            SendPacket(packet);
            lock (_outQueue)
            {
                _lastAcknowledgedServerPacketCounter = packet.AcknowledgedServerPacketCounter;
            }
        }

        /// <summary>
        /// handles sending outgoing packets and management of the flow.
        /// </summary>
        /// <remarks>handles receiving incoming packets and management of the flow</remarks>
        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [DebuggerNonUserCode]
        [DebuggerHidden]
        private void WriterThreadProcedure()
        {
            try
            {
                _instrumentIO.SendTimeout = _instrumentIO.GetDefaultSendTimeout();
                MyTrace.Status.WriteLine("->WriterThread: 0x{0:x}, sendTimeout={1}, pollIntervall={2}", Thread.CurrentThread.ManagedThreadId, _instrumentIO.SendTimeout, _instrumentIO.SendPollInterval);

                var waitForPacketsOrAbortHandles = new WaitHandle[] { _outPacketAvailable, _abortConnection.WaitHandle };
                var waitForPossibleToSendPacketsOrAbortHandles = new WaitHandle[] { _pendingAckPackets.PossibleToSendEvent, _abortConnection.WaitHandle };
                var waitForNewReceivedPacketOrAbortHandles = new WaitHandle[] { _newPacketReceivedEvent, _abortConnection.WaitHandle };
                var deadlockMonitor = false;

                while (true)
                {
                    // The writer first waits up to 250 ms for room in the send window. On timeout
                    // it waits, with no time limit, for the reader to handle a new packet, which
                    // may carry an ACK that frees window space.
                    var whichObject = WaitHandle.WaitAny(waitForPossibleToSendPacketsOrAbortHandles, 250); // timeout = 250 ms (for reading exit code etc...)
                    if (whichObject == WaitHandle.WaitTimeout)
                        whichObject = WaitHandle.WaitAny(waitForNewReceivedPacketOrAbortHandles);

                    // Index 1 is _abortConnection in both handle arrays, so this check covers
                    // either wait.
                    if (whichObject == 1)
                        throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.Aborted);

                    // The window can still be full after waking on a received packet. Only an ACK
                    // goes out then, never queued commands, so both ends do not sit waiting for
                    // each other's acknowledgements.
                    if (_pendingAckPackets.IsFull())
                    {
                        // Do not send any queued commands, they will ACK us, so that we can clear the deadlock
                        SendAckToClearDeadlockIfPossible();
                    }
                    else
                    {
                        var packet = GetPendingSendPacket();
                        if (packet == null)
                        {
                            // With nothing to send, the writer sleeps until a packet is queued, an
                            // abort happens, or the poll interval ends. When the interval ends it
                            // sends a CPT_POLL to check that the link is alive.
                            whichObject = WaitHandle.WaitAny(waitForPacketsOrAbortHandles, _instrumentIO.SendPollInterval, false);
                            if (whichObject == 0) // Packet(s) has been queued
                            {
                                // After two consecutive wake-ups that yielded no packet, the 250
                                // ms sleep keeps the loop from spinning while the other end
                                // catches up.
                                if (deadlockMonitor)
                                    Thread.Sleep(250); // Yield for a while, make room for rec buffer
                                deadlockMonitor = true;
                                continue;
                            }
                            if (whichObject == WaitHandle.WaitTimeout)
                            {
                                /* Idle in the network, we need to probe to be sure
                                   that the other end is still alive. */
                                QueuePacket(new PacketBuffer(PacketType.CPT_POLL, 0));
                                continue;
                            }
                            throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.Aborted);
                        }
                        deadlockMonitor = false;
                        SendPacket(packet);
                        lock (_outQueue)
                        {
                            // _lastAcknowledgedServerPacketCounter records what the other end has
                            // now been told. GetPendingSendPacket and
                            // SendAckToClearDeadlockIfPossible use it to drop ACKs that would
                            // carry nothing new.
                            _lastAcknowledgedServerPacketCounter = packet.AcknowledgedServerPacketCounter;
                            // This removes the packet just sent. It is still the queue head,
                            // because only this thread dequeues, apart from
                            // ResendUnAcknowledgedPackets and CheckConnectionReply during connect.
                            _outQueue.Dequeue();
                        }
                    }
                }
            }
            catch (InstrumentCommunicationException errorException)
            {
                if (errorException.IsConnectionLost)
                    MyTrace.Status.WriteLine("WriterThread> Connection lost");
                else if (MyTrace.Error.IsEnabled)
                    MyTrace.Error.WriteLine(TraceId.WriterThreadInstrumentCommunicationException, "Write failure: " + errorException);
            }
            catch (ObjectDisposedException errorException)
            {
                MyTrace.Status.WriteLine("WriterThread-ObjectDisposed {0}> Connection lost", errorException.ObjectName);
            }
            catch (SocketException errorException)
            {
                MyTrace.Error.WriteLine(TraceId.WriterThreadSocketException,
                    "Send failure: " + errorException.Message + " socket error = " + errorException.SocketErrorCode.ToString());
            }
            catch (Exception exception) // Add this to be consistent with ReaderThread and ConnectionThread
            {
                MyTrace.Error.WriteLine(TraceId.WriterThreadException, "Send failure: " + exception.Message);
            }

            // Any writer exit, including an error, signals abort. This stops the reader and lets
            // ManageConnection leave its wait and reconnect.
            _abortConnection.Set(); // failure need to abort reading aswell
            MyTrace.Status.WriteLine("<-WriterThread: 0x{0:x}", Thread.CurrentThread.ManagedThreadId);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [DebuggerNonUserCode]
        [DebuggerHidden]
        private void ReaderThreadProcedure()
        {
            _instrumentIO.ReceiveTimeout = _instrumentIO.GetDefaultReceiveTimeout();
            MyTrace.Status.WriteLine("->ReaderThread: 0x{0:x}, ReceiveTimeout={1}", Thread.CurrentThread.ManagedThreadId, _instrumentIO.ReceiveTimeout);

            try
            {
                while (true)
                {
                    // Abort is checked around each blocking Receive and each handled packet, so a
                    // shutdown requested by the writer or by Disconnect stops the loop within one
                    // packet.
                    if (_abortConnection.IsSignalled())
                        break;

                    _instrumentIO.Receive(_receiveBuffer);
                    // Each received packet carries the other end's acknowledgement counter.
                    // Acknowledging before the packet is handled frees window slots even when
                    // handling fails.
                    _pendingAckPackets.AcknowledgePacket(_receiveBuffer.LastAcknowledgedClientCounter);

                    if (_abortConnection.IsSignalled())
                        break;

                    HandleReceivedPacket();
                    // The packet is removed only after it is handled, because the handlers read
                    // the link id and payload from _receiveBuffer.
                    _receiveBuffer.RemovePacketFromBuffer();

                    if (_abortConnection.IsSignalled())
                        break;

                    // This wakes the writer, which may be waiting on a full window or an idle
                    // timeout, so it can send the ACK queued by the handler.
                    _newPacketReceivedEvent.Set(); // Let write thread send return response
                }
            }
            catch (InstrumentCommunicationException e)
            {
                if (e.IsConnectionLost)
                {
                    MyTrace.Status.WriteLine("ReaderThread> Connection lost");
                }

                if (MyTrace.Error.IsEnabled)
                {
                    MyTrace.Error.WriteLine(TraceId.ReaderThreadInstrumentCommunicationException, "Read failure: " + e);
                }

                // Protocol and IO failures are reported to CommunicationError here. The writer
                // only traces them, so that each lost connection is reported once.
                DisplayConnectionErrorOutput(false /*no logging, already logged above*/, e.ToString(), e.ToExitCode());
            }
            catch (ObjectDisposedException e)
            {
                MyTrace.Status.WriteLine("ReaderThread-ObjectDisposed {0}> Connection lost", e.ObjectName);
            }
            catch (ThreadAbortException e)
            {
                if (MyTrace.Error.IsEnabled) MyTrace.Error.WriteLine(TraceId.ReaderThreadConnectionLost, "ConnectionLost");

                DisplayConnectionErrorOutput(false /*no logging, already logged above*/, e.ToString(),
                    ExitCode.ConnectionLostError);
            }
            catch (Exception e)
            {
                MyTrace.Error.WriteLine(TraceId.ReaderThreadException, "Read failure: " + e);

                // Implicated error exit code
                var err = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.DotNetIOReadFailure);

                DisplayConnectionErrorOutput(false /*no logging, already logged above*/, e.ToString(), err.ToExitCode());
            }

            // Whatever ends the reader, the writer and the connection thread are told to stop.
            if (!_abortConnection.IsSignalled())
                _abortConnection.Set(); // failure need to abort writing aswell

            MyTrace.Status.WriteLine("<-ReaderThread: 0x{0:x}", Thread.CurrentThread.ManagedThreadId);
        }

        /// <summary>Handles a received packets.</summary>
        /// <remarks>Unknown packet types, will be handled as traces.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void HandleReceivedPacket()
        {
            try
            {
                switch (_receiveBuffer.Header.type)
                {
                    case PacketType.SPT_STDOUT:
                        HandleStdoutPacket();
                        break;

                    case PacketType.SPT_EXITCODE:
                        HandleExitCodePacket();
                        break;

                    case PacketType.SPT_BINARYOUT0:
                    case PacketType.SPT_BINARYOUT1:
                    case PacketType.SPT_BINARYOUT2:
                    case PacketType.SPT_BINARYOUT3:
                    case PacketType.SPT_BINARYOUT4:
                    case PacketType.SPT_BINARYOUT5:
                    case PacketType.SPT_BINARYOUT6:
                    case PacketType.SPT_BINARYOUT7:
                    case PacketType.SPT_BINARYOUT8:
                    case PacketType.SPT_BINARYOUT9:
                        // The channel index is the offset from SPT_BINARYOUT0, from 0 to 9.
                        HandleBinaryOutputPacket(_receiveBuffer.Header.type - PacketType.SPT_BINARYOUT0);
                        break;

                    case PacketType.SPT_UPLOADBINARY:
                        HandleUploadPacket(/*isTextFile*/false);
                        break;

                    case PacketType.SPT_UPLOADTEXT:
                        HandleUploadPacket(/*isTextFile*/true);
                        break;

                    case PacketType.SPT_ENDOFTRANSFER:
                        HandleEndOfTransferPacket();
                        break;

                    case PacketType.SPT_ACK:
                        break;

                    default:
                        DisplayOutput(/*log*/true, "Unexpected packet type: " + _receiveBuffer.Header.type);
                        break;
                }
            }
            catch (Exception e)
            {
                if (MyTrace.Error.IsEnabled)
                    MyTrace.Error.WriteLine(TraceId.BadPacketReceived, "Handle packet error: {0}", e);
                // Handler errors are turned into output and the reader keeps running. Only errors
                // thrown by Receive end the session.
                FireUnhandledException(e);
            }
        }

        /// <summary>
        /// Evaluate 'Keep Alive' packet when connection is reestablished, which indicates at which position in the sent packets queue the server was last ack packed.
        /// </summary>
        /// <param name="reply">packet count and Last received information from the server</param>
        private void ResendUnAcknowledgedPackets(ReceivePacketBuffer reply)
        {
            // The whole rebuild runs under the queue lock so the writer cannot send from a
            // half-built queue.
            lock (_outQueue)
            {
                //first, save the packets currently in the _outQueue in another queue because we need to be able to place unacked packets
                //before them
                Queue<PacketBuffer> unsentPackets = new Queue<PacketBuffer>();
                while (_outQueue.Count > 0)
                {
                    unsentPackets.Enqueue(_outQueue.Dequeue());
                }

                _receiveBuffer = reply;
                var lastAckClientCounter = _receiveBuffer.LastAcknowledgedClientCounter;
                // The counter is rewound to the last value the other end acknowledged.
                // GetPendingSendPacket then increases it again for each resent packet, so the
                // packets go out with the numbers the other end expects. Example: if the last
                // acknowledged counter is 7 and packets 8 and 9 are pending, they are resent as 8
                // and 9.
                _clientPacketCounter = lastAckClientCounter;

                var currentSerialNumber = lastAckClientCounter + 1;
                // The loop runs once per stored packet but looks up consecutive counter values. A
                // missing value leaves a null, which is skipped.
                for (var i = 0; i < _pendingAckPackets.Count; i++)
                {
                    var packetBuffer = _pendingAckPackets.GetPacket(currentSerialNumber++);
                    if (packetBuffer != null) // PendingAckPackets has a gap in counting numbers that eventually ends with a packet with the old client counter number
                    {
                        // We need to start with a clone, because we will modify it.
                        // We also need a in Host byte order packet because we can't use .Length, we need .UsefulBytesLength 
                        packetBuffer = packetBuffer.Clone();
                        packetBuffer.ChangeToHostByteOrderIfNeeded();
                        // Resend all unAcknowledged packets
                        _outQueue.Enqueue(packetBuffer);
                    }
                }
                // The window is emptied because the clones get stored again when they are resent.
                _pendingAckPackets.Clear();
                _pendingAckPackets.LastAcknowledgedClientCounter = _receiveBuffer.LastAcknowledgedClientCounter;


                //finally, re-insert the packets that were already in the _outQueue queue when this method was called
                while (unsentPackets.Count > 0)
                {
                    //enqueue packets that were never sent previously
                    _outQueue.Enqueue(unsentPackets.Dequeue());
                }
            }
        }

        /// <summary>
        /// Handles the bocstream specific part of a connection reply.  
        /// </summary>
        /// <param name="reply">Packet received as response from the server </param>
        /// <param name="usePacketVersion"></param>
        /// <param name="connectionId">Connection id from reply packet</param>
        /// <param name="instrumentId">Instrument id from reply packet</param>
        /// <param name="failure"> InstrumentCommunicationException containing exit code and error number using instrumentCommunication.DLL if not successfull</param>
        /// <param name="isReconnected"></param>
        /// <returns> result of comparison between packet version supported by server and packet version supported by client</returns>
        private bool CheckConnectionReply(ReceivePacketBuffer reply, ushort usePacketVersion, out uint connectionId, out uint instrumentId, out InstrumentCommunicationException failure, out bool isReconnected)
        {
            connectionId = 0;
            instrumentId = 0;
            failure = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.None);
            isReconnected = false;

            ArraySegment<byte> data;
            if (reply.Header.type == PacketType.SPT_CONNECT_REJECT) // Server reject connection
            {
                string exitCodeText;
                if (!reply.TryGetPacketText(out exitCodeText))
                {
                    // ReSharper disable once HeuristicUnreachableCode
                    exitCodeText = "*Missing exit code";
                    DisplayOutput(/*log*/false, exitCodeText);
                }

                ExitCode rejectReason;
                if (!ExitCode.TryParse(exitCodeText, out rejectReason))
                {
                    rejectReason.SetInstrumentCommunicationErrorCode(InstrumentCommunicationExitCodes.ConnectionRejected);
                }
                failure = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.ConnectionRejected, rejectReason);
                return false;
            }

            if (reply.Header.type != PacketType.SPT_CONNECT_ACCEPT) // Server accept connection
            {
                if (MyTrace.Status.IsEnabled)
                {
                    MyTrace.Status.WriteLine("Didn't get accept, got: {0}", reply.Header.type);
                }

                
                failure = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InvalidConnectionReplyType);
                return false;
            }

            if (!reply.TryGetPacketData(out data))
            {
                failure = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.MissingConnectionReplyData);
                return false;
            }

            if (data.Count < Marshal.SizeOf(typeof(ConnectionPacketData)))// Server sends connection data
            {
                failure = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.InvalidConnectionReplyLength);
                return false;
            }

            var connectionData = new ConnectionAcceptPacketData(data);

            // A new connection on the other end means none of the earlier session can be resumed.
            // Counters, the receive buffer, queued packets and downloads are reset, and the state
            // setter clears instrument data and releases busy links.
            if ((connectionData.StateFlags & StateFlags.SF_CONNECTION_MASK) == StateFlags.SF_NEW_CONNECTION) // Server sends connection data
            {
                //[Reset from any previous connection.]
                //The below call is mostly needed to reset the _pending ack packets blindly, otherwise reconnection
                //will be attempted, which might or might not be desirable; also source of problems if using host
                //endianness other than big endian etc..
                State = ConnectionState.Offline;

                _pendingAckPackets.Clear();
                _clientPacketCounter = 0;
                _lastAcknowledgedServerPacketCounter = 0;
                _receiveBuffer = new ReceivePacketBuffer();
                lock (_outQueue)
                {
                    // The queue and the download manager are cleared together under the queue
                    // lock, so the writer never combines an old download with a new session.
                    _outQueue.Clear();
                    _downloadManager?.Clear();
                }
            }
            //Copy the data we want...
            _connectionData.Flags = connectionData.StateFlags;
            _connectionData.InstrumentId = connectionData.instrumentId;
            instrumentId = connectionData.instrumentId;
            _connectionData.InstrumentType = CharArrayToString(connectionData.instrumentType);
            _connectionData.FirmwareType = CharArrayToString(connectionData.firmwareType);

            // Check for firmware type flag on new instruments, but the old instruments (and current fake instrument) does not support the new type flags.
            if (string.IsNullOrWhiteSpace(_connectionData.FirmwareType))
            {
                _connectionData.FirmwareType = connectionData.StateFlags.HasFlag(StateFlags.SF_SIMULATOR) ? "Windows" : "";
            }

            _connectionData.InstrumentMACAddress = "";
            // The MAC text is built as upper-case hex bytes joined with dashes. Example: bytes
            // 0x00 and 0x1A give "00-1A".
            for (uint i = 0; i < connectionData.macAddress.Length; i++)
            {
                if (_connectionData.InstrumentMACAddress.Length > 0)
                    _connectionData.InstrumentMACAddress += "-";
                _connectionData.InstrumentMACAddress += connectionData.macAddress[i].ToString("X2");
            }

            if ((connectionData.StateFlags & StateFlags.SF_STARTFAILURE) == StateFlags.SF_STARTFAILURE)
                _connectionData.StartupExitCodes = new[] { new ExitCode(65000, 224) };
            else
                _connectionData.StartupExitCodes = new ExitCode[] { };

            _connectionData.ProductVersion = new Version(connectionData.productVersion[0], connectionData.productVersion[1], connectionData.productVersion[2], connectionData.productVersion[3]);

            // Check for Ackpacket padding
            PadPacketSizeToMultipleOf = connectionData.StateFlags.HasFlag(StateFlags.SF_PADTO64) ? 64 : 0;

            // Any connection mode other than new is treated as a resumed session. Packets the
            // other end never acknowledged are queued again, and the acknowledged server counter
            // is set to the reply's counter so that no duplicate ACK is sent.
            if ((connectionData.StateFlags & StateFlags.SF_CONNECTION_MASK) == StateFlags.SF_NEW_CONNECTION)
            {
                DisplayOutput(/*log*/true, "New connection");
            }
            else
            {
                isReconnected = true;
                _pendingAckPackets.AcknowledgePacket(reply.LastAcknowledgedClientCounter);
                DisplayOutput(/*log*/true, "Reconnect");
                ResendUnAcknowledgedPackets(reply);
                _lastAcknowledgedServerPacketCounter = _receiveBuffer.LastReceivedServerCounter;
            }
            _instrumentIsDebugged = ((connectionData.StateFlags & StateFlags.SF_DEBUGGER) == StateFlags.SF_DEBUGGER);

            connectionId = connectionData.connectionId;
            // The version is checked last. Instrument data has already been copied, but the caller
            // gets false and does not go online.
            if (connectionData.version != usePacketVersion)
            {
                failure = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.UnsupportedProtocolVersion, connectionData.version.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// The fixed-size char field is cut at the first NUL character. With no NUL, the whole
        /// array is used.
        /// </summary>
        private string CharArrayToString(char[] source)
        {
            string returnValue = new string(source);
            var endPos = returnValue.IndexOf((char)0);
            if (endPos >= 0)
                returnValue = returnValue.Substring(0, endPos);
            return returnValue;
        }

        // ReSharper disable once NotAccessedField.Local

        // server will use this when reconnect, see if it matches our counter
        private uint _reconnectInstrumentId;

        private uint _connectionId;

        /// <summary>Prevents any reconnection to happen</summary>
        /// <remarks>This is generaly neaded when some kind of protocol error has occured.</remarks>
        private void PreventReconnection()
        {
            // Zero ids ask the other end for a new connection instead of resuming the old one.
            _reconnectInstrumentId = 0;
            _connectionId = 0;
        }

        private IInstrumentIO _instrumentIO;
        private InstrumentAddress _instrumentAddress;
        private byte _clientPacketCounter;
        private byte _lastAcknowledgedServerPacketCounter;

        /// <summary>
        /// Because this values differs between the connections (corresponds to transport protocol)
        /// we need to changed this on an per instance basis.
        /// </summary>
        private void AdaptConnectionForInstrumentIoType(IInstrumentIO io)
        {
            // The window is resized only when the transport changes its maximum. Packets stored
            // under the old size are dropped, so the session cannot be resumed.
            if (_pendingAckPackets.MaxPendingPackets != io.MaxPendingAckPackets)
            {
                _pendingAckPackets.ReSize(io.MaxPendingAckPackets);
                _pendingAckPackets.Clear();
                PreventReconnection();
            }
        }

        // ReSharper disable once NotAccessedField.Local

        // this one we only save. If set to false on instrument, client should show dialog
        private bool _instrumentIsDebugged;

        /// <summary>
        /// Returns true if connection was successfully established
        /// </summary>
        /// <param name="io"></param>
        /// <param name="usePacketVersion"></param>
        /// <param name="connectionId"></param>
        /// <param name="connectedInstrumentId"></param>
        /// <param name="isReconnected"></param>
        /// <returns></returns>
        /// <remarks>
        /// Problem: 
        /// * Server and Client wake up at connectiontimeout-1
        /// * Server polls and sends error message back
        /// * Client received error message but believes it has not been send within time-limit
        /// 
        /// Solution:
        /// * Client only waits for REP message, and ignores REQ messages.
        /// * Extend server poll time to make margin before closing connection.
        /// * Give client/server behind server 
        /// </remarks>
        private bool TryEstablishConnection(IInstrumentIO io, ushort usePacketVersion, out uint connectionId, out uint connectedInstrumentId, out bool isReconnected)
        {
            connectedInstrumentId = 0;
            connectionId = 0;
            isReconnected = false;

            // Version 1 gets no extra padding on the connection data; later versions get a 64-byte
            // data area, as the comment on AddData states.
            var packetDataVersionBufferSize = usePacketVersion == 1 ? 0 : 64;

            if (MyTrace.Status.IsEnabled)
            {
                MyTrace.Status.WriteLine("->TryEstablishConnection");
            }
            io.ReSynchronize();

            var timer = new Stopwatch(); // for tracing
            timer.Start();

            var packet = new PacketBuffer(PacketType.CPT_CONNECT, 0);
            var connectionPacket = new ConnectionPacketData
            {
                version = usePacketVersion,
                flags = Settings.Default.Communication.OutputPooling ? (ushort)1 : (ushort)0,
                connectionId = _connectionId,
                reconnectInstrumentId = _reconnectInstrumentId,
                connectionTimeout = Settings.Default.Communication.InstrumentSideConnectionTimeout,
            };
            packet.AddData(connectionPacket, packetDataVersionBufferSize); // needs to be 64 due to old implementation

            // The client counter is always 0 on the connect packet. The session's counters are
            // agreed in the reply.
            packet.PrepareToSend(0, _receiveBuffer.LastReceivedServerCounter);

            // Send connection packet but with longer timeout
            io.SendTimeout = io.GetConnectSendTimeout();
            io.Send(packet);
            io.SendTimeout = io.GetDefaultSendTimeout();

            // Retrieve CONNECT_ACCEPT or CONNECT_REJECT packet, but ignore REQ packets (in theory, there should be no REQ packets received at this point)
            var reply = new ReceivePacketBuffer();
            bool retry;
            do
            {
                if (MyTrace.Status.IsEnabled)
                    MyTrace.Status.WriteLine("WaitForReply #{0}s", timer.ElapsedMilliseconds / 1000.0);
                retry = false;
                reply.Clear();
                // This returns false when no reply arrives. GoOnline then counts it as one failed
                // attempt.
                if (!io.ReceiveConnectReply(reply))
                    return false;
                // Set receive timeout to a shorter value AFTER the first reply, which is for instance sent from the simulator, but not from the hardware
                io.ReceiveTimeout = io.GetDefaultReceiveTimeout();

                if (MyTrace.Status.IsEnabled)
                    MyTrace.Status.WriteLine("CheckConnectionReply #{0}s", timer.ElapsedMilliseconds / 1000.0);
                InstrumentCommunicationException exception;
                var success = CheckConnectionReply(reply, usePacketVersion, out connectionId, out connectedInstrumentId, out exception, out isReconnected);
                if (!success)
                {
                    // We expected a reply type and got another(REQ), retry
                    if (exception.Type == InstrumentCommunicationExitCodes.InvalidConnectionReplyType)
                    {
                        retry = true;
                        if (MyTrace.Status.IsEnabled)
                            MyTrace.Status.WriteLine("Got junk, #{0}s", timer.ElapsedMilliseconds / 1000.0);
                        continue;
                    }

                    // Report failure
                    if (MyTrace.Status.IsEnabled)
                        MyTrace.Status.WriteLine("Connection failure, {0} {1}, #{2}s", exception.ToExitCode(), exception.Message, timer.ElapsedMilliseconds / 1000.0);

                    if (exception.Type == InstrumentCommunicationExitCodes.ConnectionRejected)
                    {
                        // Switch to appropriate protocol version
                        bool switchProtocol = false;
                        // On these reject codes the method returns false and changes
                        // _usePacketVersion. GoOnline sees that it differs from its own version
                        // and returns QuickRetry with the new version, without the usual retry
                        // delay.
                        if ((exception.ExitCode.ErrorCode == 105) ||
                            (exception.ExitCode.ErrorCode == 106) ||
                            (exception.ExitCode.ErrorCode == 141))
                        {
                            switchProtocol = true;
                            _usePacketVersion = 1;
                        }

                        else if (exception.ExitCode.ErrorCode == 148)
                        {
                            // This will only be an actual packet version switch up to version 2.
                            if (_usePacketVersion != 2)
                            {
                                switchProtocol = true;
                                _usePacketVersion = 2;
                            }
                        }

                        if (switchProtocol)
                        {
                            DisplayOutput(true, string.Format(CultureInfo.InvariantCulture, "Switching protocol version from {0} to {1}", usePacketVersion, _usePacketVersion));
                            return false;
                        }
                    }

                    DisplayConnectionErrorOutput(/*log*/true, exception.Message, exception.ToExitCode());
                    DisplayOutput(/*log*/false, exception.Message);
                    return false;
                }

            } while (retry);

            if (MyTrace.Status.IsEnabled)
                MyTrace.Status.WriteLine("Connection succeeded #{0}s", timer.ElapsedMilliseconds / 1000.0);
            return true;
        }

        /// <summary>
        /// The IO is closed first so any blocking Receive or Send fails at once. Abort is set last
        /// so that the threads, once they wake, see a closed channel.
        /// </summary>
        private void AbortConnection()
        {
            _instrumentIO?.Close();
            _abortConnection.Set(); // set last
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private IInterprocessResource CreateInterprocessResource(InstrumentAddress address)
        { // USBport for now

            if (address == null)
                return new DisabledInterprocessResource();

            // Only one instance of USB port connection use allowed
            if (address.Type == InstrumentAddress.PortType.USB)
            {
                // USB ports are claimed under a shared named resource, so only one process at a
                // time holds one. Other transports get a resource that does nothing.
                return new InterprocessResource("Solrato.USBPort");
            }
            return new DisabledInterprocessResource();
        }

        /// <summary>
        /// Updated when we can retart using a faster lower packet version
        /// </summary>
        private ushort _usePacketVersion;

        private enum GoOnlineState
        {
            Success,
            Failure,
            QuickRetry,
            Disconnect
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private GoOnlineState GoOnline(CommunicationSettings useSettings, IInterprocessResource bookPort,
            ref int waitBeforeRetryTime, ref ushort usePacketVersion, ref DateTime connectionLostTimestamp)
        {
            InstrumentAddress instrumentAddress = _instrumentAddress;
            if (instrumentAddress == null)
                return GoOnlineState.Disconnect;

            switch (instrumentAddress.Type)
            {
                case InstrumentAddress.PortType.TCPIP:
                    _instrumentIO = new TCPInstrumentIO();
                    break;
                case InstrumentAddress.PortType.USB:
                    _instrumentIO = new USBInstrumentIO();
                    break;
                default:
                    _instrumentIO = new SerialInstrumentIO();
                    break;
            }

            // For TCP/IP the wait set by the caller is kept. Other ports retry after 500 ms once a
            // state above CommunicationFailure has been reached, and after 2000 ms otherwise.
            if (instrumentAddress.Type != InstrumentAddress.PortType.TCPIP)
            {
                // should be small for failures/disconnects, but large for fast state ( i.e we have managed to at least once connect to the server)
                waitBeforeRetryTime = State > ConnectionState.CommunicationFailure ? 500 : 2000;
            }

            // This must run before TryConnect. A different window size clears pending packets and
            // prevents resuming the old session.
            AdaptConnectionForInstrumentIoType(_instrumentIO);

            MyTrace.Status.WriteLine("TryConnect");
            var success = _instrumentIO.TryConnect(
                address: instrumentAddress,
                timeoutMillis: _instrumentIO.GetConnectSendTimeout());

            // The address is read again after the blocking TryConnect, because Disconnect may have
            // cleared it during the call.
            if (_instrumentAddress == null) // disconnected by user, but connection done..
                return GoOnlineState.Disconnect;

            IsDeviceOnline = success;
            if (!success)
                return GoOnlineState.Failure;

            // Unless reconnect is allowed, or the instrument is debugged with timeouts disabled, a
            // session that has already dropped to a failure state starts fresh instead of
            // resuming.
            if (!useSettings.AllowReconnect && (!useSettings.DisableTimeoutsIfInstrumentIsDebugged || !_instrumentIsDebugged) && State <= ConnectionState.CommunicationFailure)
                PreventReconnection();

            uint usingConnectionId;
            uint usingReconnectInstrumentId; // Because sometimes we are reconnected by event we need a new instrument its.
            bool hasBeenReconnected;
            int tryCount = 0;
            do
            {
                if (tryCount > 0)
                    if (MyTrace.Status.IsEnabled)
                        MyTrace.Status.WriteLine("EstablishConnection retry: {0}", tryCount);
                success = TryEstablishConnection(_instrumentIO, usePacketVersion, out usingConnectionId, out usingReconnectInstrumentId, out hasBeenReconnected);
                if (success)
                    break; // Success we are done!
            } while ((tryCount++) < 5 && usePacketVersion == _usePacketVersion);

            if (success)
            {
                MyTrace.Status.WriteLine("Connection estabilshed");
                // Ok to change down to other version
                _usePacketVersion = usePacketVersion;
            }
            else
            {
                _instrumentIO.Close();

                if (usePacketVersion != _usePacketVersion)
                {
                    MyTrace.Status.WriteLine("Switch packet version to: {0}", _usePacketVersion);
                    usePacketVersion = _usePacketVersion;
                    return GoOnlineState.QuickRetry;
                }

                // The port is released before the sleep, so another process can claim it while
                // this one waits.
                bookPort.Release();
                Thread.Sleep(waitBeforeRetryTime);
                return GoOnlineState.Failure;
            }

            // Only save the ID's when we actually are connected
            _connectionId = usingConnectionId;
            _reconnectInstrumentId = usingReconnectInstrumentId;

            // When we do a reconnect we need to remove the old reply that is stored in the outpersistant buffer
            // Because a new information report will be issued..
            _receiveBuffer.RemovePacketFromBuffer();

            SendAck(); // Needed to make contact with the instrument

            isConnected = true;
            _isConnecting = false; // Only connect thread should set this False. otherwise Isconnecting will be false before thread is done.
            connectionLostTimestamp = DateTime.MinValue;

            if (hasBeenReconnected)
            {
                // This will sync State
                // OK, we are actually doing a reconnect, so we need to move state to something
                // This will be replaced when a new deployment message arrive/is sent.
                if (State == ConnectionState.Initiating)
                    _deployer.StartInitiating();
            }
            else
            {
                // With version policies disabled (the default), no deployment runs and the
                // connection goes straight to Online.
                if (Settings.Default.Deployment.VersionPolicy == VersionPolicy.Disabled)
                    State = ConnectionState.Online;
                else
                {
                    State = ConnectionState.Initiating;
                    _deployer.StartInitiating();
                }
            }

            return GoOnlineState.Success;
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework")]
        [DebuggerNonUserCode]
        [DebuggerHidden]
        private bool ManageConnection(IInterprocessResource bookPort, CommunicationSettings useSettings)
        {
            PreventReconnection();
            var waitBeforeRetryTime = 0;
            _clientPacketCounter = 0;
            var connectionLostTimestamp = DateTime.MinValue;
            var usePacketVersion = DefaultPacketVersion;

            for (; ; )
            {
                var instrumentAddress = _instrumentAddress;
                if (instrumentAddress == null)
                    return false;

                if (!_enableConnectionEvent.IsSet) // Go offline.
                {
                    State = ConnectionState.Offline;
                    return true; // Not failure, instructed to close
                }

                try
                {
                    waitBeforeRetryTime = 5000; // Milliseconds.

                    var specialConnection = this.SpecialConnectionBehavior;
                    // With DisableReconnect set, every pass only releases the port and waits 5 s
                    // or until disconnect. The method then returns only when the address becomes
                    // null or the connection is disabled.
                    if (specialConnection.HasFlag(SpecialConnectionBehavior.DisableReconnect))
                    {
                        bookPort.Release();
                        _disconnect.WaitOne(waitBeforeRetryTime);
                        continue;
                    }

                    // Without this the online icon will not get proper update in case of USB port used by external application
                    if (!bookPort.TryClaim())
                    {
                        IsDeviceBlocked = true;
                    }

                    // This waits, with no time limit, until the port is free or disconnect is
                    // signalled. False means disconnect was signalled.
                    if (!bookPort.WaitForAndClaim(_disconnect.WaitHandle, -1)) // Port in use, releases when connectionattempt detects that.
                    {
                        _disconnect.WaitOne(waitBeforeRetryTime); // Just a little time before trying again.
                        continue;
                    }
                    IsDeviceBlocked = false;

                    var connectCommandState = GoOnline(useSettings, bookPort, ref waitBeforeRetryTime, ref usePacketVersion, ref connectionLostTimestamp);
                    if (connectCommandState == GoOnlineState.Disconnect) // Instructed to close
                        return false; // Not failure, user or system shut us down

                    if (connectCommandState == GoOnlineState.QuickRetry) // Connection command was aborted pending retry
                        continue;

                    if (connectCommandState == GoOnlineState.Success)
                    {
                        // Abort is reset before the threads start, so a signal left over from the
                        // previous session does not stop them at once.
                        _abortConnection.Reset();

                        // Start the thrads that will handle traffic
                        _writerThread =
                            new Thread(
                                new ThreadStart(WriterThreadProcedure))
                            { IsBackground = true, Name = "Instrument-Writer" };
                        _writerThread.Start();
                        MyTrace.Status.WriteLine("Writer thread id: 0x{0:x}", _writerThread.ManagedThreadId);

                        _readerThread =
                            new Thread(
                                new ThreadStart(ReaderThreadProcedure))
                            { IsBackground = true, Name = "Instrument-Reader" };
                        _readerThread.Start();
                        MyTrace.Status.WriteLine("Reader thread id: 0x{0:x}", _readerThread.ManagedThreadId);

                        // The connection thread blocks here for the whole session and resumes only
                        // when the reader, the writer, AbortConnection or Disconnect signals
                        // abort.
                        _abortConnection.WaitOne(); // never exits unless we fail..

                        _instrumentIO.Close();

                        waitBeforeRetryTime = 500; // something went wrong, retry a little later (not directly)
                    }
                }
                catch (InstrumentCommunicationException errorException)
                {
                    MyTrace.Error.WriteLine(TraceId.ConnectionThreadInstrumentCommunicationException, "ConnectionThreadProcedure: {0}", errorException.Message);

                    if (errorException.ExitCode.Equals(65000, 300, 10061))
                    {
                        DisplayConnectionErrorOutput(false, "Connection refused by: " + instrumentAddress, errorException.ToExitCode());

                    }
                    else if (errorException.Type != InstrumentCommunicationExitCodes.Offline)
                    {
                        DisplayConnectionErrorOutput(true, "Instrument ex :" + errorException, errorException.ToExitCode());

                        if (errorException.IsCommunicationProtocolError)
                        {
                            // The other end does not follow the protocol, so the next attempt
                            // starts a fresh session.
                            PreventReconnection(); // probably connected to something but it does not speak bocstream
                        }
                        else
                        {
                            waitBeforeRetryTime = 500; // something went wrong, retry a little later (not directly)
                        }
                    }
                }
                catch (Exception e)
                {
                    MyTrace.Error.WriteLine(TraceId.ConnectionThreadException, "ConnectionThreadProcedure: {0}", e.Message);

                    // Implicated error exit code
                    var err = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.DotNetConnectionFailure);

                    DisplayConnectionErrorOutput(true, e.Message, err.ToExitCode());
                }
                try
                {
                    // AbortConnection runs after every pass, so each retry starts with a closed IO
                    // and a signalled abort.
                    AbortConnection();
                }
                catch (InstrumentCommunicationException errorException)
                {
                    MyTrace.Error.WriteLine(TraceId.ConnectionThreadInstrumentCommunicationException2, "ConnectionThreadProcedure-2: {0}", errorException.Message);

                    // This library and error code combination is reported without tracing, under
                    // the text used for an unplugged USB device.
                    if (errorException.ExitCode.ErrorCode == 2 && errorException.ExitCode.LibraryId == 101)
                        DisplayConnectionErrorOutput(false, "USB Unplugged", errorException.ToExitCode());
                    else
                        DisplayConnectionErrorOutput(true, errorException.Message, errorException.ToExitCode());
                }
                catch (Exception e)
                {
                    MyTrace.Error.WriteLine(TraceId.ConnectionThreadException2, "ConnectionThreadProcedure-2: {0}", e.Message);

                    // Implicated error exit code
                    var err = new InstrumentCommunicationException(InstrumentCommunicationExitCodes.DotNetAbortConnectionFailure);

                    DisplayConnectionErrorOutput(true, e.Message, err.ToExitCode());
                }

                if (!useSettings.AllowReconnect && (!useSettings.DisableTimeoutsIfInstrumentIsDebugged || !_instrumentIsDebugged))
                    State = ConnectionState.Offline;

                // Try connection again later
                if (_instrumentAddress == null)
                    break;

                // The first failure only records the time. After that the connection goes Offline
                // once failures have lasted longer than ConnectionTimeout; UInt32.MaxValue means
                // no limit.
                if (connectionLostTimestamp == DateTime.MinValue)
                {
                    connectionLostTimestamp = DateTime.Now;
                }
                else if (useSettings.ConnectionTimeout != UInt32.MaxValue)
                {
                    if (!useSettings.DisableTimeoutsIfInstrumentIsDebugged || !_instrumentIsDebugged)
                    {
                        // Make sure connection is stays closed if no reconnect timeout has been specified
                        // and instrument does not respond.
                        var diffTime = DateTime.Now.Subtract(connectionLostTimestamp);
                        if (diffTime.TotalMilliseconds > useSettings.ConnectionTimeout)
                        {
                            State = ConnectionState.Offline;
                        }
                    }
                }

                // The retry delay can be cut short by Disconnect or by disabling the connection.
                _disconnect.WaitOne(waitBeforeRetryTime);
            }
            // Reached if disconnect is set
            return false;
        }

        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework")]
        private void ManageConnectionAndDisabledState(IInterprocessResource bookPort, CommunicationSettings useSettings)
        {
            var idle = true;

            do
            {
                // Disconnect is reset before waiting. A signal from an earlier Disable would
                // otherwise end the wait at once.
                _disconnect.Reset(); // Normally this is worked within after sleep
                _instrumentIO?.Close();

                // When disabled, the thread waits here until the connection is enabled again or
                // disconnect is signalled.
                WaitHandle.WaitAny(new[] { _enableConnectionEvent.WaitHandle, _disconnect.WaitHandle });
                if (_enableConnectionEvent.IsSet) // In case Connection was disabled we do not have to manage.
                {
                    idle = ManageConnection(bookPort, useSettings);
                }

                bookPort.Release();
            } while (idle == true); // message recieved to close..
        }

        /// <summary>
        /// Thread procedure that initializes and monitors the connection.
        /// </summary>
        /// <remarks>Uses _instrumentAddress, _isConnecting, _disconnect resources</remarks>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework")]
        private void ConnectionThreadProcedure()
        {
            var useSettings = Settings.Default.Communication;

            if (MyTrace.Status.IsEnabled)
            {
                MyTrace.Status.WriteLine("Connection thread id: 0x{0:x}", _connectionThread.ManagedThreadId);
                MyTrace.Status.WriteLine("Settings:\n{0}", useSettings);
            }
            // Claim resource if possible (prevent other applications from using this resource)
            using (var bookPort = CreateInterprocessResource(_instrumentAddress))
            {
                ManageConnectionAndDisabledState(bookPort, useSettings);

                _instrumentIO?.Close();
                MyTrace.Status.WriteLine("<-Exit Connection thread procedure");

                // The port is released explicitly before the using block disposes it.
                bookPort.Release();
                _isConnecting = false; // Only thread should clear this
                isConnected = false;

                IsDeviceOnline = false;
            }
        }

        /// <remarks>Preservs current spot in queue if no new files are to download</remarks>
        public void Connect(InstrumentAddress address)
        {
            if (IsConnected)
                throw new InstrumentCommunicationException(InstrumentCommunicationExitCodes.AlreadyConnected);

            // Setting Offline before starting clears instrument data and tells existing links that
            // the connection is down.
            State = ConnectionState.Offline;

            _pendingAckPackets.Clear();
            _clientPacketCounter = 0;
            // _isConnecting is set before the thread starts, so IsConnected is true at once and a
            // second Connect throws.
            _isConnecting = true;

            try
            {
                MyTrace.Status.WriteLine("Connect.....");
                _instrumentAddress = address;

                _connectionThread =
                    new Thread(
                        new ThreadStart(ConnectionThreadProcedure))
                    { IsBackground = true, Name = "Instrument-Connection" };
                _connectionThread.Start();
            }
            catch
            {
                // _isConnecting is cleared only if the thread could not be started. Otherwise the
                // connection thread clears it.
                _isConnecting = false; // Only thread should set this
            }
        }

        public void Disconnect()
        {
            if (IsConnected)
            {
                // The address is cleared first. The connection loops read it after each blocking
                // step and stop when it is null.
                _instrumentAddress = null;
                _abortConnection.Set();
                _disconnect.Set();
            }
        }

        public bool IsConnected => isConnected || _isConnecting;

        internal void FireUnhandledException(Exception unhandledException)
        {
            DisplayOutput(/*log*/true, unhandledException.Message);
        }

        /// <summary>Releases all resources used by this Connection.</summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")] // Done below
        ~Connection() // the finalizer
        {
            Dispose(false);
        }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")] // Done below
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method to allow cleanup to be called from multiple entry-points
        /// </summary>
        /// <param name="disposing">
        /// A boolean value indicating whether the method is called during finalize or dispose.
        /// </param>
        /// <remarks> Called from finalizer, <b>MUST!</b> check for managed objects before referencing them, and must not
        /// try to release them.
        /// </remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed /* it's not disposed */)
            {
                // Disconnect also runs from the finalizer. It only sets fields and events, without
                // touching other managed objects.
                if (IsConnected)
                    Disconnect();
                
                if (disposing /* is called from a Dispose Method */)
                {
                    // wait for the async disconnect to finish
                    _readerThread?.Join(2000);
                    _writerThread?.Join(2000);
                    _connectionThread?.Join(2000); // waits for thread if you are still trying to connect
                    if (_deployer != null)
                    {
                        _deployer.Dispose();
                        _deployer = null;
                    }

                    if (_downloadManager != null)
                    {
                        _downloadManager.Close();
                        _downloadManager = null;
                    }

                    if ((_connectionThread?.IsAlive ?? false) || (_readerThread?.IsAlive ?? false) || (_writerThread?.IsAlive ?? false))
                    {
                        MyTrace.Error.WriteLine(TraceId.ConnectionDisposeLiveThreads, "ConnectionThread.IsAlive={0}, ReaderThread.IsAlive={1}, WriterThread.IsAlive={2}", _connectionThread?.IsAlive ?? false, _readerThread?.IsAlive ?? false, _writerThread?.IsAlive ?? false);

                        // Wait for it...
                        if (!(_connectionThread?.Join(1000) ?? true) || !(_writerThread?.Join(1000) ?? true) || !(_readerThread?.Join(1000) ?? true))
                            MyTrace.Error.WriteLine(TraceId.ConnectionDisposeLiveThreads2, "ConnectionThread.IsAlive={0}, ReaderThread.IsAlive={1}, WriterThread.IsAlive={2}", _connectionThread?.IsAlive ?? false, _readerThread?.IsAlive ?? false, _writerThread?.IsAlive ?? false);
                    }

                    // Disposing these events while a thread is still alive makes its next use of
                    // them throw ObjectDisposedException, which the thread procedures catch and
                    // trace as a lost connection.
                    _newPacketReceivedEvent.Dispose();
                    _abortConnection.Dispose();
                    _enableConnectionEvent.Dispose();
                }

                if (_synchronizedPacketReceiverQueue != null)
                {
                    _synchronizedPacketReceiverQueue.Dispose();
                    _synchronizedPacketReceiverQueue = null;
                }

                _disposed = true;
            }
        }
    }
}
