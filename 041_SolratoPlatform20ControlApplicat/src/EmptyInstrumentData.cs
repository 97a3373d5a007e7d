/*
 * Supplies an IInstrumentData that holds no state and reports no data. It never claims to be fully
 * initialized, every collection or update it returns is a new empty list, and every text query
 * returns an empty string. Because nothing is stored, one shared instance can serve all callers
 * through Default.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;

namespace Solrato.Platform20.Control.ApplicationManagement
{
    class EmptyInstrumentData : IInstrumentData
    {
        public bool IsFullyInitialized => false;

        public IReadOnlyCollection<UsageDataItem> GetUsageData()
        {
            return new List<UsageDataItem>();
        }

        public IReadOnlyCollection<StatusDataItem> GetStatusData()
        {
            return new List<StatusDataItem>();
        }

        public InstrumentDataUpdate<UsageDataItem> GetUsageDataUpdate(long sinceUpdateIndex)
        {
            // Ignores sinceUpdateIndex and builds the update from a new empty list and 0, whatever
            // index the caller passes in.
            return new InstrumentDataUpdate<UsageDataItem>(new List<UsageDataItem>(), 0);
        }
        public InstrumentDataUpdate<StatusDataItem> GetStatusDataUpdate(long sinceUpdateIndex)
        {
            return new InstrumentDataUpdate<StatusDataItem>(new List<StatusDataItem>(), 0);
        }

        public string GetInstrumentErrorLog()
        {
            return "";
        }

        public string GetInstrumentConfig()
        {
            return "";
        }

        public string GetInstrumentFormattedUsageData()
        {
            return "";
        }

        public string GetInstrumentFormattedUsageHistory()
        {
            return "";
        }

        public static EmptyInstrumentData Default { get; } = new EmptyInstrumentData();
    }
}
