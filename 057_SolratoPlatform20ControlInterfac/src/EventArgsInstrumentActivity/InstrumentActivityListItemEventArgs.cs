using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;


namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Common class for list item events (added, removed, reordered)
    /// </summary>
    public class InstrumentActivityListItemEventArgs : System.EventArgs
    {
        /// <summary>
        /// List item of the instrument activity queue.
        /// </summary>
        public IInstrumentActivityQueuedRequest InstrumentActivityListItem { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="listItem"><see cref="InstrumentActivityListItem"/></param>
        public InstrumentActivityListItemEventArgs(IInstrumentActivityQueuedRequest listItem)
        {
            // Stores the queued request as given; it is shared with every subscriber.
            InstrumentActivityListItem = listItem;
        }
    }
}
