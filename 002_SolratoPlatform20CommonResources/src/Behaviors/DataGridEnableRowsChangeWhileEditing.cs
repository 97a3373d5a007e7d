using Microsoft.Xaml.Behaviors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// Listens to the TABulator, to detect if the focus is leaving the current row (because the row is being removed).
/// If so, we focus the same cell on the row that was being edited.
/// </summary>
public class DataGridEnableRowsChangeWhileEditing : Behavior<DataGrid>
{
  // to check if it was us, or someone else who changed the focus.
  private bool _reentrancyFlag;

  /// <summary>
  /// Row index captured when a cell enters edit mode; -1 means no edit has started, and GetRow
  /// returns null for it.
  /// </summary>
  private int _expectedRow = -1;
  private bool _isEditing;

  protected override void OnAttached()
  {
    base.OnAttached();
    AssociatedObject.PreparingCellForEdit += OnEditStart;
    AssociatedObject.PreviewKeyDown += OnKeyDown;
    AssociatedObject.CurrentCellChanged += CellChanged;
    AssociatedObject.CellEditEnding += CheckForChangedRows;
  }

  protected override void OnDetaching()
  {
    AssociatedObject.PreparingCellForEdit -= OnEditStart;
    AssociatedObject.PreviewKeyDown -= OnKeyDown;
    AssociatedObject.CurrentCellChanged -= CellChanged;
    AssociatedObject.CellEditEnding -= CheckForChangedRows;
    base.OnDetaching();
  }

  /// <summary>
  /// If the current cell changes, we are not editing anymore.
  /// </summary>
  private void CellChanged(object sender, EventArgs e)
  {
    _isEditing = false;
  }

  /// <summary>
  /// Hook KeyDown on tab for cell specifically.
  /// </summary>
  private void OnKeyDown(object sender, KeyEventArgs e)
  {
    if (e.Key != Key.Tab || !_isEditing)
    {
      return;
    }

    // Capture the row before committing, because the commit can move or re-sort the edited item
    // and change the current cell.
    int oldCell = _expectedRow;

    AssociatedObject.CommitEdit(DataGridEditingUnit.Cell, exitEditingMode: false);

    // IndexOf returns -1 when the current item is no longer in Items, which also counts as a
    // changed row.
    int newCell = AssociatedObject.Items.IndexOf(AssociatedObject.CurrentCell.Item);

    if (oldCell != newCell)
    {
      // Focus the same column in the originally edited row index so Tab does not follow the moved
      // item.
      DataGridCell cell = GetCell(oldCell, AssociatedObject.Columns.IndexOf(AssociatedObject.CurrentCell.Column));

      if (cell?.IsTabStop == true)
      {
        cell.Focus();
      }
    }
  }

  /// <summary>
  /// In @CheckForChangedRows we require to now what the current row was, before the change.
  /// </summary>
  private void OnEditStart(object sender, DataGridPreparingCellForEditEventArgs e)
  {
    _isEditing = true;
    _expectedRow = e.Row.GetIndex();
  }

  /// <summary>
  /// If the current row changes while editing a cell, we focus the cell of the same column in the row
  /// that was being edited.
  /// </summary>
  private void CheckForChangedRows(object sender, DataGridCellEditEndingEventArgs e)
  {
    _isEditing = false;
    // The flag stops a nested CellEditEnding, raised by the Focus call below, from redirecting
    // focus a second time.
    if (_reentrancyFlag || _expectedRow == e.Row.GetIndex())
    {
      return;
    }

    _reentrancyFlag = true;

    DataGridCell cell = GetCell(_expectedRow, AssociatedObject.Columns.IndexOf(e.Column));
    if (cell?.IsTabStop == true)
    {
      cell.Focus();
    }

    _reentrancyFlag = false;
  }

  /// <summary>
  /// Workaround style hacking for the cell not ready yet case, ugly as sin.
  /// Will return the cell for a given row and column, even if the the cells are not generated yet.
  /// </summary>
  private DataGridCell GetCell(int row, int column)
  {
    DataGridRow dataGridRow = GetRow(row);
    if (dataGridRow != null)
    {
      // Guard before indexing Columns, since Columns[column] is used for scrolling below.
      if (column < 0 || AssociatedObject.Columns.Count <= column)
      {
        return null;
      }

      DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(dataGridRow);
      if (presenter == null)
      {
        return null;
      }

      DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
      if (cell == null)
      {
        // A null container means the cell is virtualized; scrolling it into view realizes it so
        // the second lookup can succeed, though it may still be null.
        AssociatedObject.ScrollIntoView(dataGridRow.Item, AssociatedObject.Columns[column]);
        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
      }

      return cell;
    }

    return null;
  }

  /// <summary>
  /// This is used when trying to focus a new row.
  /// </summary>
  private DataGridRow GetRow(int index)
  {
    if (index < 0 || AssociatedObject.Items.Count <= index)
    {
      return null;
    }

    DataGridRow row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);
    if (row == null)
    {
      // Rows outside the viewport have no container until scrolled into view.
      AssociatedObject.ScrollIntoView(AssociatedObject.Items[index]);
      row = (DataGridRow)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);
    }

    return row;
  }

  /// <summary>
  /// Depth-first search that returns the first visual descendant of type T, or default when none
  /// exists.
  /// </summary>
  private static T GetVisualChild<T>(Visual parent) where T : Visual
  {
    T child = default(T);
    int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
    for (int i = 0; i < childrenCount; i++)
    {
      Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
      child = v as T;
      if (child == null)
      {
        child = GetVisualChild<T>(v);
      }

      if (child != null)
      {
        break;
      }
    }

    return child;
  }
}
