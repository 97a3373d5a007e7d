/*
 * Lets blank settings check whether fit models are enabled and report expansion or selection
 * changes.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IBlankSettingsViewModelCallback
    {
        bool IsFitModelsEnabled { get; }
        void IsBlanksExpandedChanged(bool isExpanded);
        void SelectedBlankDefinitionChanged();
    }
}
