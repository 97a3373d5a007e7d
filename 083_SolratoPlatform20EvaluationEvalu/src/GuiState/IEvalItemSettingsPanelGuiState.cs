namespace Solrato.Platform20.Evaluation.EvaluationManagement.GuiState
{
    /// <summary>
    /// Interface for evaluation items supporting the settings panel
    /// </summary>
    public interface IEvalItemSettingsPanelGuiState
    {
        /// <summary>
        /// Whether the item's settings panel is shown.
        /// </summary>
        bool IsSettingsVisible { get; set; }
    }
}
