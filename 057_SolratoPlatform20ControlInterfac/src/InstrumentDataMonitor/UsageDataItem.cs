/*
 * Instrument usage value as an integer, typed by UsageDataType; the key, timestamp and update
 * index are held by the base item.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor
{
    public class UsageDataItem : InstrumentDataItem
    {
        public int Value { get; }
        public UsageDataType DataType { get; }

        public UsageDataItem(string key, int value, UsageDataType dataType, System.DateTime timestamp, long updateIndex) :
            base(key, timestamp, updateIndex)
        {
            Value = value;
            DataType = dataType;
        }
    }
}
