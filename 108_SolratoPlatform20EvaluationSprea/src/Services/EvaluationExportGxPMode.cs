namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Exportable class to indicate whether to create a GxP report
    /// </summary>
    public class EvaluationExportGxPMode
    {
        /// <summary>
        /// Shows if in GxP mode or not
        /// </summary>
        public bool IsGxPMode { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="isGxPMode">Whether in GxP mode</param>
        public EvaluationExportGxPMode(bool isGxPMode)
        {
            // The value is fixed at construction, so one instance describes a whole export.
            IsGxPMode = isGxPMode;
        }
    }
}
