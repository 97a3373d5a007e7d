/*
 * Holds the elements of one dashboard row and works out how tall the row should be. AddElements
 * takes the full element list, subscribes to each element's visibility event and derives the
 * visible subset. When an element's visibility changes, the subset is rebuilt and
 * RowOnIsVisibleChanged is raised. The height comes from CalculateRowHeight. Locking the row as
 * last, or marking it the only visible row, pins it to one star and makes the RowHeight setter
 * ignore writes such as splitter drags.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.DashboardView
{
    /// <summary>
    /// This class represents a row in the dashboard. It holds information for rendering regarding the height of the row. 
    /// </summary>
    public class DashboardRowViewModel : PropertyChangedNotifier
    {
        #region Members

        private bool _isOnlyVisibleRow;
        private bool _isSplitterNeededAfter;
        /// <summary>
        /// Derived from the full list by UpdateVisibleElements; IsVisible and the height rules read
        /// only this subset.
        /// </summary>
        private List<DashboardElementViewModel> _visibleDashboardElementViewModels;
        private List<DashboardElementViewModel> _allDashboardElementViewModels;
        private bool _isLockedAsLast;
        private GridLength _rowHeight;

        #endregion
        #region Events

        public event EventHandler RowOnIsVisibleChanged;

        #endregion

        public List<DashboardElementViewModel> VisibleDashboardElementViewModels
        {
            get => _visibleDashboardElementViewModels;
            set
            {
                _visibleDashboardElementViewModels = value;
                RaisePropertyChanged(() => VisibleDashboardElementViewModels);
            }
        }

        /// <summary>
        /// Raises no change notification itself; the members that recompute the height raise it.
        /// </summary>
        public GridLength RowHeight
        {
            get => _rowHeight;

            set
            {
                // A locked row or the only visible row keeps its one star height, so a two-way
                // binding cannot shrink it.
                if (_isLockedAsLast || _isOnlyVisibleRow)
                {
                    return;
                }
                _rowHeight = value;
            }
        }

        /// <summary>
        /// A row with no visible elements is hidden, and the grid then gives it no content or
        /// splitter row.
        /// </summary>
        public bool IsVisible => VisibleDashboardElementViewModels.Count > 0;

        public bool IsSplitterNeededAfter
        {
            get => _isSplitterNeededAfter;
            set
            {
                if (_isSplitterNeededAfter == value)
                {
                    return;
                }
                _isSplitterNeededAfter = value;
                RaisePropertyChanged(() => IsSplitterNeededAfter);
            }
        }

        public int RowIndex { get; set; }
        public bool IsOnlyVisibleRow
        {
            get => _isOnlyVisibleRow;
            set
            {
                if (_isOnlyVisibleRow == value)
                {
                    return;
                }

                _isOnlyVisibleRow = value;
                // Recalculated before notifying: true gives one star, and false falls back to the
                // element-based rules.
                CalculateRowHeight();
                RaisePropertyChanged(() => RowHeight);
            }
        }

        public void SetLockedAsLast(bool locked)
        {
            _isLockedAsLast = locked;
            // Unlocking leaves the current height in place until the next recalculation.
            if (_isLockedAsLast)
            {
                _rowHeight = new GridLength(1, GridUnitType.Star);
                RaisePropertyChanged(() => RowHeight);
            }
        }

        public DashboardRowViewModel(int rowIndex)
        {
            RowIndex = rowIndex;
            _allDashboardElementViewModels = new List<DashboardElementViewModel>();
            _visibleDashboardElementViewModels = new List<DashboardElementViewModel>();
        }

        public void AddElements(List<DashboardElementViewModel> elements)
        {
            // Detaches handlers from the previous list so replaced elements stop updating this
            // row.
            if (_allDashboardElementViewModels != null)
            {
                foreach (var element in _allDashboardElementViewModels)
                {
                    element.ItemOnIsVisibleChanged -= ItemOnIsVisibleChanged;
                }
            }

            _allDashboardElementViewModels = elements;
            // The visible list must be rebuilt before the height, since CalculateRowHeight reads
            // it.
            UpdateVisibleElements();
            CalculateRowHeight();

            if (_allDashboardElementViewModels == null)
            {
                return;
            }

            foreach (var element in _allDashboardElementViewModels)
            {
                element.ItemOnIsVisibleChanged += ItemOnIsVisibleChanged;
            }
            RaisePropertyChanged(() => IsVisible);
            RaisePropertyChanged(() => RowHeight);
        }

        /// <summary>
        /// Recalculates the height of the row.
        /// This function can be called from outside, if for example an element opens its own window,
        /// while being in a row, it needs to calculate all other elements into the row height.
        /// </summary>
        public void UpdateRowSize()
        {
            CalculateRowHeight();
            RaisePropertyChanged(() => IsVisible);
            RaisePropertyChanged(() => RowHeight);
        }

        /// <summary>
        /// Only the visible list is refreshed here; the height stays as it was until UpdateRowSize,
        /// AddElements or an IsOnlyVisibleRow change recalculates it.
        /// </summary>
        private void ItemOnIsVisibleChanged(object sender, EventArgs e)
        {
            UpdateVisibleElements();
            RowOnIsVisibleChanged?.Invoke(this, null);
        }

        private void UpdateVisibleElements()
        {
            var visibleItems = new List<DashboardElementViewModel>();

            foreach (var element in _allDashboardElementViewModels)
            {
                if (element.IsVisible)
                {
                    visibleItems.Add(element);
                }
            }

            VisibleDashboardElementViewModels = visibleItems;
        }

        /// <summary>
        /// Rules in order: a locked row keeps its current height, the only visible row gets one
        /// star, no visible elements give zero, one element takes its WishedHeight, and several
        /// elements get the combined value computed below.
        /// </summary>
        private void CalculateRowHeight()
        {
            if (_isLockedAsLast)
            {
                return;
            }
            if (IsOnlyVisibleRow)
            {
                _rowHeight = new GridLength(1, GridUnitType.Star);
                return;
            }

            if (VisibleDashboardElementViewModels.Count == 0)
            {
                _rowHeight = new GridLength(0);
                return;
            }

            if (VisibleDashboardElementViewModels.Count == 1)
            {
                _rowHeight = VisibleDashboardElementViewModels[0].WishedHeight;
                return;
            }
            
            var containsStar = false;
            var onlyContainsAutoOrPixels = true;
            var maxPixelValue = 0.0;

            // Any star height wins outright; onlyContainsAutoOrPixels stays true only when every
            // height is Auto, and maxPixelValue tracks the largest height that is not Auto.
            foreach (var vm in VisibleDashboardElementViewModels)
            {
                if (vm.WishedHeight.IsStar)
                {
                    containsStar = true;
                    break;
                }
                if (!vm.WishedHeight.IsAuto)
                {
                    onlyContainsAutoOrPixels = false;
                    maxPixelValue = Math.Max(maxPixelValue, vm.WishedHeight.Value);
                }
            }

            if (containsStar)
            {
                _rowHeight = new GridLength(1, GridUnitType.Star);
                return;
            }

            if (onlyContainsAutoOrPixels)
            {
                _rowHeight = new GridLength(1, GridUnitType.Auto);
                return;
            }

            // Example: wished heights of 200 pixels and Auto give a fixed 200; two Auto heights
            // give Auto; 200 pixels and one star give one star.
            _rowHeight = new GridLength(maxPixelValue);
        }
    }
}
