/*
 * Records audit actions into a shared log model only while two conditions both hold: the procedure
 * was marked as GxP published at construction, and logging has not been switched off.
 * DisableLogging and EnableLogging toggle only the second condition. Actions added while logging
 * is off are dropped; they are not queued for later.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public class AuditTrailLogger : IAuditTrailLogger
    {
        private readonly bool _isGxPPublishedProcedure;

        public AuditTrailLogModel AuditTrailLog { get; }

        /// <summary>
        /// Logging starts enabled, so a GxP logger records from the moment it is constructed.
        /// </summary>
        private bool _enabled = true;

        public AuditTrailLogger(AuditTrailLogModel auditTrailLog, bool isGxPPublishedProcedure)
        {
            AuditTrailLog = auditTrailLog;
            this._isGxPPublishedProcedure = isGxPPublishedProcedure;
        }

        public bool IsLoggerActive()
        {
            return this._isGxPPublishedProcedure && _enabled;
        }

        public void AddLogEntry(string action)
        {
            if (IsLoggerActive())
            {
                AuditTrailLog.AddLogEntry(action);
            }
        }

        /// <summary>
        /// Entries are sorted by ActionDate on every read. OrderBy is stable, so entries with equal
        /// timestamps keep their insertion order.
        /// </summary>
        public IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries => AuditTrailLog.LogEntries.OrderBy(e => e.ActionDate);

        public void EnableLogging()
        {
            _enabled = true;
        }

        public void DisableLogging()
        {
            _enabled = false;
        }
    }
}
