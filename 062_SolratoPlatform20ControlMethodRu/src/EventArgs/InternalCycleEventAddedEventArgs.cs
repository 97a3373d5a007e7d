using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for indicating the client that a cycle event has been encountered
    /// </summary>
    internal class InternalCycleEventAddedEventArgs : System.EventArgs
    {
        #region Edit Properties

        /// <summary>
        /// Carries a single cycle event and is set only by the constructor.
        /// </summary>
        public CycleEvent Event { get; private set; }

        #endregion Edit Properties

        /// <summary>
        /// Provided methodData and dataSlot must be created by the client, and not directly passed on when 
        /// forwarding events from other threads.
        /// </summary>
        public InternalCycleEventAddedEventArgs(CycleEvent cycleEvent)
        {
            Event = cycleEvent;
        }
    }
}
