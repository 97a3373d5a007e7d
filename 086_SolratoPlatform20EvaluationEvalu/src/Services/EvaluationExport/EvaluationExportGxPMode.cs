namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    /// <summary>
    /// Signifies whether the evaluation export should be created in GxP mode.
    /// </summary>
    public class EvaluationExportGxPMode
    {
        public bool IsGxPMode { get; }
        public EvaluationExportGxPMode(bool isGxPMode)
        {
            IsGxPMode = isGxPMode;
        }
    }
}
