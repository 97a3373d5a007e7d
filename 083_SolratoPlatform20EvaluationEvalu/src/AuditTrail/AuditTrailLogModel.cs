/*
 * Wraps a list of audit entries. It appends new entries built from action text and can clear them
 * all. The list passed in is stored, not copied, so whoever created it sees every change.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class AuditTrailLogModel
    {
        private readonly List<AuditTrailLogEntryModel> _logEntries;

        public AuditTrailLogModel(List<AuditTrailLogEntryModel> auditTrailLogEntries)
        {
            _logEntries = auditTrailLogEntries;
        }

        public IEnumerable<AuditTrailLogEntryModel> LogEntries => _logEntries;

        public void AddLogEntry(string action)
        {
            _logEntries.Add(new AuditTrailLogEntryModel(action));
        }

        public void Clear() => _logEntries.Clear();
    }
}
