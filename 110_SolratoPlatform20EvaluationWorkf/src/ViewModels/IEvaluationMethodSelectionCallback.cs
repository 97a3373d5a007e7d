/*
 * Notifications for a request to open a method and for a change of method tab.
 */
namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public interface IEvaluationMethodSelectionCallback
    {
        void OpenMethodRequested();
        void MethodTabChanged();
    }
}
