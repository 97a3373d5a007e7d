/*
 * Holds the audit trail entries for a save, fixed at construction, and the comment to store with
 * that save, which callers can set.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public class SaveWithAuditTrailModel
    {
        public SaveWithAuditTrailModel(IEnumerable<AuditTrailLogEntryModel> auditTrailEntries)
        {
            AuditTrailEntries = auditTrailEntries;
        }

        public IEnumerable<AuditTrailLogEntryModel> AuditTrailEntries { get; }
        public string Comment { get; set; }
    }
}
