// Joins the two audit trail logger versions of EvaluationManagement: the evaluation uses the
// Providers logger, while the item factories and the variable editor take the older interface.
// Entries written by the items go to the evaluation's logger.
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;

namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    internal sealed class AuditTrailLoggerAdapter : IAuditTrailLogger
    {
        private readonly EvaluationManagement.AuditTrail.Providers.IAuditTrailLogger _logger;

        public AuditTrailLoggerAdapter(EvaluationManagement.AuditTrail.Providers.IAuditTrailLogger logger)
        {
            _logger = logger;
        }

        public void AddLogEntry(string action) => _logger.AddLogEntry(action);

        // The log is read and cleared through the evaluation's own logger only.
        public AuditTrailLogModel AuditTrailLog => throw new NotSupportedException();

        public IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries => throw new NotSupportedException();

        public void ClearAuditTrailLog() => throw new NotSupportedException();
    }
}
