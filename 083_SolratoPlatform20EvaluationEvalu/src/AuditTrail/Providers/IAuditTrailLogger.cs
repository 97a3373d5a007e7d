/*
 * Contract for an audit action logger whose recording can be switched on and off, and whose
 * collected entries, and the log holding them, can be read back.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers
{
    public interface IAuditTrailLogger
    {
        bool IsLoggerActive();
        void AddLogEntry(string action);

        AuditTrailLogModel AuditTrailLog { get; }
        IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries { get; }

        void EnableLogging();
        void DisableLogging();
    }
}
