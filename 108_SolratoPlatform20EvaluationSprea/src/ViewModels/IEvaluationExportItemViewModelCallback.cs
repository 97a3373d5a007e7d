/*
 * Lets an export item report selection, inclusion changes and error-state changes to its owner.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels
{
    public interface IEvaluationExportItemViewModelCallback
    {
        void ItemSelected(EvaluationExportItemViewModel item);
        void ItemIncludedChanged();
        void HasErrorsChanged();
    }
}
