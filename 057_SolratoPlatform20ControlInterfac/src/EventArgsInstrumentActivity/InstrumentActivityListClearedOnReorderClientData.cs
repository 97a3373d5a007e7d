using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Client data carried by a list-cleared event during a reorder request. The request ID and
    /// item ID let a subscriber match the event to its own request and item. NewIndex is the target
    /// position, not an offset.
    /// </summary>
    public class InstrumentActivityListClearedOnReorderClientData
    {
        /// <summary>
        /// ID is used to match the event with a specific request object, because an exception can arise,
        /// if two reorder request occur after another.
        /// </summary>
        public Guid RequestId { get; private set; }

        /// <summary>
        /// This ID specifies the object for which the current request has been trigggered. It is required
        /// to match if the reordered item in the arguments of the reorder event is identical with the item
        /// of the current reorder event.
        /// </summary>
        public Guid ItemToMoveId { get; private set; }

        /// <summary>
        /// Initialize data for reorder instrument activity request
        /// </summary>
        /// <param name="requestId">ID is used to match the event with a specific request object, because an exception can arise,
        /// if two reorder request occur after another</param>
        /// <param name="itemToMoveId">This ID specifies the object for which the current request has been trigggered. It is required
        /// to match if the reordered item in the arguments of the reorder event is identical with the item
        /// of the current reorder event.</param>
        /// <param name="newIndex">New index for the reorder request</param>
        public InstrumentActivityListClearedOnReorderClientData(Guid requestId, Guid itemToMoveId, int newIndex)
        {
            // None of the values are checked. NewIndex is not checked against the list length, so
            // the consumer has to validate it.
            RequestId = requestId;
            ItemToMoveId = itemToMoveId;
            NewIndex = newIndex;
        }
        /// <summary>
        /// New Index, to be set after reorder of item.
        /// </summary>
        public int NewIndex { get; private set; }
    }
}
