/*
 * Models three-state selection: an item reports none, some or all selected, and can select or
 * clear everything at once.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public enum SelectionState
    {
        None,
        Some,
        All
    }

    public interface ISelectableItem
    {
        SelectionState CurrentSelectionState();
        void SelectAll();
        void DeselectAll();
    }
}
