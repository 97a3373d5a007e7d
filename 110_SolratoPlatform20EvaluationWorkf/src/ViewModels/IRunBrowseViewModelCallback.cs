/*
 * Lets the run browser report selection changes, ask whether a method is selected and whether
 * opening is allowed, and request opening or navigation.
 */
namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public interface IRunBrowseViewModelCallback
    {
        void SelectedRunsChanged();
        bool IsEvaluationMethodSelected { get; }

        bool CanOpen();

        void OpenRequested();

        void NavigateToEvaluationTemplateBrowserRequested();
    }
}
