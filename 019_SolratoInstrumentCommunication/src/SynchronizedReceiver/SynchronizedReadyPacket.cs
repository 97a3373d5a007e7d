/*
 * Queued packet carrying a ready exit code. Relaying calls HandleReady on the destination with
 * directCall false; a destination that is already disposed only gets the exit code traced.
 */
using Solrato.InstrumentCommunication.Internal;
using Solrato.InstrumentCommunication.Trace;

namespace Solrato.InstrumentCommunication.SynchronizedReceiver
{
    internal class SynchronizedReadyPacket : SynchronizedPacketBase
    {
        public ExitCode ExitCode { get; }

        public SynchronizedReadyPacket(IPacketReceiver destination, int linkId, ExitCode exitCode) : base(destination, linkId)
        {
            ExitCode = exitCode;
        }

        public override void RelayPacketToClient()
        {
            if (Destination.IsDisposed)
            {
                MyTrace.ReplyThread.WriteLine(LinkId, "Synchronized reciever disposed, drop ready packet: {0}", ExitCode);
                return;
            }

            Destination.HandleReady(false, ExitCode);
        }

        /// <summary>
        /// Trace text is "Ready&gt; " followed by the exit code's string form.
        /// </summary>
        public override string TraceOutput => $"Ready> {ExitCode}";
    }
}
