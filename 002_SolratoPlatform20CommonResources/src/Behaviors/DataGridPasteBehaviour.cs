using Microsoft.Xaml.Behaviors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.Common.Resources.Behaviors;

/// <summary>
/// Add behavior invoked by Ctrl+V to existing DataGrids.
/// Pastes text from the clipboard into the cells of the DataGrid, starting at the current selection.
///
/// However, this class also serves as the base for all paste functionality in the application.
/// Inherit from this class to specify how data from the clipboard should be translated to the data model.
///
/// In @Paste(DataGrid, IPasteWrapper) you can find the actual behavioral implementation of this behavior,
/// feel free to skip to there, if you want to fast forward.
/// </summary>
public class DataGridPasteBehaviour : Behavior<DataGrid>
{
  /// <summary>
  /// This is awkward, but to enable our clean separation of the data, this property exists.
  /// Use the PasteWrapper property to actually interact with this behavior.
  /// </summary>
  public static readonly DependencyProperty PasteWrapperProperty =
    DependencyProperty.Register(nameof(PasteWrapper),
      typeof(IPasteWrapper), typeof(DataGridPasteBehaviour), new PropertyMetadata(null));

  /// <summary>
  /// Command set on the DataGrid which triggers pasting.
  /// </summary>
  public static readonly DependencyProperty PasteCommandProperty =
    DependencyProperty.Register(nameof(PasteCommand),
      typeof(ICommand), typeof(DataGrid), new PropertyMetadata(null));

  /// <summary>
  /// Indicates if the paste behavior is disabled.
  /// </summary>
  public static readonly DependencyProperty DisabledProperty =
    DependencyProperty.Register(nameof(Disabled),
      typeof(bool), typeof(DataGridPasteBehaviour), new PropertyMetadata(false));

  /// <summary>
  /// use this to tell the behavior to paste multiple items
  /// </summary>
  public static readonly DependencyProperty AllowMultiPasteProperty =
    DependencyProperty.Register(nameof(AllowMultiPaste),
      typeof(bool), typeof(DataGridPasteBehaviour), new PropertyMetadata(true));

  public ICommand PasteCommand
  {
    get => (ICommand)GetValue(PasteCommandProperty);
    set => SetValue(PasteCommandProperty, value);
  }

  /// <summary>
  /// Returns true if paste behaviour is disabled.
  /// </summary>
  public bool Disabled
  {
    get => (bool)GetValue(DisabledProperty);
    set => SetValue(DisabledProperty, value);
  }

  public bool AllowMultiPaste
  {
    get => (bool)GetValue(AllowMultiPasteProperty);
    set => SetValue(AllowMultiPasteProperty, value);
  }

  /// <summary>
  /// With the PasteWrapper, we insert the logic that should be executed with the copied data into the DataGrid.
  /// It also allows us to specify the logic performed before and after pasting has concluded.
  /// </summary>
  public IPasteWrapper PasteWrapper
  {
    // Never returns null, so callers get a no-op wrapper when nothing is bound.
    get => (IPasteWrapper)GetValue(PasteWrapperProperty) ?? new NullWrapper();
    set => SetValue(PasteWrapperProperty, value);
  }

  protected override void OnAttached()
  {
    base.OnAttached();
    if (AssociatedObject != null)
    {
      AssociatedObject.PreviewKeyDown += OnKeyDownChanged;
      AssociatedObject.SetValue(PasteCommandProperty,
        new Commands.DelegateCommand(() => { Paste(AssociatedObject, PasteWrapper, AllowMultiPaste); }, CanPaste));
    }
  }

  protected override void OnDetaching()
  {
    if (AssociatedObject != null)
    {
      AssociatedObject.PreviewKeyDown -= OnKeyDownChanged;
    }

    base.OnDetaching();
  }

  /// <summary>
  /// Event handler for the KeyDown event on the DataGrid.
  /// </summary>
  private void OnKeyDownChanged(object sender, KeyEventArgs e)
  {
    if (sender is not DataGrid dataGrid)
    {
      return;
    }

    if (Disabled)
    {
      return;
    }

    if (!IsPasteKeyPressed(e))
    {
      return;
    }

    // The key event is not marked handled, so other PreviewKeyDown handlers still see Ctrl+V.
    Paste(dataGrid, PasteWrapper, AllowMultiPaste);
  }

  /// <summary>
  /// Returns true if CTRL+V is pressed.
  /// </summary>
  private static bool IsPasteKeyPressed(KeyEventArgs e)
  {
    return e != null && e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
  }

  /// <summary>
  /// Returns true if there is content in the clipboard.
  /// </summary>
  private bool CanPaste()
  {
    // Disabled only gates the command here; the key handler checks it separately.
    return System.Windows.Clipboard.ContainsData(DataFormats.UnicodeText) && !Disabled;
  }

  /// <summary>
  /// Pastes the data in the clipboard into the DataGrid.
  /// This command will overwrite existing data in cells, it will not add new rows.
  /// </summary>
  private static void Paste(DataGrid dataGrid, IPasteWrapper pasteWrapper, bool allowMultiPaste)
  {
    try
    {
      string data = (string)System.Windows.Clipboard.GetData(DataFormats.UnicodeText);
      if (data == null)
      {
        return;
      }

      PasteData pasteData = GridPaster.GetPasteData(data);

      // Paste first row only.
      if (!allowMultiPaste)
      {
        // Reduces the paste to a single cell taken from the first non-null value, or to an empty
        // string.
        pasteData = pasteData.GetFirstDataOnly();
      }

      DataGridTarget target = new(dataGrid);
      Rectangle selectionArea = target.SelectedArea();

      // Selection coordinates are X = column and Y = row, so the argument order is swapped for
      // GetCell(row, column).
      DataGridCell cell = GetCell(dataGrid, selectionArea.Y,
        dataGrid.Columns.IndexOf(dataGrid.Columns.FirstOrDefault(c => c.DisplayIndex == selectionArea.X)));
      if (cell != null && cell.IsEditing)
      {
        // Pasting while the top-left cell is in edit mode is skipped so the editor's own text
        // paste is not overwritten.
        return;
      }

      BusyMouseCursor.Show();

      pasteWrapper?.PrePasteAction(pasteData, new Int32Rect(selectionArea.X, selectionArea.Y,
        selectionArea.Width, selectionArea.Height));

      GridPaster paster = new(target);
      paster.Paste(pasteData);
    }
    finally
    {
      // PostPasteAction runs even on early return or exception, including when PrePasteAction
      // never ran.
      pasteWrapper?.PostPasteAction();
    }
  }

  /// <summary>
  /// Workaround style hacking for the cell not ready yet case, ugly as sin.
  /// Will return the cell for a given row and column, even if the the cells are not generated yet.
  /// </summary>
  private static DataGridCell GetCell(DataGrid dataGrid, int row, int column)
  {
    DataGridRow dataGridRow = GetRow(dataGrid, row);
    if (dataGridRow != null)
    {
      if (column < 0 || dataGrid.Columns.Count <= column)
      {
        return null;
      }

      DataGridCellsPresenter presenter = GetVisualChild<DataGridCellsPresenter>(dataGridRow);

      // try to get the cell but it may possibly be virtualized
      if (presenter != null)
      {
        DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
        if (cell == null)
        {
          dataGrid.ScrollIntoView(dataGridRow.Item, dataGrid.Columns[column]);
          cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
        }

        return cell;
      }

      return null;
    }

    return null;
  }

  /// <summary>
  /// This is used when trying to focus a new row.
  /// </summary>
  private static DataGridRow GetRow(DataGrid dataGrid, int index)
  {
    if (index < 0 || dataGrid.Items.Count <= index)
    {
      return null;
    }

    DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
    if (row == null)
    {
      dataGrid.ScrollIntoView(dataGrid.Items[index]);
      row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
    }

    return row;
  }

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

  /// <summary>
  /// Fetches all data lying in our DataGrid.
  /// </summary>
  internal class DataGridTarget : IPasteTarget
  {
    private readonly DataGrid _dataGrid;
    private readonly Rectangle _selectedArea;
    private readonly List<DataGridColumn> _columns;

    public DataGridTarget(DataGrid dataGrid)
    {
      _dataGrid = dataGrid;
      // Columns are ordered by DisplayIndex so paste indices follow the visible order, not the
      // declaration order.
      _columns = _dataGrid.Columns.OrderBy(c => c.DisplayIndex).ToList();
      _selectedArea = FindSelectedArea();
    }

    /// <summary>
    ///   If there are multiple cells selected, return the area they span.
    ///   else, return a 1x1 area around the current cell.
    /// </summary>
    private Rectangle FindSelectedArea()
    {
      if (_dataGrid.SelectedCells.Any())
      {
        // The bounding box of all selected cells is used, so a non-contiguous selection is treated
        // as its full rectangle.
        List<int> rows = _dataGrid.SelectedCells.Select(RowFromCell).ToList();
        int top = rows.Min();
        int bottom = rows.Max();

        List<int> columns = _dataGrid.SelectedCells.Select(ColumnFromCell).ToList();
        int left = columns.Min();
        int right = columns.Max();

        // Example: cells in rows 2..4 and columns 1..3 give Rectangle(1, 2, 3, 3).
        return new Rectangle(left, top, right - left + 1, bottom - top + 1);
      }

      // ReSharper disable once PossibleNullReferenceException
      int currentRow = RowFromCell(_dataGrid.CurrentCell);
      // With no selection, CurrentCell must be set; an unset cell yields an index of -1 and a null
      // Column.
      return new Rectangle(_columns.IndexOf(_dataGrid.CurrentCell.Column), currentRow, 1, 1);
    }

    /// <summary>
    /// For a given cell get it's row index
    /// </summary>
    /// <param name="c">Cell to get the row index for</param>
    /// <returns>Row index</returns>
    private int RowFromCell(DataGridCellInfo c)
    {
      return _dataGrid.ItemContainerGenerator.Items.IndexOf(c.Item);
    }

    /// <summary>
    /// For a given cell get it's column index
    /// </summary>
    /// <param name="c">Cell to get the column index for</param>
    /// <returns>Coulumn index</returns>
    private int ColumnFromCell(DataGridCellInfo c)
    {
      return _columns.IndexOf(c.Column);
    }

    public Rectangle SelectedArea()
    {
      return _selectedArea;
    }

    /// <summary>
    /// Paste into a given cell.
    /// </summary>
    /// <param name="data">Data to paste.</param>
    /// <param name="x">Horizontal index of the cell</param>
    /// <param name="y">Vertical index of the cell</param>
    public void Paste(string data, int x, int y)
    {
      // Cells beyond the grid are ignored, so an oversized paste is clipped and adds no rows.
      if (IsOutsideGrid(x, y))
      {
        return;
      }

      object currentItem = _dataGrid.ItemContainerGenerator.Items[y];
      // The column converts the text and writes it into the item through its own binding.
      _columns[x].OnPastingCellClipboardContent(currentItem, data);
    }

    /// <summary>
    /// Check if the current column/row pair is outside the table.
    /// </summary>
    /// <param name="x">Current column</param>
    /// <param name="y">Current row</param>
    /// <returns>True if the cell is outside table, else false</returns>
    private bool IsOutsideGrid(int x, int y)
    {
      if (x < 0)
      {
        return true;
      }

      if (x >= _columns.Count)
      {
        return true;
      }

      if (y < 0)
      {
        return true;
      }

      if (y >= _dataGrid.ItemContainerGenerator.Items.Count)
      {
        return true;
      }

      return false;
    }
  }
}

/// <summary>
/// This struct encapsulates the pasted data. (Which are just the clipboard contents, arranged into nested arrays.)
/// </summary>
public readonly struct PasteData : IEquatable<PasteData>
{
  public PasteData(string[][] data)
  {
    Data = data;
    // Width is the longest row, so shorter rows are ragged; indexing past their end throws.
    Width = data.Length == 0 ? 0 : Data.Max(d => d != null ? d.Length : 0);
  }

  private string[][] Data { get; }

  public int Width { get; }
  public int Height => Data.Length;

  public bool HasData
  {
    get { return Width > 0 && Height > 0; }
  }

  public PasteData GetFirstDataOnly()
  {
    if (!HasData)
    {
      return this;
    }

    // Falls back to an empty string when every row or cell is null.
    string first = Data.FirstOrDefault(d => d != null)?.FirstOrDefault(d => d != null) ?? "";
    return new PasteData(new[] { new[] { first } });
  }

  public string this[int y, int x]
  {
    get { return Data[y][x]; }
  }

  /// <inheritdoc />
  public override bool Equals(object obj)
  {
    if (obj is PasteData)
    {
      PasteData other = (PasteData)obj;
      return Equals(other);
    }

    return false;
  }

  /// <inheritdoc />
  public bool Equals(PasteData other)
  {
    // Equality is by array reference, not by content, so two parses of the same text differ.
    return EqualityComparer<string[][]>.Default.Equals(Data, other.Data);
  }

  /// <inheritdoc />
  public override int GetHashCode()
  {
    return EqualityComparer<string[][]>.Default.GetHashCode(Data);
  }

  public static bool operator ==(PasteData left, PasteData right)
  {
    return left.Equals(right);
  }

  public static bool operator !=(PasteData left, PasteData right)
  {
    return !(left == right);
  }
}

/// <summary>
/// Interface for paste targets.
/// </summary>
public interface IPasteTarget
{
  /// <summary>
  /// Returns the currently selected area of the DataGrid.
  /// </summary>
  Rectangle SelectedArea();

  /// <summary>
  /// Paste given data into a particular cell. The index interpretation of x and y are
  /// left for the implementation.
  /// </summary>
  /// <param name="data">Data to paste</param>
  /// <param name="x">x index to paste at</param>
  /// <param name="y">y index to paste at</param>
  void Paste(string data, int x, int y);
}

/// <summary>
/// NullObject implementation of the IPasteWrapper used as a default value for the PasteWrapper property.
/// </summary>
internal class NullWrapper : IPasteWrapper
{
  public void PrePasteAction(PasteData pasteData, Int32Rect target)
  {
  }

  public void PostPasteAction()
  {
  }

  public bool IsInputInTemplateRowCell(Int32Rect targetArea)
  {
    return false;
  }

  public void AddNewRowAction(Int32Rect targetArea)
  {
  }
}
