/*
 * Notifies the owner that the selected result columns have changed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public interface IColumnSelectionCallback
    {
        void SelectedColumnsChanged();
    }
}
