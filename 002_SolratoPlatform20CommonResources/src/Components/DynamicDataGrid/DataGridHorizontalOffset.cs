/*
 * Keeps a horizontal scroll position across changes to the grid's columns by anchoring to a column
 * rather than to a pixel value. Store picks the visible column header nearest the left edge of the
 * header row and records its distance from that edge and its DataContext. RestoreWhenIdle later
 * finds the column whose Header equals that DataContext, scrolls it into view and shifts the
 * scroll viewer so the header lands at the same distance again. Reset clears the anchor once a
 * restore has run, so only one stored position is pending at a time.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Solrato.Platform20.Common.Resources.Helpers;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

/// <summary>
/// Store and restore horizontal offset in grid that also has frozen columns (to the right). Temporary solution until framework
/// issue is fixed.
/// </summary>
internal sealed class DataGridHorizontalOffset
{
    private readonly System.Windows.Controls.DataGrid _dataGrid;
    /// <summary>
    /// Distance in pixels of the anchor header from the header row's left edge; double.MaxValue
    /// while nothing is stored.
    /// </summary>
    private double _offset;
    private object _columnViewModel;

    public bool IsReset => _columnViewModel == null;

    public DataGridHorizontalOffset(System.Windows.Controls.DataGrid dataGrid)
    {
        _dataGrid = dataGrid;

        Reset();
    }

    public void Reset()
    {
        // MaxValue makes the first visible header's offset smaller in Store's comparison, so it
        // replaces this value.
        _offset = double.MaxValue;
        _columnViewModel = null;
    }

    public void Store()
    {
        // A pending anchor is kept until restored, so repeated calls before a restore do not
        // overwrite it.
        if (!IsReset || !_dataGrid.IsLoaded)
        {
            return;
        }

        DataGridColumnHeadersPresenter columnHeadersPresenter = VisualTreeHelperExtended.FindChild<DataGridColumnHeadersPresenter>(_dataGrid);
        for (int i = 0; i < columnHeadersPresenter.Items.Count; ++ i)
        {
            System.Windows.Controls.Primitives.DataGridColumnHeader columnHeader = (System.Windows.Controls.Primitives.DataGridColumnHeader) columnHeadersPresenter.ItemContainerGenerator.ContainerFromIndex(i);
            double offset = FindOffset(columnHeader, columnHeadersPresenter);
            // The smallest absolute distance wins: with headers at -40, 10 and 130 the one at 10
            // is kept. Null or hidden headers return MaxValue and are never picked.
            if (Math.Abs(offset) < Math.Abs(_offset))
            {
                _offset = offset;
                _columnViewModel = columnHeader.DataContext;
            }
        }
    }

    public void RestoreWhenIdle()
    {
        if (IsReset)
        {
            return;
        }

        // ContextIdle defers the restore until pending layout and rendering work has run, so the
        // new columns exist when measured.
        _dataGrid.Dispatcher.InvokeAsync(ScrollIntoView, DispatcherPriority.ContextIdle);
    }

    private static double FindOffset(System.Windows.FrameworkElement header, System.Windows.FrameworkElement columnHeadersPresenter)
    {
        if (header == null || !header.IsVisible)
        {
            return double.MaxValue;
        }

        // The header's bounds are mapped into the presenter's coordinates so that Left is relative
        // to the visible header row.
        System.Windows.Rect headerRect = header.TransformToAncestor(columnHeadersPresenter).TransformBounds(new(0, 0, header.ActualWidth, header.ActualHeight));
        System.Windows.Rect viewportRect = new(0, 0, columnHeadersPresenter.ActualWidth, columnHeadersPresenter.ActualHeight);

        return headerRect.Left - viewportRect.Left;
    }

    private void ScrollIntoView()
    {
        int index = FindColumnIndex();
        if (index < 0)
        {
            return;
        }

        System.Windows.Controls.DataGridColumn column = _dataGrid.Columns[index];
        _dataGrid.ScrollIntoView(null, column);
        // Forces layout so the header's position read next reflects the scroll just made.
        _dataGrid.UpdateLayout();

        DataGridColumnHeadersPresenter columnHeadersPresenter = VisualTreeHelperExtended.FindChild<DataGridColumnHeadersPresenter>(_dataGrid);
        double currentOffset = FindOffset((System.Windows.Controls.Primitives.DataGridColumnHeader)columnHeadersPresenter.ItemContainerGenerator.ContainerFromIndex(index), columnHeadersPresenter);

        System.Windows.Controls.ScrollViewer scrollViewer = VisualTreeHelperExtended.FindChild<System.Windows.Controls.ScrollViewer>(_dataGrid);
        // Example: stored offset 10, header now at 55, so the viewer scrolls 45 pixels further and
        // the header sits at 10 again.
        scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset + currentOffset - _offset);

        Reset();
    }

    private int FindColumnIndex()
    {
        for (int i = 0; i < _dataGrid.Columns.Count; ++ i)
        {
            // Matches the column Header against the stored header DataContext; -1 when no column
            // has it, and the restore is skipped.
            if (Equals(_dataGrid.Columns[i].Header, _columnViewModel))
            {
                return i;
            }
        }

        return -1;
    }
}
