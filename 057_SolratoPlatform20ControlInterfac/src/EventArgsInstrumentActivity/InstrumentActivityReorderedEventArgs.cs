using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Argument for instrument activity list item reordered event
    /// </summary>
    /// <remarks>
    /// Specifies the new index rather than the offset in order
    /// to get consistent results, even if the list has changed. This class is used to
    /// generate an event <see cref="IInstrumentActivityQueue.OnInstrumentActivityItemReordered"/>.
    /// </remarks>
    public class InstrumentActivityReorderedEventArgs : System.EventArgs
    {
        /// <summary>
        /// List item moved
        /// </summary>
        public IInstrumentActivityQueuedRequest InstrumentActivity { get; private set; }

        /// <summary>
        /// New index of moved item
        /// </summary>
        public int NewIndex { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="activity"><see cref="InstrumentActivity"/></param>
        /// <param name="newIndex"><see cref="NewIndex"/></param>
        public InstrumentActivityReorderedEventArgs(IInstrumentActivityQueuedRequest activity, int newIndex)
        {
            // The index is an absolute target position, not a relative offset, so the result stays
            // the same even if the list changed before this event is handled. It is not checked
            // against the list bounds.
            InstrumentActivity = activity;
            NewIndex = newIndex;
        }
    }
}
