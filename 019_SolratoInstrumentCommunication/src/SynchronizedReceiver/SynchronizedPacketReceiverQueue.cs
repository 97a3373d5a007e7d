using System;
using System.Collections.Concurrent;
using System.Threading;

using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    /// <summary>
    /// Synchronizes packet delivery to the client input packet receiver
    ///
    /// On packet receive from the instrument it will be queued in a thread safe queue
    /// On the relay thread, packets are dequeued and delivered to the client
    /// </summary>
    class SynchronizedPacketReceiverQueue : ISynchronizedPacketReceiverQueue
    {
        /// <summary>
        /// AddPacket blocks at most 10 s per packet; on timeout the packet is traced as an error
        /// and lost.
        /// </summary>
        private const int AddPacketTimeoutMilliseconds = 10000;
        private const long SlowReplyThresholdMilliseconds = 2500;

        private CancellationToken _cancellationToken;

        /// <summary>
        /// Queue of SynchronizedPacketBase typed items
        /// </summary>
        private readonly BlockingCollection<SynchronizedPacketBase> _packetQueue = new BlockingCollection<SynchronizedPacketBase>();

        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Dedicated thread that will be used to relay messages to client
        /// </summary>
        private Thread _relayThread;

        /// <summary>
        /// Collects statistical information about response processing in clients
        /// </summary>
        public RelayLogger RelayLogger { get; } = new RelayLogger();

        /// <summary>
        /// Constructs the packet receiver
        /// </summary>
        public SynchronizedPacketReceiverQueue()
        {
            _cancellationToken = _cancellationTokenSource.Token;
            StartInstrumentPacketRelayThread();
        }

        public int Count => _packetQueue.Count;

        /// <summary>
        /// Becomes true once the relay thread has ended, which happens after cancellation or a
        /// fatal exception.
        /// </summary>
        public bool IsDisposed => _relayThread?.IsAlive == false;

        private Action<Exception> _unhandledExceptionHandler;

        /// <summary>
        /// Installs a log message method for reporting exceptions if we failed to deliver the packet to the client
        /// </summary>
        public void InstallUnhandledExceptionHandler(Action<Exception> unhandledExceptionHandler)
        {
            _unhandledExceptionHandler = unhandledExceptionHandler;
        }

        /// <summary>
        /// Adds a packet to be handled by the receiving client
        /// </summary>
        /// <param name="packet">Packet to be delivered to the client</param>
        public void AddPacket(SynchronizedPacketBase packet)
        {
            // The lock makes adds and the disposal in BackgroundDispose exclusive; a null token
            // source means the queue is closed, so the packet is silently dropped.
            lock (this)
            {
                if (_cancellationTokenSource == null)
                {
                    return;
                }

                if (MyTrace.ReplyThread.IsEnabled)
                {
                    MyTrace.ReplyThread.WriteLine("Add #{0}>{1}", _packetQueue.Count + 1, packet.TraceOutput);
                }

                // The size is recorded before the add, counting the new packet, even if the add
                // then fails.
                RelayLogger.UpdateQueueSize(_packetQueue.Count + 1);

                try
                {
                    if (!_packetQueue.TryAdd(packet, AddPacketTimeoutMilliseconds, _cancellationToken))
                    {
                        MyTrace.ReplyThread.ErrorWriteLine(TraceId.FailedToQueuePacket, "Failed to add synchronized packet, queue size={0}", _packetQueue.Count);
                    }
                }
                catch (OperationCanceledException)
                {
                    // This can happen
                }
            }
        }

        /// <summary>
        /// Starts the message relay thread
        /// </summary>
        private void StartInstrumentPacketRelayThread()
        {
            _relayThread = new Thread(SynchronizedPacketRelayThreadProcedure);
            _relayThread.IsBackground = true;
            _relayThread.Name = @"Instrument-SynchronizedPacketRelay";
            _relayThread.Start();
            MyTrace.ReplyThread.WriteLine("Synchronized packet relay thread id: 0x{0:x}", _relayThread.ManagedThreadId);
        }

        /// <summary>
        /// Hidden from the debugger so exceptions from client handlers do not stop in this thread
        /// procedure.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode, System.Diagnostics.DebuggerHidden]
        private void SynchronizedPacketRelayThreadProcedure()
        {
            MyTrace.ReplyThread.WriteLine("->SynchronizedPacketRelayThreadProcedure: 0x{0:x}", Thread.CurrentThread.ManagedThreadId);
            try
            {
                RelayPacketLoop();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                OnUnhandledException(ex);
            }
            finally
            {
                // Always releases the queue and token source when the thread ends, so later
                // AddPacket calls return without adding.
                BackgroundDispose();
                MyTrace.ReplyThread.WriteLine("<-SynchronizedPacketRelayThreadProcedure: 0x{0:x}", Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Delivers packets one at a time in queue order; a slow client handler delays every packet
        /// behind it.
        /// </summary>
        private void RelayPacketLoop()
        {
            try
            {
                while (!_cancellationToken.IsCancellationRequested)
                {
                    var packet = _packetQueue.Take(_cancellationToken);
                    RelayPacket(packet);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void RelayPacket(SynchronizedPacketBase packet)
        {
            if (MyTrace.ReplyThread.IsEnabled)
            {
                MyTrace.ReplyThread.WriteLine("Relay #{0}>{1}", _packetQueue.Count, packet.TraceOutput);
            }

            // An exception from a client handler is reported and the loop keeps running, so one
            // bad packet does not stop delivery.
            try
            {
                RelayLogger.BeginRelay();
                packet.RelayPacketToClient();
            }
            catch (Exception ex)
            {
                OnUnhandledException(ex);
            }

            // EndRelay runs even after an exception, so the stopwatch stops and the counters stay
            // paired.
            long elapsedMilliseconds = RelayLogger.EndRelay(packet.Destination);

            // Indicate if processing this package took too long
            if (elapsedMilliseconds > SlowReplyThresholdMilliseconds)
            {
                if (MyTrace.Status.IsEnabled)
                {
                    MyTrace.Status.WriteLine(
                        "Slow reply handling {0}s - packet: {1}, blocked by: {2}, command: {3}", elapsedMilliseconds / 1000, packet, packet.Destination.DebugOrigin, packet.Destination.DebugLastCommandLine);
                }
            }
        }

        private void OnUnhandledException(Exception exception)
        {
            var handler = _unhandledExceptionHandler;
            handler?.Invoke(exception);

            // The trace is the fallback only when no handler is installed.
            if (handler == null)
            {
                MyTrace.Error.WriteLine(TraceId.SynchronizedPacketRelayClientExceptionInfo, "Unhandled exception: {0}", exception);
            }
        }

        private void BackgroundDispose()
        {
            lock (this)
            {
                _packetQueue?.Dispose();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Only cancels; the relay thread does the actual disposal as it exits, so the queue is
        /// never disposed under a running Take.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (this)
            {
                _cancellationTokenSource?.Cancel();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~SynchronizedPacketReceiverQueue()
        {
            Dispose(false);
        }
    }
}
