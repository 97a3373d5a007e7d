/*
 * Internal callback for a change of the selected item and a request to open it.
 */
namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    internal interface IEvaluationSearchCallback
    {
        void SelectedItemChanged();
        void OpenItem();
    }
}
