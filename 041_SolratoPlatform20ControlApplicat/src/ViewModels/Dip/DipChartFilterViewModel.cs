/*
 * Adapts a DipChartFilterModel to the curve filter interface. It offers a single "Detector Read"
 * section, whose items wrap the model's filter items one for one. When that section reports an
 * included-status change, the view model raises IncludedCurvesCountChanged and then a property
 * change for IncludedCurvesCount, which DipChartViewModel uses to re-plot. FilteredCurves and both
 * counts are recomputed from the model on every read, so they always reflect the model's current
 * filter state. Injection-dependent sections are not offered. Dispose detaches and disposes the
 * section.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.ApplicationManagement.Models.Dip;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Dip
{
    public class DipChartFilterViewModel : ValidationBase, ICurveFilterViewModel
    {
        /// <summary>
        /// Guards Dispose so the section and the Filters collection are released only once.
        /// </summary>
        private bool _disposed;
        private DipChartFilterModel Model { get; }

        public event EventHandler IncludedCurvesCountChanged;

        public ObservableCollection<ICurveFilterSectionViewModel> Filters { get; private set; }

        /// <summary>
        /// Returns null, and the two flags below return false, so consumers treat both
        /// injection-dependent sections as unused.
        /// </summary>
        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentSolutionFilters => null;

        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentExceptSolutionFilters => null;

        public bool IsInjectionDependentSolutionFilterSectionsUsed => false;

        public bool IsInjectionDependentExceptSolutionFilterSectionsUsed => false;

        public CurveFilterSectionViewModel DetectorReadFilter { get; set; }

        public string CurveTypeName => "dip";

        /// <summary>
        /// Builds the whole FilteredCurves collection just to count it. For example, 3 filtered
        /// dips create 3 throwaway DipCurveViewModel wrappers.
        /// </summary>
        public int IncludedCurvesCount => FilteredCurves.Count;

        /// <summary>
        /// Counts every dip across all detector reads, ignoring the filter. Reads holding 4 and 5
        /// dips give 9.
        /// </summary>
        public int AllCurvesCount => Model.DetectorReads.SelectMany(d => d.Dips).ToList().Count;

        public ReadOnlyCollection<DipCurveViewModel> FilteredCurves
        {
            get
            {
                // Each get wraps every filtered dip in a new DipCurveViewModel and returns a new
                // collection, so two reads never return the same instance.
                return new ReadOnlyCollection<DipCurveViewModel>(Model.FilteredCurves.ToList()
                    .ConvertAll(d => new DipCurveViewModel(d)));
            }
        }

        public DipChartFilterViewModel(DipChartFilterModel model)
        {
            Model = model;
            Filters = new ObservableCollection<ICurveFilterSectionViewModel>();
            InitializeFilters();
        }

        public bool IsExpanded
        {
            get => Model.IsExpanded;
            set
            {
                // Skips the write and the notification when the value is unchanged.
                if (Model.IsExpanded == value)
                    return;
                Model.IsExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        private void InitializeFilters()
        {
            Filters.Clear();
            // Any previous section is unsubscribed and disposed before the new one replaces it, so
            // the handler is never attached twice.
            ClearDetectorReadFilter();
            DetectorReadFilter = new CurveFilterSectionViewModel("Detector Read",
                Model.DetectorReadFilter);
            Filters.Add(DetectorReadFilter);

            // Must run after DetectorReadFilter is assigned, because it fills and subscribes to
            // that instance.
            InitializeDetectorReadFilters();
        }

        private void ClearDetectorReadFilter()
        {
            if (DetectorReadFilter != null)
            {
                DetectorReadFilter.IncludedStatusChanged -= DetectorReadFilterIncludedStatusChanged;
                DetectorReadFilter.Dispose();
                DetectorReadFilter = null;
            }
        }

        private void InitializeDetectorReadFilters()
        {
            var filterItems = new List<ICurveFilterSectionItemViewModel>();
            foreach (CurveFilterSectionItemModel item in Model.DetectorReadFilter.FilterSectionItems)
            {
                filterItems.Add(new CurveFilterSectionItemViewModel(item));
            }

            DetectorReadFilter.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>(filterItems);
            // The subscription is made only after the items are in place.
            DetectorReadFilter.IncludedStatusChanged += DetectorReadFilterIncludedStatusChanged;
        }

        private void DetectorReadFilterIncludedStatusChanged(object sender, EventArgs e)
        {
            OnIncludedStatusUpdated();
        }

        private void OnIncludedStatusUpdated()
        {
            RaiseIncludedCurvesCountChanged();
        }

        private void RaiseIncludedCurvesCountChanged()
        {
            // External listeners are notified first, then WPF bindings re-read
            // IncludedCurvesCount.
            IncludedCurvesCountChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => IncludedCurvesCount);
        }

        /// <summary>
        /// Managed cleanup runs only for an explicit dispose, and only once. The base Dispose is
        /// called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ClearDetectorReadFilter();

                    if (Filters != null)
                    {
                        Filters.Clear();
                        Filters = null;
                    }
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
