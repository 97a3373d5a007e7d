/*
 * Base for monitored instrument values: a key, the time the value was recorded and an update
 * index, all fixed at construction.
 */
using System;

namespace Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor
{
    public class InstrumentDataItem
    {
        public string Key { get; }
        public DateTime Timestamp { get; }
        public long UpdateIndex { get; }

        public InstrumentDataItem(string key, DateTime timestamp, long updateIndex)
        {
            Key = key;
            Timestamp = timestamp;
            UpdateIndex = updateIndex;
        }
    }
}
