using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// This class allws you to add deletion to text based DataGrids to your WPF structure.
/// Pressing Delete while a cell is selected only removes the data in the selected cell(s), it does not remove the cell
/// itself.
///
/// Note found at http://stackoverflow.com/questions/11360642/deleting-contents-of-multiple-selected-cells-in-wpf-datagrid
/// </summary>
public class DataGridSelectionDeleteBehaviour : Behavior<DataGrid>
{
  protected override void OnAttached()
  {
    base.OnAttached();
    if (AssociatedObject != null)
    {
      // KeyUp is used, so the cells are cleared after the key is released.
      AssociatedObject.KeyUp += OnKeyDown;
    }
  }

  protected override void OnDetaching()
  {
    if (AssociatedObject != null)
    {
      AssociatedObject.KeyUp -= OnKeyDown;
    }

    base.OnDetaching();
  }

  private void OnKeyDown(object sender, KeyEventArgs e)
  {
    if (e.Key != Key.Delete)
    {
      return;
    }

    // The busy cursor is shown before the early returns below.
    BusyMouseCursor.Show();
    if (sender is not DataGrid dataGrid || dataGrid.SelectedCells == null)
    {
      return;
    }

    // Only realized rows are checked; any row in edit mode cancels the clear so the editor keeps
    // the Delete key.
    for (int rowIndex = 0; rowIndex < dataGrid.Items.Count; rowIndex++)
    {
      DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
      if (row != null && row.IsEditing)
      {
        return;
      }
    }

    foreach (DataGridCellInfo cell in dataGrid.SelectedCells)
    {
      // Let the column deal with it.
      cell.Column.OnPastingCellClipboardContent(cell.Item, "");
    }
  }
}
