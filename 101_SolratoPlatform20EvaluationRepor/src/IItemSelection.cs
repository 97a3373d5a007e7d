/*
 * Single-selection contract: tests whether an item is current, or makes it current.
 */
namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public interface IItemSelection
    {
        bool IsSelected(object item);
        void SelectItem(object item);
    }
}
