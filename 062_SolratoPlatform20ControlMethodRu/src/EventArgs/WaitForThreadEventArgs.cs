/*
 * Carries a caller-supplied ManualResetEvent to handlers, giving both sides a shared signal that a
 * message was received.
 */
using System;
using System.Threading;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class WaitForThreadEventArgs : System.EventArgs
    {
        public ManualResetEvent MessageReceivedEvent { get; }

        public WaitForThreadEventArgs(ManualResetEvent receivedEvent)
        {
            MessageReceivedEvent = receivedEvent;
        }
    }
}
