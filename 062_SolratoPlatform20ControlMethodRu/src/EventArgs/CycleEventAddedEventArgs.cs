/*
 * Passes the cycle events added in one batch to handlers as a read-only view of the given array.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CycleEventAddedEventArgs : CycleBaseEventArgs
    {
        private readonly CycleEvent[] _events;

        public IReadOnlyList<CycleEvent> Events => _events;

        public CycleEventAddedEventArgs(CycleEvent[] events)
        {
            _events = events;
        }
    }
}
