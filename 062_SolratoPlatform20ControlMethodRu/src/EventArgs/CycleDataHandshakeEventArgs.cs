/*
 * Carries a caller-supplied ManualResetEventSlim to cycle handlers, giving both sides a shared
 * signal for a data handshake.
 */
using System.Threading;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CycleDataHandshakeEventArgs : CycleBaseEventArgs
    {
        public ManualResetEventSlim DataReceivedEvent { get; }

        public CycleDataHandshakeEventArgs(ManualResetEventSlim dataReceivedEvent)
        {
            DataReceivedEvent = dataReceivedEvent;
        }
    }
}
