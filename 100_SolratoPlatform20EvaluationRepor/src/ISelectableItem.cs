/*
 * Contract for items that report none, some or all selected, and select or clear everything.
 */
namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
  public interface ISelectableItem
  {
    SelectionState CurrentSelectionState();
    void SelectAll();
    void DeselectAll();
  }
}
