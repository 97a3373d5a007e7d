/*
 * Event args carrying a single MethodBurstReason, set in the constructor and read-only to outside
 * code.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    using System;

    public class MethodBurstNotificationEventArgs : EventArgs
    {
        public MethodBurstNotificationEventArgs(MethodBurstReason reason)
        {
            Reason = reason;
        }

        public MethodBurstReason Reason { get; private set; }
    }
}
