/*
 * Base for packets delivered on the relay thread. Each keeps its destination receiver and link id,
 * overrides RelayPacketToClient to call one Handle method, and supplies TraceOutput, which
 * ToString returns for logging.
 */
using Solrato.InstrumentCommunication.Internal;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    internal abstract class SynchronizedPacketBase
    {
        public IPacketReceiver Destination { get; }
        public int LinkId { get; }
        public SynchronizedPacketBase(IPacketReceiver destination, int linkId)
        {
            Destination = destination;
            LinkId = linkId;
        }

        /// <summary>
        /// Invoke the HandleXxx methods on the packet receiver
        /// </summary>
        public abstract void RelayPacketToClient();

        /// <summary>
        /// Debug output
        /// </summary>
        public override string ToString()
        {
            return TraceOutput;
        }

        public abstract string TraceOutput { get; }
    }
}
