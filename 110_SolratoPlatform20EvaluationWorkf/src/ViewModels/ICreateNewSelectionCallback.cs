/*
 * A single notification raised when the selected method changes.
 */
namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public interface ICreateNewSelectionCallback
    {
        void SelectedMethodChanged();
    }
}
