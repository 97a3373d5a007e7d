using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Internal;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    /// <summary>
    /// Synchronizes packets on the destination receiver thread
    /// </summary>
    internal class SynchronizedPacketReceiver : IPacketReceiver
    {
        private readonly IPacketReceiver _destination;
        private readonly ISynchronizedPacketReceiverQueue _synchronizedPacketReceiverQueue;

        /// <summary>
        /// Initializes the packet receiver with the destination packet receiver
        /// </summary>
        /// <param name="destination">Inner packet receiver</param>
        /// <param name="synchronizedPacketReceiverQueue">Queue that handles synchronizing and delivering messages</param>
        public SynchronizedPacketReceiver(IPacketReceiver destination, ISynchronizedPacketReceiverQueue synchronizedPacketReceiverQueue)
        {
            _destination = destination;
            _synchronizedPacketReceiverQueue = synchronizedPacketReceiverQueue;
        }

        /// <summary>
        /// Set the link id for the packet given to the relay for syncronized handling
        /// </summary>
        public int LinkId { get; set; }

        /// <summary>
        /// Queries if the link is disposed
        /// </summary>
        public bool IsDisposed => _synchronizedPacketReceiverQueue.IsDisposed || _destination.IsDisposed;

        /// <summary>
        /// Queue the output packet for relaying on a dedicated thread
        /// </summary>
        /// <param name="line"></param>
        public void HandleOutput(string line)
        {
            _synchronizedPacketReceiverQueue.AddPacket(new SynchronizedOutputPacket(_destination, LinkId, line));
        }

        /// <summary>
        /// Queue the binary packet for relaying on a dedicated thread
        /// </summary>
        public void HandleBinaryOutput(int id, byte[] data)
        {
            _synchronizedPacketReceiverQueue.AddPacket(new SynchronizedBinaryOutputPacket(_destination, LinkId, id, data));
        }

        /// <summary>
        /// Queue the ready event packet for delivering on a dedicated thread
        /// </summary>
        public void HandleReady(bool directCall, ExitCode exitCode)
        {
            // A direct call bypasses the queue and runs on the caller's thread, so it can overtake
            // packets already queued.
            if (directCall)
            {
                _destination.HandleReady(true, exitCode);
                return;
            }

            _synchronizedPacketReceiverQueue.AddPacket(new SynchronizedReadyPacket(_destination, LinkId, exitCode));
        }

        /// <summary>
        /// Queue the connection state changed packet for delivering on a dedicated thread
        /// </summary>
        public void HandleConnectionStateChanged(bool directCall, ConnectionStateChangedEventArgs e)
        {
            if (directCall)
            {
                _destination.HandleConnectionStateChanged(directCall, e);
                return;
            }

            _synchronizedPacketReceiverQueue.AddPacket(new SynchronizedConnectionStateChangedPacket(_destination, LinkId, e));
        }

        /// <summary>
        /// Returns the debug origin of the inner packet receiver
        /// </summary>
        public Trace.DebugOrigin DebugOrigin => _destination.DebugOrigin;

        /// <summary>
        /// Returns the relay information from the relay logger of the queue
        /// </summary>
        public string DebugGetRelayInformation()
        {
            return _synchronizedPacketReceiverQueue.RelayLogger.DebugGetRelayInformation();
        }

        /// <summary>
        /// Reads DebugLastCommandLine from the inner packet receiver
        /// </summary>
        public string DebugLastCommandLine => _destination.DebugLastCommandLine;
    }
}
