/*
 * Reports changes to the shown columns and to the visible classifications in the result table.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public interface IResultTableCallback
    {
        void ShownColumnsChanged();
        void VisibleClassificationsChanged();
    }
}
