/*
 * Keeps an evaluation's editable content: description, definition text with its version number,
 * creation and modification dates, the users who created and last changed it, and a comment to
 * attach to the next stored version. It carries its own RowVersion for concurrency handling. It
 * links to features and audit trail entries through collections that the constructor sets to empty
 * lists.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Working (draft) data of an evaluation; shares its key with the evaluation it belongs to.
    /// </summary>
    [Serializable]
    public class EvaluationData
    {
        public EvaluationData()
        {
            Features = new List<FeatureForEvaluation>();
            AuditTrailEvaluations = new List<AuditTrailEvaluation>();
        }

        public Guid EvaluationId { get; set; }
        public string Description { get; set; }
        public string Definition { get; set; }
        public int DefinitionVersion { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public DateTimeOffset ModifiedDate { get; set; }
        public byte[] RowVersion { get; set; }
        public string VersionDraftComment { get; set; }

        public virtual SolratoUser SolratoUserCreatedBy { get; set; }
        public virtual SolratoUser SolratoUserModifiedBy { get; set; }
        public virtual Version Version { get; set; }
        public virtual Evaluation Evaluation { get; set; }
        public virtual ICollection<FeatureForEvaluation> Features { get; set; }
        public virtual ICollection<AuditTrailEvaluation> AuditTrailEvaluations { get; set; }
    }
}
