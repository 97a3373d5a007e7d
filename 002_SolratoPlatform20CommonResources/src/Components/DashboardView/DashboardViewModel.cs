/*
 * Arranges dashboard elements into rows and keeps row sizing, splitters and scroll-bar state in
 * step with which rows are visible. The constructor makes one row per element, and UpdateRows
 * groups the elements into those rows by RowIndex and sorts each group by ColumnIndex; the same
 * rebuild runs again when a layout edit is committed. When any row's visibility changes, a handler
 * recomputes row sizes, which row fills the remaining height, which rows get a splitter below
 * them, and whether exactly one row is visible. Layout manager mode is switched by three commands,
 * and only the close command copies the elements' temporary positions into their real ones.
 * Elements can open their content in a modeless dialog, tracked in _openDialogs so each content
 * has one window at a time and all of them are closed on disposal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    public class DashboardViewModel : ValidatingViewModel
    {
        private bool _disposed;
        /// <summary>
        /// Fixed at construction; when false, IsShowVerticalScrollBar is always false and no
        /// scroll-bar notification is ever raised.
        /// </summary>
        private readonly bool _isScrollingDashboard;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// True only when the last visibility-change pass found exactly one visible row; starts
        /// false.
        /// </summary>
        private bool _onlyOneRowVisible;
        private bool _isLayoutManagerMode;
        /// <summary>
        /// Contents that currently have a modeless dialog open, used to bring an existing window
        /// forward instead of opening a second one; set to null in Dispose.
        /// </summary>
        private List<IDashboardElementContentViewModel> _openDialogs = new List<IDashboardElementContentViewModel> ();

        public ObservableCollection<DashboardRowViewModel> DashboardRows { get; set; }
        public ObservableCollection<DashboardElementViewModel> DashboardElements { get; set; }

        public event EventHandler ElementOrderChanged;
        public event EventHandler LayoutManagerModeChanged;

        /// <summary>
        /// A vertical scroll bar shows only on a scrolling dashboard with more than one visible
        /// row, and while it shows, no row is locked to fill the remaining height.
        /// </summary>
        public bool IsShowVerticalScrollBar => !_onlyOneRowVisible && _isScrollingDashboard;

        /// <summary>
        /// A flag indicating if the dashboard layout elements are enabled to be dragged.
        /// </summary>
        public bool IsLayoutManagerMode
        {
            get { return _isLayoutManagerMode; }
            set
            {
                // Returning on an unchanged value keeps the property notification, the event and
                // the per-element loop from running on repeated sets.
                if (_isLayoutManagerMode == value)
                    return;

                _isLayoutManagerMode = value;
                RaisePropertyChanged(() => IsLayoutManagerMode);
                RaiseLayoutManagerModeChangedChanged();

                // Elements may be enabled by their parent only outside layout mode, so they stay
                // inert while the layout is being edited.
                foreach (var element in DashboardElements)
                {
                    element.SetAllowToBeEnabledFromParent(!IsLayoutManagerMode);
                }
            }
        }

        public DashboardLayoutManagerViewModel DashboardLayoutManagerViewModel { get; }

        /// <summary>
        /// This command is executed by clicking the cancel button in the toolbar that opens the dashboard editor.
        /// </summary>
        public ICommand CloseLayoutManagerModeCommand { get; }

        /// <summary>
        /// This command is executed by clicking the dashboard editor button in the toolbar that opens the dashboard editor.
        /// </summary>
        public ICommand OpenLayoutManagerCommand { get; }

        /// <summary>
        /// This property is used to store the last vertical offset of the scroll viewer only when it gets collapsed
        /// so it can be reverted back when the scroll viewer gets visible again.
        /// </summary>
        public double RetainedVerticalOffset { get; set; }

        /// <summary>
        /// This property is used to store the last horizontal offset of the scroll viewer only when it gets collapsed
        /// so it can be reverted back when the scroll viewer gets visible again.
        /// </summary>
        public double RetainedHorizontalOffset { get; set; }

        public ICommand CancelLayoutManagerModeCommand { get; }

        [SuppressMessage ("Microsoft.Maintainability",
                          "CA1500:VariableNamesShouldNotMatchFieldNames",
                          MessageId = "DashboardElements",
                          Justification = "Already in use, can't change")]
        [SuppressMessage ("Microsoft.Usage",
                          "CA2214:DoNotCallOverridableMethodsInConstructors",
                          MessageId = "Solrato.Platform20.Common.ViewModels.ValidatingViewModel.RaisePropertyChanged`1(System.Linq.Expressions.Expression`1<System.Func`1<!!0>>)",
                          Justification = "No subclasses, this is safe.")]
        public DashboardViewModel (ObservableCollection<DashboardElementViewModel> dashboardElements, bool isScrollingDashboard, IDialogService dialogService)
        {
            _isScrollingDashboard = isScrollingDashboard;
            _dialogService = dialogService;
            foreach (var element in dashboardElements)
            {
                // Subscribed once per element here; the handler decides whether to open a dialog
                // or bring an existing one forward.
                element.RequestNewWindow += DashboardElementViewModelOnRequestNewWindow;
            }

            DashboardElements = dashboardElements;

            DashboardRows = new ObservableCollection<DashboardRowViewModel>();
            // One row per element is enough for every element to sit in its own row, so each
            // element's RowIndex must lie between 0 and the element count minus one.
            for (var i = 0; i < DashboardElements.Count; i++)
            {
                var row = new DashboardRowViewModel (i);
                row.RowOnIsVisibleChanged += DashboardRowViewModelOnRowOnIsVisibleChanged;
                DashboardRows.Add (row);
            }

            // Runs before DashboardLayoutManagerViewModel is assigned, so on this first call the
            // reset-to-defaults step inside UpdateRows is skipped.
            UpdateRows ();

            CloseLayoutManagerModeCommand = new DelegateCommand(() =>
                {
                    BusyMouseCursor.Show();
                    IsLayoutManagerMode = false;
                    foreach (var element in DashboardElements)
                    {
                        // Committing applies the positions edited in layout mode; the rows are
                        // then rebuilt from the new RowIndex values and listeners are told the
                        // order changed.
                        element.SetLayoutPosition(element.TempRowIndex, element.TempColumnIndex);
                    }

                    UpdateRows();
                    RaiseElementOrderChanged();
                });

            OpenLayoutManagerCommand = new DelegateCommand(() =>
                {
                    BusyMouseCursor.Show();
                    // The layout editor is initialised before the mode flag flips, so it is ready
                    // when the mode change disables the elements.
                    DashboardLayoutManagerViewModel.InitializeLayout();
                    IsLayoutManagerMode = true;
                });

            CancelLayoutManagerModeCommand = new DelegateCommand(() =>
                {
                    // Leaves layout mode without calling SetLayoutPosition, so the temporary
                    // positions are discarded and the rows are not rebuilt.
                    IsLayoutManagerMode = false;
                });

            // Assigned last, after UpdateRows; the command lambdas above read this property only
            // when they execute, so they see the assigned instance.
            DashboardLayoutManagerViewModel = new DashboardLayoutManagerViewModel(dashboardElements);
        }




        private void DashboardElementViewModelOnRequestNewWindow (object sender, EventArgs e)
        {
            var elementViewModel = sender as DashboardElementViewModel;
            if (elementViewModel == null)
            {
                return;
            }

            // The same content instance can only be open once; a repeat request raises its
            // bring-to-front request instead of opening another dialog.
            if (_openDialogs.Contains (elementViewModel.Content))
            {
                elementViewModel.Content.OnRequestBringToFront ();
                return;
            }
            // The subscription is what lets the content leave _openDialogs when its window closes,
            // so a later request can open it again.
            elementViewModel.Content.RequestClosed += ContentOnRequestClosed;
            _openDialogs.Add (elementViewModel.Content);
            _dialogService.ShowModelessDialogWithPerfectSize (elementViewModel.Content);
        }

        private void ContentOnRequestClosed (object sender, EventArgs e)
        {
            var content = sender as IDashboardElementContentViewModel;
            if (content == null)
            {
                return;
            }
            // Unsubscribing before removal means a content reopened later is subscribed only once.
            content.RequestClosed -= ContentOnRequestClosed;
            _openDialogs.Remove (content);
        }

        private void UpdateRows ()
        {
            // Fill-row locks are cleared before the rows are refilled and set again afterwards, so
            // only the new last visible row ends up locked.
            ClearLastVisibleRowHeight ();

            var rows = new List<List<DashboardElementViewModel>> ();
            // Buckets are indexed by RowIndex; for example, three elements with RowIndex 0, 0 and
            // 2 fill buckets 0 and 2 and leave bucket 1 empty.
            for (var i = 0; i < DashboardElements.Count; i++)
            {
                rows.Add (new List<DashboardElementViewModel> ());
            }

            foreach (var element in DashboardElements)
            {
                // A RowIndex that is negative or not below the element count throws
                // ArgumentOutOfRangeException here.
                rows[element.RowIndex].Add (element);
            }


            foreach (var row in rows)
            {
                // Sorts each row's elements by ColumnIndex so they are handed to the row from left
                // to right.
                row.Sort (new DashboardElementSortComparer ());
            }

            for (var i = 0; i < rows.Count; i++)
            {
                DashboardRows[i].AddElements (rows[i]);
            }

            // The null check covers the constructor's call, which happens before the layout
            // manager view model exists.
            if (DashboardLayoutManagerViewModel != null && DashboardLayoutManagerViewModel.IsResetToDefaults)
            {
                foreach (var element in DashboardElements)
                {
                    element.ResetDefaultSizeAndVisibility ();
                }
            }

            UpdateLastVisibleRowHeight ();

            // A copy holding the same row objects gives the property a new reference, so the
            // notification that follows hands listeners a different collection; the rows keep
            // their event subscriptions.
            DashboardRows = new ObservableCollection<DashboardRowViewModel> (DashboardRows);
            RaisePropertyChanged(() => DashboardRows);

            // Runs after the rows are filled because splitters depend on which rows are currently
            // visible.
            UpdateSplitterStatus();
        }

        private void DashboardRowViewModelOnRowOnIsVisibleChanged (object sender, EventArgs e)
        {
            // IsShowVerticalScrollBar, which gates both clearing and locking the fill row, is read
            // here before UpdateScrollBar further down updates _onlyOneRowVisible, so these steps
            // use the single-row state from the previous pass.
            ClearLastVisibleRowHeight ();
            foreach (var row in DashboardRows)
            {
                row.UpdateRowSize();
            }
            UpdateLastVisibleRowHeight ();

            UpdateSplitterStatus();

            // Every flag is reset first, so at most one row ends the pass marked as the only
            // visible row.
            foreach (var row in DashboardRows)
            {
                row.IsOnlyVisibleRow = false;
            }

            DashboardRowViewModel singleRow = null;
            foreach (var row in DashboardRows)
            {
                if (row.IsVisible)
                {
                    // A second visible row has been found, so the single-row flags stay cleared,
                    // the scroll-bar state switches to multiple rows and the collection is
                    // republished before the early return.
                    if (singleRow != null)
                    {
                        UpdateScrollBar (false);
                        DashboardRows = new ObservableCollection<DashboardRowViewModel> (DashboardRows);
                        RaisePropertyChanged(() => DashboardRows);
                        return;
                    }
                    singleRow = row;
                }
            }
            // Exactly one visible row is marked as the only one; with no visible row at all, the
            // state is treated like the multi-row case.
            if (singleRow != null)
            {
                UpdateScrollBar (true);
                singleRow.IsOnlyVisibleRow = true;
            }
            else
            {
                UpdateScrollBar (false);
            }
            DashboardRows = new ObservableCollection<DashboardRowViewModel> (DashboardRows);
            RaisePropertyChanged(() => DashboardRows);
        }

        /// <summary>
        /// Tricky bit, in the case that there is not a vertical scrollbar, we want one of 
        /// our rows to be sized to '*' to fill the space. This is the row that is visible
        /// and is the lowest. 
        /// 
        /// The rest of the rows will just fit their content.
        /// </summary>
        private void UpdateLastVisibleRowHeight ()
        {
            // With a scroll bar, rows keep their own heights and none is stretched to fill the
            // space.
            if (IsShowVerticalScrollBar)
            {
                return;
            }
            var lastRow = LastVisibleRow ();

            lastRow?.SetLockedAsLast (true);
        }


        /// <summary>
        /// Removes the fill height restrictions off of this current row.
        /// </summary>
        private void ClearLastVisibleRowHeight ()
        {
            if (IsShowVerticalScrollBar)
            {
                return;
            }
            foreach (var row in DashboardRows)
            {
                row.SetLockedAsLast (false);
            }
        }

        /// <summary>
        /// Returns null if no row is visible. Otherwise the last visible row displayed.
        /// </summary>
        private DashboardRowViewModel LastVisibleRow ()
        {
            // Walks from the bottom so the first visible row found is the lowest one.
            for (var i = DashboardRows.Count - 1; i >= 0; i--)
            {
                if (DashboardRows[i].IsVisible)
                {
                    return DashboardRows[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the bottom splitter status on the row view models
        /// </summary>
        private void UpdateSplitterStatus ()
        {
            for (var i = 0; i < DashboardRows.Count; i++)
            {
                var row = DashboardRows[i];

                // A row gets a splitter only if it is visible, is not the last row, and some later
                // row is visible; for rows visible, hidden, visible, hidden, only the first row
                // gets one.
                if (!row.IsVisible || i == DashboardRows.Count - 1)
                {
                    row.IsSplitterNeededAfter = false;
                    continue;
                }

                var multipleVisibleRows = false;

                for (var j = i + 1; j < DashboardRows.Count; j++)
                {
                    if (DashboardRows[j].IsVisible)
                    {
                        multipleVisibleRows = true;
                        break;
                    }
                }

                row.IsSplitterNeededAfter = multipleVisibleRows;
            }
        }

        private void UpdateScrollBar (bool isOneItem)
        {
            // Returns early when the single-row state is unchanged, so IsShowVerticalScrollBar is
            // announced only on a real transition.
            if (_onlyOneRowVisible == isOneItem)
            {
                return;
            }
            _onlyOneRowVisible = isOneItem;
            // On a non-scrolling dashboard the scroll-bar property is false whatever the row
            // count, so no notification is needed.
            if (_isScrollingDashboard)
            {
                RaisePropertyChanged(() => IsShowVerticalScrollBar);
            }
        }


        private void RaiseElementOrderChanged ()
        {
            ElementOrderChanged?.Invoke (this, EventArgs.Empty);
        }

        private void RaiseLayoutManagerModeChangedChanged()
        {
            LayoutManagerModeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose (bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Iterating over a copy keeps the loop valid if closing a dialog raises
                    // RequestClosed and ContentOnRequestClosed removes that content from
                    // _openDialogs.
                    foreach (var item in _openDialogs.ToList ())
                    {
                        item.WindowCloseCommand.Execute (null);
                    }
                    _openDialogs = null;

                    foreach (var row in DashboardRows)
                    {
                        row.RowOnIsVisibleChanged -= DashboardRowViewModelOnRowOnIsVisibleChanged;
                    }
                    DashboardRows = null;
                    DashboardElements = null;
                }

                // Set even when disposing is false, so a second call skips the cleanup;
                // base.Dispose still runs on every call.
                _disposed = true;
            }

            base.Dispose (disposing);
        }
    }

    internal class DashboardElementSortComparer : IComparer<DashboardElementViewModel>
    {
        public int Compare (DashboardElementViewModel x, DashboardElementViewModel y)
        {
            // Orders by ColumnIndex ascending: for columns 3 and 1 the result is 2, so the first
            // element sorts after the second. If either argument is null, the nullable subtraction
            // yields null and ?? turns it into 0, so the pair counts as equal.
            return x?.ColumnIndex - y?.ColumnIndex ?? 0;
        }
    }
}
