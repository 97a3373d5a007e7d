/*
 * Contract for an audit logger: add an action, reach the backing log model, read its entries and
 * clear them.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public interface IAuditTrailLogger
    {
        void AddLogEntry(string action);

        AuditTrailLogModel AuditTrailLog { get; }

        IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries { get; }

        void ClearAuditTrailLog();
    }
}
