namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    using System;

    /// <summary>
    /// Base class for evaluation export items.
    /// </summary>
    public abstract class EvaluationExportBaseEntity
    {
        /// <summary>
        /// Gets or sets the evaluation export item entity identifier
        /// </summary>
        public System.Guid ItemId { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is included.
        /// </summary>
        public bool IsIncluded { get; set; }
    }
}
