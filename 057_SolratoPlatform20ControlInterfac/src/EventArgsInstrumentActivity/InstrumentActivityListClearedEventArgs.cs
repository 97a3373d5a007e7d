using System;
using System.Diagnostics.CodeAnalysis;



namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// This event has no meaning for the overall state of an instrument and it should not be
    /// saved. Ownwer of the instrument activity queue will decide whenever items should be
    /// cleared from the queue.
    /// Attention: Never clear the queue because of an aborted run, because also other software
    /// running methods should support other components to clear their activities.
    /// </summary>
    public class InstrumentActivityListClearedEventArgs : EventArgs
    {
        /// <summary>
        /// Initialization of list cleared event
        /// </summary>
        /// <param name="reason">Reason of why the event was raised.</param>
        /// <param name="clientData">Optional client data that has no defined meaning for the publisher of the event,
        /// but is used to transfer additional information to the subscribers of the event.</param>
        public InstrumentActivityListClearedEventArgs(InstrumentActivityListClearReason reason, object clientData)
        {
            // Reason and ClientData have public setters, so any subscriber can change them before
            // later subscribers read them. ClientData can be an
            // InstrumentActivityListClearedOnReorderClientData when the list is cleared for a
            // reorder.
            Reason = reason;
            ClientData = clientData;
        }

        /// <summary>
        /// Reason of why the event was raised.
        /// </summary>
        public InstrumentActivityListClearReason Reason { get; set; }

        /// <summary>
        /// Optional client data that has no defined meaning for the publisher of the event,
        /// but is used to transfer additional information to the subscribers of the event.
        /// </summary>
        public object ClientData { get; set; }
    }
}
