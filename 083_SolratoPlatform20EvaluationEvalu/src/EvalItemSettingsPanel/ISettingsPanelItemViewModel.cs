/*
 * Describes a settings panel item: its title and visibility, and whether it can expand and is
 * currently expanded.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel
{
    public interface ISettingsPanelItemViewModel
    {
        string Title { get; }
        bool IsExpandable { get; }
        bool IsExpanded { get; set; }
        bool IsVisible { get; }
    }
}
