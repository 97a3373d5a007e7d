namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Model for a evaluation export settings group selection.
    /// </summary>
    public class EvaluationExportSettingsGroupSelectionEntity
    {
        /// <summary>
        /// Gets or sets the settings group key.
        /// </summary>
        public string GroupKey { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is included.
        /// </summary>
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is rejected in evaluation or not but included.
        /// </summary>
        public bool IsRejectedInEvaluation { get; set; }
    }
}
