/*
 * Backup source for the usage log's current values. GetBackupData locks the log itself, so
 * formatting and clearing DirtyCurrentState happen together and no concurrent add can slip between
 * them.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    internal class InstrumentUsageLogCurrentStateSource : IBackupSource
    {
        private readonly InstrumentUsageLog _usageLog;

        public InstrumentUsageLogCurrentStateSource(InstrumentUsageLog usageLog)
        {
            _usageLog = usageLog;
        }

        public bool Dirty => _usageLog.DirtyCurrentState;

        public string GetBackupData()
        {
            lock (_usageLog)
            {
                var result = _usageLog.GetInstrumentFormattedUsageData();
                _usageLog.DirtyCurrentState = false;
                return result;
            }
        }
    }
}
