/*
 * Records actions into a log model only when built for a GxP published procedure; otherwise adds
 * are dropped silently. Readers get entries sorted by time stamp, and clearing empties the
 * underlying model.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class AuditTrailLogger: IAuditTrailLogger
    {
        private readonly bool _isGxPPublishedProcedure;

        private readonly AuditTrailLogModel _auditTrailLog;

        public AuditTrailLogger(AuditTrailLogModel auditTrailLog, bool isGxPPublishedProcedure)
        {
            _auditTrailLog = auditTrailLog;
            _isGxPPublishedProcedure = isGxPPublishedProcedure;
        }

        public void AddLogEntry(string action)
        {
            if (_isGxPPublishedProcedure)
            {
                _auditTrailLog.AddLogEntry(action);
            }
        }

        public AuditTrailLogModel AuditTrailLog => _auditTrailLog;

        /// <summary>
        /// OrderBy is deferred and stable, so each enumeration re-sorts the current list, and
        /// entries with equal time stamps keep their insertion order.
        /// </summary>
        public IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries => _auditTrailLog.LogEntries.OrderBy(e => e.ActionDate);

        public void ClearAuditTrailLog()
        {
            _auditTrailLog.Clear();
        }
    }
}
