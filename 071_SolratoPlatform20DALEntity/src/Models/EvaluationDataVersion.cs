/*
 * Keeps one saved copy of an evaluation's content: description, definition text with its version
 * number, creation and modification dates, the creating and modifying users, and a version
 * comment. Unlike EvaluationData it has no RowVersion. Its feature list and its two audit trail
 * collections, one of which holds per-version entries, are set to empty lists by the constructor,
 * so a newly built version can be filled without null checks.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// A stored (protected) version of an evaluation's data, keyed by evaluation and version number.
    /// </summary>
    [Serializable]
    public class EvaluationDataVersion
    {
        public EvaluationDataVersion()
        {
            Features = new List<FeatureForEvaluation>();
            AuditTrailEntrys = new List<AuditTrailEntry>();
            AuditTrailEvaluationVersions = new List<AuditTrailEvaluationVersion>();
        }

        public Guid EvaluationId { get; set; }
        public int VersionNumber { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public string VersionComment { get; set; }

        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual Version Version { get; set; }
        public virtual Evaluation Evaluation { get; set; }
        public virtual ICollection<FeatureForEvaluation> Features { get; set; }
        public virtual ICollection<AuditTrailEntry> AuditTrailEntrys { get; set; }
        public virtual ICollection<AuditTrailEvaluationVersion> AuditTrailEvaluationVersions { get; set; }
    }
}
