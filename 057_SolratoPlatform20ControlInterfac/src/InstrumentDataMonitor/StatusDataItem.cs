/*
 * Instrument status value as text, typed by StatusDataType; the key, timestamp and update index
 * are kept in the base item.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor
{
    public class StatusDataItem : InstrumentDataItem
    {
        public string Value { get; }
        public StatusDataType DataType { get; }

        public StatusDataItem(string key, string value, StatusDataType dataType, System.DateTime timestamp, long updateIndex) :
            base(key, timestamp, updateIndex)
        {
            Value = value;
            DataType = dataType;
        }
    }
}
