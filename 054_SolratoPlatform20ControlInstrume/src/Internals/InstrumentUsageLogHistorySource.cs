/*
 * Backup source for the usage log's date history. The lock on the log makes formatting and
 * clearing DirtyHistory a single step relative to TryParseAndAdd, which locks the same object.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal class InstrumentUsageLogHistorySource : IBackupSource
    {
        private readonly InstrumentUsageLog _usageLog;

        public InstrumentUsageLogHistorySource(InstrumentUsageLog usageLog)
        {
            _usageLog = usageLog;
        }

        public bool Dirty => _usageLog.DirtyHistory;

        public string GetBackupData()
        {
            lock (_usageLog)
            {
                var result = _usageLog.GetInstrumentFormattedUsageHistory();
                _usageLog.DirtyHistory = false;
                return result;
            }
        }
    }
}
