/*
 * Maintains a two-section curve filter, Curve type then Name, for non-sensorgram curves, and
 * counts how many curves pass it. AddToFilter feeds curves in, creating at most one section item
 * per distinct curve name and per curve-type label. ApplyFilter and IsVisible hand the inclusion
 * decision to a NonSensorgramCurveFilterModel, whose CurveTypeFilter and NameFilter back the two
 * sections. When an item in either section changes its included status, the section's
 * IncludedStatusChanged event is relayed as IsIncludedChanged plus a notification for IsIncluded.
 * The injection-dependent members return null or false, so this filter has no such sections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.ApplicationManagement.Properties;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{    
    /// <summary>
    /// A class that provides "curve filtering" specific methods and common properties for non-sensorgram curves.
    /// </summary>
    public class NonSensorgramCurveFilterViewModel : ValidationBase, ICurveFilterViewModel
    {
        private bool _disposed;

        /// <summary>
        /// Raised whenever an item in either section changes its included status; it carries no
        /// details, so handlers must query the filter again.
        /// </summary>
        public event EventHandler IsIncludedChanged;

        #region Filter Section ViewModels

        /// <summary>
        /// Gets or sets the name filter.
        /// </summary>
        
        public CurveFilterSectionViewModel NameFilter { get; set; }

        /// <summary>
        /// Gets or sets the curve type filter.
        /// </summary>
        
        public CurveFilterSectionViewModel CurveTypeFilter { get; set; }
        #endregion

        /// <summary>
        /// Holds the filter state the sections edit and decides inclusion; it is created once in
        /// the constructor and never replaced.
        /// </summary>
        private NonSensorgramCurveFilterModel Model { get; }

        public string CurveTypeName { get { return "curve"; } }

        /// <summary>
        /// The change notification for this property comes from
        /// CurveFilterSectionIncludedStatusChanged, not from its setter.
        /// </summary>
        public bool IsIncluded { get; set; }

        /// <summary>
        /// Gets or sets the list of filters.
        /// </summary>
        public ObservableCollection<ICurveFilterSectionViewModel> Filters { get; private set; }

        /// <inheritdoc/>
        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentSolutionFilters
        {
            // Returning null here, with the matching Used flags below returning false, marks that
            // non-sensorgram curves have no injection-dependent sections.
            get { return null; }
        }

        /// <inheritdoc/>
        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentExceptSolutionFilters
        {
            get { return null; }
        }

        /// <inheritdoc/>
        public bool IsInjectionDependentSolutionFilterSectionsUsed
        {
            get { return false; }
        }

        /// <inheritdoc/>
        public bool IsInjectionDependentExceptSolutionFilterSectionsUsed
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the included curves count.
        /// </summary>
        /// <value>
        /// The included curves count.
        /// </value>
        private int _includedCurvesCount;

        /// <summary>
        /// Number of curves that passed the last ApplyFilter; IsVisible adds one per visible curve
        /// and ClearFilter resets it to 0.
        /// </summary>
        public int IncludedCurvesCount
        {
            get { return _includedCurvesCount; }
            set
            {
                if (_includedCurvesCount == value)
                {
                    return;
                }
                _includedCurvesCount = value;
                RaisePropertyChanged(() => IncludedCurvesCount);
            }
        }

        /// <summary>
        /// Gets or sets the all curves count.
        /// </summary>
        /// <value>
        /// The all curves count.
        /// </value>
        private int _allCurvesCount;

        /// <summary>
        /// Total curves seen: AddToFilter adds one per curve, ApplyFilter overwrites it with the
        /// size of its input, and ClearFilter zeroes it.
        /// </summary>
        public int AllCurvesCount
        {
            get { return _allCurvesCount; }
            set
            {
                if (_allCurvesCount == value)
                {
                    return;
                }
                _allCurvesCount = value;
                RaisePropertyChanged(() => AllCurvesCount);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the filter is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return Model.IsExpanded; }
            set
            {
                if (Model.IsExpanded == value)
                {
                    return;
                }

                Model.IsExpanded = value;
                RaisePropertyChanged(() => IsExpanded);
            }
        }

        /// <summary>
        /// The model must exist before InitializeFilters, because both sections are built around
        /// its CurveTypeFilter and NameFilter.
        /// </summary>
        public NonSensorgramCurveFilterViewModel()
        {
            Model = new NonSensorgramCurveFilterModel();
            Filters = new ObservableCollection<ICurveFilterSectionViewModel>();

            InitializeFilters();
        }

        /// <summary>
        /// Applies the current filter to the specified non-sensorgram curves.
        /// </summary>
        /// <param name="curves">
        /// The curves.
        /// </param>
        /// <param name="addedCurves">
        /// The added curves.
        /// </param>
        /// <param name="removedCurves">
        /// The removed curves.
        /// </param>
        /// <returns>
        /// The filtered non-sensorgrams.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        public List<Curve> ApplyFilter(IEnumerable<Curve> curves, out List<Curve> addedCurves, out List<Curve> removedCurves)
        {
            // Materializes the input once so it can be passed to the model, enumerated for the
            // removal check and counted without re-running a lazy query; a null curves throws
            // here.
            curves = curves.ToList();
            var filteredCurves = Model.ApplyFilter(curves);

            // Both out lists start empty; removedCurves then receives each input curve the model
            // did not keep.
            addedCurves = new List<Curve>();
            removedCurves = new List<Curve>();

            foreach (var curve in curves)
            {
                // Membership uses the list's Contains on Curve objects; e.g. inputs A, B, C with A
                // and C kept gives removedCurves = [B].
                if (filteredCurves.Contains(curve))
                {
                    continue;
                }
                removedCurves.Add(curve);
            }

            // E.g. three inputs with two kept set AllCurvesCount to 3 and IncludedCurvesCount to
            // 2, replacing whatever AddToFilter and IsVisible had accumulated.
            AllCurvesCount = curves.Count();
            IncludedCurvesCount = filteredCurves.Count;

            return filteredCurves;
        }

        /// <summary>
        /// Determines whether the specified curve is visible.
        /// </summary>
        /// <param name="curve">The curve.</param>
        /// <returns>
        /// <c>True</c> of the curve is visible, <c>False</c> otherwise.
        /// </returns>
        public bool IsVisible(Curve curve)
        {
            // Runs the model filter on a one-curve list; a non-empty result means the curve
            // passes.
            var isVisible = Model.ApplyFilter(new List<Curve>(1) { curve }).Count > 0;

            if (isVisible)
            {
                // The count is only raised here, never reset, so calling IsVisible twice for the
                // same visible curve counts it twice.
                IncludedCurvesCount++;
            }

            return isVisible;
        }

        public void SortFilterSectionItems()
        {
            CurveTypeFilter.SortFilterSectionItems();
            NameFilter.SortFilterSectionItems();
        }

        /// <summary>
        /// Occurs when the non-sensorgram curves should be added to the filter.
        /// </summary>
        /// <param name="curves">The curves.</param>
        public void AddToFilter(List<Curve> curves)
        {
            // Checked up front so a null list throws before any curve is added or counted.
            if (curves == null)
            {
                throw new ArgumentNullException("curves");
            }

            foreach (var curve in curves)
            {
                AddToNameFilter(curve);
                AddToCurveTypeFilter(curve);

                // Counts every curve, including ones whose name and type already had items, so
                // AllCurvesCount tracks curves rather than items.
                AllCurvesCount++;
            }
        }

        /// <summary>
        /// Adds non-sensorgram curve to filter.
        /// </summary>
        /// <param name="curve">Curve.</param>
        public void AddToFilter(Curve curve)
        {
            // Requires a non-null curve: AddToNameFilter reads its CurveName without a check.
            AddToNameFilter(curve);
            AddToCurveTypeFilter(curve);
            AllCurvesCount++;
        }

        public void ClearFilter()
        {
            // Removes the items but keeps both section objects and their event subscriptions,
            // whereas Dispose tears the sections down.
            ClearNameFilterItems();
            ClearCurveTypeFilterItems();

            AllCurvesCount = 0;
            IncludedCurvesCount = 0;
        }

        public void UpdateGuiIncludeStatus()
        {
            NameFilter.UpdateGuiIncludedStatus();
            CurveTypeFilter.UpdateGuiIncludedStatus();
        }

        private void InitializeFilters()
        {
            // Filters is emptied and any earlier section is unsubscribed and disposed before a new
            // one is built, so the list ends up holding exactly two sections, curve type first,
            // then name.
            Filters.Clear();

            ClearCurveTypeFilter();
            CurveTypeFilter = new CurveFilterSectionViewModel("Curve type", Model.CurveTypeFilter);
            Filters.Add(CurveTypeFilter);
            InitializeCurveTypeFilters();

            ClearNameFilter();
            NameFilter = new CurveFilterSectionViewModel("Name", Model.NameFilter);
            Filters.Add(NameFilter);
            InitializeNameFilters();
        }

        private void ClearCurveTypeFilter()
        {
            if (CurveTypeFilter != null)
            {
                // Unsubscribing before Dispose stops the disposed section from calling back into
                // this view model.
                CurveTypeFilter.IncludedStatusChanged -= CurveTypeFilterIncludedStatusChanged;
                CurveTypeFilter.Dispose();
                CurveTypeFilter = null;
            }
        }

        private void ClearNameFilter()
        {
            if (NameFilter != null)
            {
                NameFilter.IncludedStatusChanged -= NameFilterIncludedStatusChanged;
                NameFilter.Dispose();
                NameFilter = null;
            }
        }

        private void InitializeNameFilters()
        {
            // Each section starts with an empty item list; items appear only through AddToFilter.
            NameFilter.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
            // Matched by the unsubscribe in ClearNameFilter.
            NameFilter.IncludedStatusChanged += NameFilterIncludedStatusChanged;
        }

        private void NameFilterIncludedStatusChanged(object sender, EventArgs eventArgs)
        {
            CurveFilterSectionIncludedStatusChanged();
        }

        private void AddToNameFilter(Curve curve)
        {
            foreach (var item in NameFilter.FilterSectionItems)
            {
                // Items are unique per name: a curve whose CurveName matches an existing item's
                // DisplayName adds nothing.
                if (item.DisplayName.Equals(curve.CurveName))
                {
                    return;
                }
            }

            var itemViewModel = new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel(curve.CurveName, true));

            NameFilter.AddFilterSectionItem(itemViewModel);
        }

        private void ClearNameFilterItems()
        {
            NameFilter.RemoveFilterSectionItems();
        }

        private void InitializeCurveTypeFilters()
        {
            CurveTypeFilter.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
            CurveTypeFilter.IncludedStatusChanged += CurveTypeFilterIncludedStatusChanged;
        }

        private void CurveTypeFilterIncludedStatusChanged(object sender, EventArgs e)
        {
            CurveFilterSectionIncludedStatusChanged();
        }
        
        private void AddToCurveTypeFilter(Curve curve)
        {
            string groupName;

            // The three sensorgram types map to resource labels; any other type is listed under
            // its CurveType.ToString() text.
            switch (curve.CurveType)
            {
                case CurveType.Sensorgram:
                    groupName = Resources.CurveTypeSensorgram;
                    break;
                case CurveType.SensorgramReferenceSubtracted:
                    groupName = Resources.CurveTypeSensorgramReferenceSubtracted;
                    break;
                case CurveType.SensorgramOther:
                    groupName = Resources.CurveTypeSensorgramOther;
                    break;
                default:
                    groupName = curve.CurveType.ToString();
                    break;
            }

            // One item per label, so curves sharing a type collapse into a single entry.
            foreach (var item in CurveTypeFilter.FilterSectionItems)
            {
                if (item.DisplayName.Equals(groupName))
                {
                    return;
                }
            }

            var itemViewModel = new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel(groupName, true));

            CurveTypeFilter.AddFilterSectionItem(itemViewModel);

        }       

        private void ClearCurveTypeFilterItems()
        {
            CurveTypeFilter.RemoveFilterSectionItems();
        }

        private void CurveFilterSectionIncludedStatusChanged()
        {
            // The event is raised before the property notification, so its handlers run ahead of
            // any binding refresh of IsIncluded.
            IsIncludedChanged?.Invoke(this, EventArgs.Empty);

            RaisePropertyChanged(() => IsIncluded);
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">boolean that specifies is disposing or not.</param>
        protected override void Dispose(bool disposing)
        {
            //If we have not been disposed
            if (!_disposed)
            {
                //If we are disposing
                if (disposing)
                {
                    // After disposal NameFilter, CurveTypeFilter and Filters are all null, so the
                    // adding, clearing, sorting and status-update methods can no longer be used.
                    ClearNameFilter();
                    ClearCurveTypeFilter();

                    if (Filters != null)
                    {
                        Filters.Clear();
                        Filters = null;
                    }
                }

                // Set even when disposing is false, so repeat calls skip the cleanup; the base
                // Dispose still runs on every call.
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
