/*
 * Immutable record of one audited action, stamped when constructed with the current local time
 * converted to an offset.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail
{
    public class AuditTrailLogEntryModel
    {
        public AuditTrailLogEntryModel(string action)
        {
            ActionDate = DateTime.Now;
            Action = action;
        }

        public DateTimeOffset ActionDate { get; }

        public string Action { get; }
    }
}
