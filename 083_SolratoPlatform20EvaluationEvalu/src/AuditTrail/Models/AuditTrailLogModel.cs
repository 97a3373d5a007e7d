/*
 * Keeps audit entries in insertion order: AddLogEntry appends a new time-stamped entry and Clear
 * empties the list. The list passed to the constructor is kept by reference, not copied, so its
 * owner sees every change, and LogEntries exposes that same live list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models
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
            this._logEntries.Add(new AuditTrailLogEntryModel(action));
        }

        public void Clear()
        {
            this._logEntries.Clear();
        }
    }
}
