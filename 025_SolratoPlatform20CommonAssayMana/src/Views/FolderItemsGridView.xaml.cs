/*
 * Code-behind for a grid of folder items that controls inline renaming, column sorting and
 * dragging out the selected item. The constructor registers key, mouse-down and double-click
 * handlers that also run for events the grid has already handled, and these cancel edits while the
 * selected item is a running or paused run. Sort state lives in _currentSortColumn and
 * _currentSortDirection: it is seeded from the view model when the data context changes, replaced
 * on each header click and reapplied after binding updates. Editing must be armed first, either by
 * a press on an already-selected row (_editBegun) or by F2 (_isEnterEdit), before BeginningEdit
 * lets it through. A drag starts once a left-button move exceeds the system drag distance from the
 * point recorded on press.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Solrato.Platform20.Common.AssayManagement.ViewModels;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.DAL.Entity.Models;
using DataGrid = System.Windows.Controls.DataGrid;
using DragDrop = System.Windows.DragDrop;

// ReSharper disable PossibleNullReferenceException
// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace

namespace Solrato.Platform20.Common.AssayManagement.Views
{
    /// <summary>
    /// Interaction logic for FolderItemsGridView.xaml
    /// </summary>
    public partial class FolderItemsGridView
    {
       #region Fields
        
        /// <summary>
        /// Column whose header currently shows the sort arrow; it is null until
        /// DataGrid_OnDataContextChanged finds a matching header.
        /// </summary>
        private DataGridColumn _currentSortColumn;
        /// <summary>
        /// Direction that DataGrid_OnTargetUpdated writes back onto _currentSortColumn, so the
        /// header arrow matches the view model's order after the items refresh.
        /// </summary>
        private ListSortDirection _currentSortDirection = ListSortDirection.Descending;
        /// <summary>
        /// Set only when F2 turns on edit mode, and reset at the start of every key press, so it
        /// stays true only for the key press that asked for an edit.
        /// </summary>
        private bool _isEnterEdit;
        /// <summary>
        /// The delegates are kept in fields so that the finalizer passes the same instances to
        /// RemoveHandler.
        /// </summary>
        private readonly RoutedEventHandler _handleKeyDown;
        private readonly RoutedEventHandler _handleMouseDown;
        private readonly RoutedEventHandler _handleMouseDoubleClick;
        /// <summary>
        /// True when the last left press landed on a row that was already selected; both
        /// BeginningEdit and the left-button-up handler check it.
        /// </summary>
        private bool _editBegun;
        /// <summary>
        /// Point of the last left press, relative to _parentWindow, which IsDragMovement measures
        /// from.
        /// </summary>
        private Point _mousePosition;
        /// <summary>
        /// Window found on the last left press; mouse-move positions are taken against it so that
        /// they share coordinates with _mousePosition.
        /// </summary>
        private Window _parentWindow;

        #endregion Fields

        #region Constructor

        public FolderItemsGridView()
        {
            InitializeComponent();
            _handleKeyDown = HandleHandledKeyDown;
            // Passing true for handledEventsToo makes these handlers run even after the DataGrid
            // has marked the event handled.
            AddHandler(KeyDownEvent, _handleKeyDown, true);

            _handleMouseDown = HandleMouseKeyDown;
            AddHandler(MouseDownEvent, _handleMouseDown, true);

            _handleMouseDoubleClick = HandleMouseDoubleClickEvent;
            AddHandler(MouseDoubleClickEvent, _handleMouseDoubleClick, true);
            
        }



        /// <summary>
        /// Detaches the three routed handlers using the delegate instances stored at construction.
        /// </summary>
        ~FolderItemsGridView()
        {
            RemoveHandler(KeyDownEvent, _handleKeyDown);
            RemoveHandler(MouseDownEvent, _handleMouseDown);
            RemoveHandler(MouseDoubleClickEvent, _handleMouseDoubleClick);
        }

        #endregion Constructor

        #region Events



        /// <summary>
        /// Handle mouse event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleMouseKeyDown(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as FolderItemsGridViewModel;
            // Disable edit mode when row is selected.
            if (viewModel == null)
            {
                return;
            }

            // For a handler attached with AddHandler, the sender is this control, so the grid
            // reached through it is FolderItemsDataGrid.
            if (!(sender is FolderItemsGridView folderItemGridView))
            {
                return;
            }

            // A click on a running or paused run drops any edit in progress.
            if (IsRunningRun(viewModel))
            {
                folderItemGridView.FolderItemsDataGrid.CancelEdit();
            }
        }

        /// <summary>
        /// Handle Key event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleHandledKeyDown(object sender, RoutedEventArgs e)
        {
            // The handler is registered as a plain RoutedEventHandler, so the key data has to be
            // recovered by casting.
            if (!(e is KeyEventArgs keyEvent))
            {
                return;
            }

            var viewModel = DataContext as FolderItemsGridViewModel;
            if (viewModel == null)
            {
                return;
            }
            // Disable edit mode with F2 key if item is running
            if (keyEvent.Key == Key.F2 && IsRunningRun(viewModel))
            {
                FolderItemsDataGrid.CancelEdit();
                keyEvent.Handled = true;
            }

            // Cancel edit name with Esc key.
            if (keyEvent.Key != Key.Escape)
            {
                return;
            }

            if (viewModel.SelectedItem != null)
            {
                // Escape puts back the name saved in SelectedItemOriginalName, undoing whatever
                // was typed into the bound item.
                viewModel.SelectedItem.Name = viewModel.SelectedItemOriginalName;
            }

            // Clearing Handled lets handlers later on the route still see Escape, even if the grid
            // had already marked it handled.
            keyEvent.Handled = false;

        }

        /// <summary>
        /// Handles Mouse double-click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void HandleMouseDoubleClickEvent(object sender, RoutedEventArgs e)
        {
            ((FolderItemsGridView)sender)?.FolderItemsDataGrid.CancelEdit();
        }


        /// <summary>
        /// Check running something or not
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        private static bool IsRunningRun(FolderItemsGridViewModel viewModel)
        {
            if (viewModel.SelectedItem == null)
            {
                return false;
            }

            if (viewModel.SelectedItem.IsRunDataItem)
            {
                // Status is compared as a string to the enum names, so only run items whose status
                // is exactly Running or Paused count; a missing selection or a non-run item gives
                // false.
                return viewModel.SelectedItem.Status.Equals(RunState.Running.ToString()) ||
                       viewModel.SelectedItem.Status.Equals(RunState.Paused.ToString());
            }

            return false;
        }

        /// <summary>
        /// Datagrid sorting event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            // Marking the event handled stops the DataGrid's built-in sort, so the view model
            // alone orders the items.
            e.Handled = true;
            var folderItemsGridViewModel = (FolderItemsGridViewModel) DataContext;
            // The header text is used as the sort key, and DataGrid_OnDataContextChanged matches
            // headers against SortColumnName the same way.
            var sortColumnName = e.Column.Header.ToString();
            // An unsorted column starts Ascending if it is Name and Descending otherwise, and a
            // sorted column flips direction; for example, the first click on Date modified gives
            // Descending and a second click gives Ascending.
            var sortDirection = e.Column.SortDirection == null
                ? (sortColumnName.Equals("Name")
                    ? ListSortDirection.Ascending
                    : ListSortDirection.Descending)
                : (e.Column.SortDirection == ListSortDirection.Ascending
                    ? ListSortDirection.Descending
                    : ListSortDirection.Ascending);
            folderItemsGridViewModel.Sort(sortColumnName, sortDirection == ListSortDirection.Ascending);
            // Clearing the previous column's arrow first leaves only one header marked; when the
            // same column is clicked again, the next line sets its arrow back.
            _currentSortColumn.SortDirection = null;
            e.Column.SortDirection = sortDirection;
            _currentSortColumn = e.Column;
            _currentSortDirection = sortDirection;
        }

        /// <summary>
        /// Datagrid context changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dependencyPropertyChangedEventArgs"></param>
        private void DataGrid_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var dataGrid = (DataGrid) sender;
            if (dataGrid == null || !(DataContext is FolderItemsGridViewModel))
            {
                return;
            }

            // SingleOrDefault gives null when no header matches the view model's SortColumnName,
            // and it throws if two headers share that text.
            _currentSortColumn = dataGrid.Columns.SingleOrDefault(
                c => c.Header.ToString() == ((FolderItemsGridViewModel) DataContext).SortColumnName);
            if (_currentSortColumn != null)
            {
                // Restores the direction saved in the view model, so a view rebuilt for the same
                // view model shows the same arrow.
                _currentSortDirection =
                    ((FolderItemsGridViewModel) DataContext).IsAscending
                        ? ListSortDirection.Ascending
                        : ListSortDirection.Descending;
                _currentSortColumn.SortDirection = _currentSortDirection;
            }
            else
            {
                // With no saved column, Date modified becomes the tracked column, and its
                // direction is taken only if it already shows one; otherwise _currentSortDirection
                // keeps its value, which starts as Descending.
                _currentSortColumn = dataGrid.Columns.SingleOrDefault(c => c.Header.ToString().Equals("Date modified"));
                if (_currentSortColumn?.SortDirection != null)
                {
                    _currentSortDirection = (ListSortDirection)_currentSortColumn.SortDirection;
                }
            }
        }

        /// <summary>
        /// Datagrid target updated event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (_currentSortColumn != null)
            {
                // Writing the stored direction back restores the header arrow after the grid's
                // bound data has been updated.
                _currentSortColumn.SortDirection = _currentSortDirection;
            }
        }


        /// <summary>
        /// Datagrid PreviewMouseMove event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RunsDataGrid_OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (!(DataContext is FolderItemsGridViewModel folderItemsGridViewModel))
            {
                return;
            }

            // No drag starts while a name is being edited, without the left button held, or when
            // the move began on a column header, toggle button, button or text box.
            if (DataContext == null || folderItemsGridViewModel.IsEditNameMode ||
                e.LeftButton != MouseButtonState.Pressed ||
                e.OriginalSource is DataGridColumnHeader ||
                e.OriginalSource is FrameworkElement &&
                (((FrameworkElement) e.OriginalSource) is ToggleButton ||
                 ((FrameworkElement) e.OriginalSource) is Button ||
                 ((FrameworkElement) e.OriginalSource) is TextBox))
            {
                return;
            }
            
            // Prevent drag in cases where a button or context menu was clicked.
            var position = e.GetPosition(_parentWindow);
            // Measured from the point saved on left press; a smaller move is treated as a click.
            if (!IsDragMovement(position))
            {
                return;
            }

            var target = (DependencyObject) e.OriginalSource;
            if (target == null)
            {
                return;
            }
            // Disable edit name mode when dragging or dropping item.
            if (folderItemsGridViewModel.IsEditNameMode)
            {
                folderItemsGridViewModel.IsEditNameMode = false;
            }
            // With nothing selected, or a running or paused run selected, a drag still starts but
            // carries an empty placeholder and allows no effect, so no drop can take place.
            if (folderItemsGridViewModel.SelectedItem == null || IsRunningRun(folderItemsGridViewModel))
            {
                var noneEffect = new DataObject("folderItem", new object());
                DragDrop.DoDragDrop(target, noneEffect, DragDropEffects.None);
            }
            else
            {
                // Drop targets read the dragged item under the "folderItem" format and may only
                // move it.
                var moveEffect = new DataObject("folderItem", folderItemsGridViewModel.SelectedItem);
                DragDrop.DoDragDrop(target, moveEffect, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Datagrid Unloaded event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderItemsDataGrid_OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((DataGrid)sender)?.CancelEdit(DataGridEditingUnit.Row);
        }

        /// <summary>
        /// Datagrid PreviewKeyDown event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderItemsDataGrid_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Cleared on every key press so an earlier F2 cannot arm editing for a later key.
            _isEnterEdit = false;
            var folderItemsGridViewModel = DataContext as FolderItemsGridViewModel;
            // Handling the key in the preview phase keeps every key, including navigation keys,
            // from reaching the grid when renaming is off or the selected item is running.
            if (folderItemsGridViewModel == null || !folderItemsGridViewModel.AllowRename || IsRunningRun(folderItemsGridViewModel))
            {
                e.Handled = true;
                return;
            }

            if (folderItemsGridViewModel.IsEditNameMode && e.Key == Key.Escape)
            {
                folderItemsGridViewModel.IsEditNameMode = false;
            }
            else if (!folderItemsGridViewModel.IsEditNameMode && e.Key == Key.F2)
            {
                // The grid's own F2 handling then raises BeginningEdit, which lets the edit
                // through because _isEnterEdit is now true.
                folderItemsGridViewModel.IsEditNameMode = true;
                _isEnterEdit = true;
            }
        }

        /// <summary>
        /// Datagrid BeginningEdit event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderItemsDataGrid_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // An edit coming from a mouse press is cancelled so that a click only selects, and so
            // is any edit that was armed neither by a press on a selected row nor by F2; an
            // allowed edit starts a rename through BeginRename when that command can run.
            if ((e.EditingEventArgs as MouseButtonEventArgs)?.ButtonState == MouseButtonState.Pressed || (!_editBegun && !_isEnterEdit))
            {
                e.Cancel = true;
            }
            else
            {
                var folderItesmGridViewModel = (FolderItemsGridViewModel)DataContext;
                if (folderItesmGridViewModel.BeginRename.CanExecute())
                {
                    folderItesmGridViewModel.BeginRename.Execute();
                }
            }
        }

        /// <summary>
        /// When the button is released after a press on an already-selected row, editing starts;
        /// BeginEdit here raises BeginningEdit without mouse arguments and with _editBegun true, so
        /// the edit is allowed.
        /// </summary>
        private void FolderItemsDataGrid_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_editBegun)
            {
                FolderItemsDataGrid.BeginEdit();
            }
        }

        /// <summary>
        /// DataGrid PreviewMouseLeftButtonDown event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderItemsDataGrid_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
            if (e.OriginalSource == null)
            {
                return;
            }

            // get the DataGridRow the current cell is in
            if (ItemsControl.ContainerFromElement((DataGrid)sender, e.OriginalSource as DependencyObject ?? throw new InvalidOperationException()) is DataGridRow row)
            {
                // A click on an already-selected row arms editing; a click outside any row clears
                // the flag.
                _editBegun = row.IsSelected;
            }
            else
            {
                // A press outside any row disarms editing, so the next BeginningEdit is cancelled
                // unless F2 arms it.
                _editBegun = false;
            }

            // Window and press point are saved for RunsDataGrid_OnPreviewMouseMove, which measures
            // drag distance from this point.
            _parentWindow = VisualTreeHelperExtended.FindParent<Window>(e.OriginalSource as Visual);
            _mousePosition = e.GetPosition(_parentWindow);
        }

        /// <summary>
        /// Decides whether the position constitutes drag movement.
        /// </summary>
        /// <param name="position">The vector position to check.</param>
        /// <returns>Flag indicating the result of the check.</returns>
        private bool IsDragMovement(Point position)
        {
            // Movement on either axis alone is enough; a move that reaches the system's minimum
            // horizontal drag distance counts as a drag even when the vertical change is zero.
            return (Math.Abs(position.X - _mousePosition.X) >= SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(position.Y - _mousePosition.Y) >= SystemParameters.MinimumVerticalDragDistance);
        }

        #endregion Events
    }
}
