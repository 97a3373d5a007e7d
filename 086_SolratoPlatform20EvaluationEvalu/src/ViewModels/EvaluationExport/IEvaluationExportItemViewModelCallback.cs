/*
 * Notifies the owner when an export item is selected, or when its inclusion or error state
 * changes.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport
{
    public interface IEvaluationExportItemViewModelCallback
    {
        void ItemSelected(EvaluationExportItemViewModel item);
        void ItemIncludedChanged();
        void HasErrorsChanged();
    }
}
