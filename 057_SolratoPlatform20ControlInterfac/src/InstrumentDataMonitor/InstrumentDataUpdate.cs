/*
 * Snapshot of monitored values with the last update index. The input is copied into a new list, so
 * later changes to the source do not appear.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor
{
    public class InstrumentDataUpdate<T>
    {
        public IReadOnlyList<T> Values { get; }
        public long LastUpdateIndex { get; }

        public InstrumentDataUpdate(IEnumerable<T> snapshot, long lastUpdateIndex)
        {
            Values = snapshot.ToList();
            LastUpdateIndex = lastUpdateIndex;
        }
    }
}
