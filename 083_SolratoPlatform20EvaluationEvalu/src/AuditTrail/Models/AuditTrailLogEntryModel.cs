/*
 * Immutable record of one audit action text, stamped with the local time and offset when
 * constructed.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Models
{
    public class AuditTrailLogEntryModel
    {
        public AuditTrailLogEntryModel(string action)
        {
            this.ActionDate = DateTime.Now;
            Action = action;
        }

        public DateTimeOffset ActionDate { get; }
        public string Action { get; }
    }
}
