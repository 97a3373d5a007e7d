/*
 * Queued packet carrying a connection state change. Relaying it calls HandleConnectionStateChanged
 * on the destination; a disposed destination only gets the state traced and the packet is dropped.
 */
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    internal class SynchronizedConnectionStateChangedPacket : SynchronizedPacketBase
    {
        public ConnectionStateChangedEventArgs ConnectionStateChanged { get; }

        public SynchronizedConnectionStateChangedPacket(Internal.IPacketReceiver destination, int linkId, ConnectionStateChangedEventArgs connectionStateChanged) : base(destination, linkId)
        {
            ConnectionStateChanged = connectionStateChanged;
        }

        public override void RelayPacketToClient()
        {
            if (Destination.IsDisposed)
            {
                MyTrace.ReplyThread.WriteLine(LinkId, "Synchronized reciever disposed, drop connection state changed: {0}", ConnectionStateChanged.State);
                return;
            }

            // directCall is false here; with a SynchronizedPacketReceiver as destination, that
            // would queue the change again instead of handling it directly.
            Destination.HandleConnectionStateChanged(false, ConnectionStateChanged);
        }

        public override string TraceOutput => $"ConnectionState> {ConnectionStateChanged.State}";
    }
}
