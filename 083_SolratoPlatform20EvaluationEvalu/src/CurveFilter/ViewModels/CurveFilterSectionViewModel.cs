/*
 * Presents one curve filter section as a list of item view models and folds their include flags
 * into a three-state summary. Each item reports include changes back through
 * ICurveFilterSectionItemCallback. The section then copies the change to the rest of a
 * multi-selection and raises refresh notifications before informing its own section callback. The
 * toggle command sets a batch flag so that per-item callbacks are skipped and one refresh follows
 * the loop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.ViewModels
{
    public class CurveFilterSectionViewModel : PropertyChangedNotifier, ICurveFilterSectionViewModel, IDisposable, ICurveFilterSectionItemCallback
    {
        private readonly ObservableCollection<ICurveFilterSectionItemViewModel> _filterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
        private ObservableCollection<object> _selectedItems;
        private ICommand _includeCommand;
        /// <summary>
        /// Set only while ToggleIncludeStateForAllItems runs; while it is true, item callbacks
        /// return without propagating or refreshing.
        /// </summary>
        private bool _isBatchUpdating;
        private bool _disposed;

        private ICurveFilterSectionCallback _curveFilterSectionCallback;

        public CurveFilterSectionViewModel(CurveFilterSectionModel model, ICurveFilterSectionCallback curveFilterSectionCallback, IGxPFeature gxPFeature)
        {
            Model = model;
            _curveFilterSectionCallback = curveFilterSectionCallback;
            SelectedItems = new ObservableCollection<object>();
            // Entries not relevant for the current curves get no view model, so they never count
            // toward IncludedStatus or the lock state and are never touched by the toggle.
            foreach (var item in Model.FilterSectionItems)
            {
                if (item.IsRelevantForCurrentCurves)
                {
                    FilterSectionItems.Add(new CurveFilterSectionItemViewModel(item, this, gxPFeature));
                }
            }
        }

        public CurveFilterSectionModel Model { get; private set; }

        public string DisplayName => Model.DisplayName;

        public string AutomationId => Model.CurveFilterSectionType.ToString();

        public bool IsBlockingAnyCurves => Model.IsBlockingAnyCurves;

        public ObservableCollection<ICurveFilterSectionItemViewModel> FilterSectionItems => _filterSectionItems;

        public ICommand IncludeCommand => _includeCommand ?? (_includeCommand = new DelegateCommand(ToggleIncludeStateForAllItems));

        /// <summary>
        /// Three-state summary over enabled items only. It is true when all are included, null when
        /// they are mixed, and false when all are excluded or there is no enabled item. For
        /// example, 3 enabled items with 2 included gives null.
        /// </summary>
        public bool? IncludedStatus
        {
            get
            {
                var enabledItems = EnabledItems();
                if (!enabledItems.Any())
                {
                    return false;
                }

                if (enabledItems.All(item => item.IsIncluded))
                {
                    return true;
                }

                return enabledItems.All(item => !item.IsIncluded) ? false : null;
            }
        }

        private List<ICurveFilterSectionItemViewModel> EnabledItems()
        {
            return FilterSectionItems.Where(item => item.IsEnabled).ToList();
        }

        public bool IsExpanded
        {
            get => Model.IsExpanded;

            set
            {
                if (Model.IsExpanded == value)
                {
                    return;
                }

                // The busy cursor appears only for sections with more than three items; smaller
                // sections change without it.
                if (FilterSectionItems.Count > 3)
                {
                    BusyMouseCursor.Show();
                }

                Model.IsExpanded = value;

                RaisePropertyChanged(() => IsExpanded);
            }
        }

        public bool IsLocked => EnabledItems().Any(i => i.IsLocked);

        public bool IsLockable => EnabledItems().Any(i => i.IsLockable);

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public ObservableCollection<object> SelectedItems
        {
            get => _selectedItems;
            set
            {
                if (ReferenceEquals(_selectedItems, value))
                {
                    return;
                }

                _selectedItems = value;

                RaisePropertyChanged(() => SelectedItems);
            }
        }

        /// <summary>
        /// Raises notifications for the summary properties first and then informs the section
        /// callback, so the parent reacts after this section's own state is published.
        /// </summary>
        private void UpdateAllUi()
        {
            RaisePropertyChanged(() => IsBlockingAnyCurves);
            RaisePropertyChanged(() => IncludedStatus);
            RaisePropertyChanged(() => FilterSectionItems);
            _curveFilterSectionCallback.IncludeStatusChanged();
        }

        private void ToggleIncludeStateForAllItems()
        {
            _isBatchUpdating = true;
            try
            {
                // Only the all-included state turns every enabled item off; mixed, all-excluded or
                // empty states turn them on. With 2 of 3 included the status is null, so all 3
                // become included.
                var includeAllItems = !(IncludedStatus == true);

                // Each item setter still calls IncludeStatusChanged, but the batch flag makes that
                // call return at once, so UpdateAllUi runs a single time after the loop.
                foreach (var item in EnabledItems())
                {
                    item.IsIncluded = includeAllItems;
                }
            }
            finally
            {
                // Cleared in finally so that an exception from an item setter cannot leave later
                // item callbacks suppressed.
                _isBatchUpdating = false;
            }

            UpdateAllUi();
        }

        void ICurveFilterSectionItemCallback.IncludeStatusChanged(CurveFilterSectionItemViewModel item)
        {
            if (_isBatchUpdating)
            {
                return;
            }

            // Propagation happens only when the changed item belongs to a selection of at least
            // two. A change to a lone item, or to an item outside the selection, affects just that
            // item.
            if (SelectedItems != null && SelectedItems.Count > 1 && IsItemIncludedInSelectedItems(item))
            {
                foreach (var curveFilterSectionItemViewModel in SelectedItems)
                {
                    // Setting each other selected item re-enters this handler for that item. Items
                    // already at the target value return early from their setters, so the cascade
                    // stops, though UpdateAllUi may run several times.
                    if (!ReferenceEquals(curveFilterSectionItemViewModel, item))
                    {
                        ((CurveFilterSectionItemViewModel) curveFilterSectionItemViewModel).IsIncluded = item.IsIncluded;
                    }                    
                }
            }
            
            UpdateAllUi();
        }

        void ICurveFilterSectionItemCallback.UpdateWorkInitialized()
        {
            _curveFilterSectionCallback?.UpdateWorkInitialized();
        }

        /// <summary>
        /// Matches by reference identity, so only the exact view model instance counts as selected.
        /// </summary>
        private bool IsItemIncludedInSelectedItems(ICurveFilterSectionItemViewModel vm)
        {
            return SelectedItems.Any(curveFilterSectionItemViewModel => ReferenceEquals(curveFilterSectionItemViewModel, vm));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The section callback reference is released only on the disposing path; the _disposed
        /// flag turns repeated calls into no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources
                    _curveFilterSectionCallback = null;
                }

                _disposed = true;
            }
        }
    }
}
