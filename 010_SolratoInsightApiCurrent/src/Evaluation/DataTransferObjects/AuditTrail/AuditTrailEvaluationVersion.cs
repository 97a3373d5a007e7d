/*
 * One evaluation version in an audit trail, with its status, modification details, comment and
 * entries.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.AuditTrail
{
    public class AuditTrailEvaluationVersion
    {
        public AuditTrailEvaluationVersion()
        {
            // Starts with an empty entry list, so callers can add entries without a null check.
            AuditTrailEntries = new List<AuditTrailEntry>();
        }

        public int EvaluationVersionNumber { get; set; }
        public bool HasUnsavedChanges { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// The date is held as text, not as a date type.
        /// </summary>
        public string ModifiedDate { get; set; }
        public string ModifiedByFullName { get; set; }
        public string ModifiedByIdentityName { get; set; }
        public string VersionComment { get; set; }
        public List<AuditTrailEntry> AuditTrailEntries { get; set; }

    }
}
