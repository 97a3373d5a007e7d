/*
 * Queued packet carrying one text output line. Relaying calls HandleOutput on the destination,
 * while a disposed destination gets the line traced in pruned form and dropped.
 */
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    internal class SynchronizedOutputPacket : SynchronizedPacketBase
    {
        public string Output { get; }

        public SynchronizedOutputPacket(Internal.IPacketReceiver destination, int linkId, string output) : base(destination, linkId)
        {
            Output = output;
        }

        public override void RelayPacketToClient()
        {
            if (Destination.IsDisposed)
            {
                MyTrace.ReplyThread.WriteLine(LinkId, "Synchronized reciever disposed, drop output: {0}", MyTrace.PruneMultiline(Output));
                return;
            }

            Destination.HandleOutput(Output);
        }

        /// <summary>
        /// Traced in full, unlike the pruned drop message.
        /// </summary>
        public override string TraceOutput => "Output> " + Output;
    }
}
