/*
 * Tests and sets which item, passed as object, is selected.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public interface IItemSelection
    {
        bool IsSelected(object item);
        void SelectItem(object item);
    }
}
