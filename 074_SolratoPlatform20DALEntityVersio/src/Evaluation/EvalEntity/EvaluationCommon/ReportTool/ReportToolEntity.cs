namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool
{
    /// <summary>
    /// Report Tool Entity. Handles all the report tool information
    /// </summary>
    public class ReportToolEntity
    {
        /// <summary>
        /// Gets or sets settings.
        /// </summary>
        public ReportToolSettingsEntity Settings { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether applySettingsAsMethod
        /// </summary>
        public bool ApplySettingsAsMethod { get; set; }
        /// <summary>
        /// Gets or sets methodPreview.
        /// </summary>
        public ReportToolMethodPreviewEntity MethodPreview { get; set; }
    }
}
