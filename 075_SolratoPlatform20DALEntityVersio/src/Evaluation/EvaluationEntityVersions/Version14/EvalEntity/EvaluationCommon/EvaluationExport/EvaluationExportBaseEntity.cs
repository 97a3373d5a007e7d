using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Base of every export item. The concrete subtype is recorded when saved, so each one must be
    /// registered as a KnownType on EvaluationExportEntity.
    /// </summary>
    public abstract class EvaluationExportBaseEntity
    {
        public Guid ItemId { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is included.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is included; otherwise, <c>false</c>.
        /// </value>
        public bool IsIncluded { get; set; }
    }
}
