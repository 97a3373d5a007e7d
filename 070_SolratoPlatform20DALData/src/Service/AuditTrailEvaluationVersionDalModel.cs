/*
 * Holds the audit record of one evaluation version: its number, when and by whom it was modified,
 * its comment, and a sequence of entries that each pair an action text with its date. All values
 * come in through the constructors.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public class AuditTrailEvaluationVersionDalModel
    {
        public AuditTrailEvaluationVersionDalModel(int evaluationVersionNumber, DateTimeOffset modifiedDate, SolratoUser modifiedBy, string versionComment, IEnumerable<AuditTrailEntryDalModel> auditTrailEntries)
        {
            EvaluationVersionNumber = evaluationVersionNumber;
            ModifiedDate = modifiedDate;
            ModifiedBy = modifiedBy;
            VersionComment = versionComment;
            AuditTrailEntries = auditTrailEntries;
        }
        public int EvaluationVersionNumber { get; }
        /// <summary>
        /// Only the modification date and user can be changed after construction; every other value
        /// is read-only.
        /// </summary>
        public DateTimeOffset  ModifiedDate { get; set; }
        public SolratoUser ModifiedBy { get; set; }
        public string VersionComment { get; }
        public IEnumerable<AuditTrailEntryDalModel> AuditTrailEntries { get; }
    }

    public class AuditTrailEntryDalModel
    {
        public AuditTrailEntryDalModel(DateTimeOffset actionDate, string action)
        {
            ActionDate = actionDate;
            Action = action;
        }
        public DateTimeOffset ActionDate { get; }
        public string Action { get; }
    }
}
