/*
 * Builds and drives the sensorgram curve filter. A model holds the filter state, and three section
 * view models (channel, flow-cell/raw sensorgram types, reference-subtracted types) expose its
 * items to the UI. AddToFilter creates one section item per distinct channel, flow cell, raw type
 * and reference-subtracted name found on the curves. ApplyFilter and IsVisible then run curves
 * through the model and update the all/included counters. Every section's IncludedStatusChanged is
 * routed into IsIncludedChanged plus a property change for IsIncluded. The constructor creates and
 * wires the sections, and Dispose unhooks and disposes them; the add, sort, clear and update
 * methods dereference those sections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.CurveFilter;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Control.ApplicationManagement.ViewModels;


namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    /// <summary>
    /// The channel section is always created and wired, but it is listed in Filters only when the
    /// view model is constructed with multiple channels.
    /// </summary>
    public class SensorgramCurveFilterViewModel : ValidationBase, ICurveFilterViewModel
    {
        /// <summary>
        /// Fixed at construction; decides whether the channel section is listed and whether channel
        /// items are ever added to it.
        /// </summary>
        private bool _hasMultipleChannels;
        private int _includedCurvesCount;
        private int _allCurvesCount;
        private bool _disposed;

        public SensorgramCurveFilterViewModel(bool hasMultipleChannels)
        {
            _hasMultipleChannels = hasMultipleChannels;

            Model = new SensorgramCurveFilterModel();
            Filters = new ObservableCollection<ICurveFilterSectionViewModel>();
            InitializeFilters();
        }

        public event EventHandler IsIncludedChanged;

        /// <summary>
        /// Holds the filter state; each section view model is built over one of its ChannelFilter,
        /// SensorgramTypeFilter and SensorgramReferenceSubtractedTypeFilter.
        /// </summary>
        private SensorgramCurveFilterModel Model { get; set; }

        public ObservableCollection<ICurveFilterSectionViewModel> Filters { get; private set; }

        /// <summary>
        /// Returns null, in line with the injection-dependent flags below returning false.
        /// </summary>
        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentSolutionFilters 
        { 
            get
            {
                return null;
            }
        }

        public ObservableCollection<ICurveFilterSectionViewModel> InjectionDependentExceptSolutionFilters
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is injection dependent solution filter sections used.
        /// </summary>
        public bool IsInjectionDependentSolutionFilterSectionsUsed
        {
            get
            {
                // not currently used in Sensorgram Filter
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether is injection dependent except solution filter sections used.
        /// </summary>
        public bool IsInjectionDependentExceptSolutionFilterSectionsUsed
        {
            get
            {
                // not currently used in Sensorgram Filter
                return false;
            }
        }

        public CurveFilterSectionViewModel ChannelFilter { get; set; }

        public CurveFilterSectionViewModel SensorgramTypeFilter { get; set; }
        
        public CurveFilterSectionViewModel SensorgramReferenceSubtractedTypeFilter { get; set; }

        public string CurveTypeName
        {
            get
            {
                return "sensorgram";
            }
        }

        /// <summary>
        /// A plain auto-property, so setting it raises no change notification; only a section's
        /// IncludedStatusChanged raises one for it.
        /// </summary>
        public bool IsIncluded { get; set; }

        public int IncludedCurvesCount
        {
            get
            {
                return _includedCurvesCount;
            }

            set
            {
                // Assigning the same count returns early and raises no PropertyChanged; the same
                // guard applies to AllCurvesCount and IsExpanded.
                if (_includedCurvesCount == value)
                {
                    return;
                }

                _includedCurvesCount = value;
                RaisePropertyChanged(() => IncludedCurvesCount);
            }
        }

        public int AllCurvesCount
        {
            get
            {
                return _allCurvesCount;
            }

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
        /// The expanded state is kept on the model, not in a field here.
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

        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "1#")]
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        public List<Curve> ApplyFilter(IEnumerable<Curve> curves, out List<Curve> addedCurves, out List<Curve> removedCurves)
        {
            // Reuses the caller's list when it is already an IList; otherwise it materialises the
            // sequence once, so it can be enumerated and counted again below.
            var curveList = (curves as IList<Curve>) ?? curves.ToList();
            var filteredCurves = Model.ApplyFilter(curveList);
            removedCurves = new List<Curve>();
            addedCurves = new List<Curve>();

            // A curve counts as removed when the model's result does not contain it. addedCurves
            // is returned as a new empty list.
            foreach (var curve in curveList)
            {
                if (!filteredCurves.Contains(curve))
                {
                    removedCurves.Add(curve);
                }
            }

            // Counts are replaced, not accumulated: 5 input curves with 3 passing set
            // AllCurvesCount to 5 and IncludedCurvesCount to 3.
            AllCurvesCount = curveList.Count;
            IncludedCurvesCount = filteredCurves.Count;
            return filteredCurves;
        }

        /// <summary>
        /// Runs a one-element list through the model. Each visible result increments
        /// IncludedCurvesCount, so checking the same curve twice counts it twice; ClearFilter sets
        /// the count back to zero.
        /// </summary>
        public bool IsVisible(Curve curve)
        {
            var result = Model.ApplyFilter(new List<Curve> { curve }).Count > 0;

            if (result)
            {
                IncludedCurvesCount++;
            }
            return result;
        }

        /// <summary>
        /// Delegates sorting to all three sections, including the channel section when it is not
        /// listed in Filters.
        /// </summary>
        public void SortFilterSectionItems()
        {
            ChannelFilter.SortFilterSectionItems();
            SensorgramTypeFilter.SortFilterSectionItems();
            SensorgramReferenceSubtractedTypeFilter.SortFilterSectionItems();
        }

        /// <summary>
        /// Throws on a null list. AllCurvesCount rises by one per curve, even when the curve adds
        /// no item because it has no spot or its names are already present.
        /// </summary>
        public void AddToFilter(List<Curve> curves)
        {
            if (curves == null)
            {
                throw new ArgumentNullException("curves");
            }

            foreach (var curve in curves)
            {
                AddToChannelFilter(curve);
                AddToSensorgramTypeFilter(curve);
                AllCurvesCount++;
            }
        }

        /// <summary>
        /// Empties the three sections but keeps them and their event subscriptions, so curves can
        /// be added again without reinitialising.
        /// </summary>
        public void ClearFilter()
        {
            ChannelFilter.RemoveFilterSectionItems();
            SensorgramTypeFilter.RemoveFilterSectionItems();
            SensorgramReferenceSubtractedTypeFilter.RemoveFilterSectionItems();
            AllCurvesCount = 0;
            IncludedCurvesCount = 0;
        }

        /// <summary>
        /// Adds one curve's channel and type items and counts it, as the list overload does for
        /// each element.
        /// </summary>
        public void AddToFilter(Curve curve)
        {
            AddToChannelFilter(curve);
            AddToSensorgramTypeFilter(curve);
            AllCurvesCount++;
        }

        private void InitializeFilters()
        {
            Filters.Clear();

            // Any old section is unhooked and disposed before the new one replaces it, so
            // reinitialising leaves no stale handler.
            ClearChannelFilter();
            ChannelFilter = new CurveFilterSectionViewModel("Channel", Model.ChannelFilter);
            if (_hasMultipleChannels)
            {
                Filters.Add(ChannelFilter);
            }

            // Subscriptions and fresh item collections are set in the Initialize helpers, after
            // the section exists.
            InitializeChannelFilter();

            ClearSensorgramTypeFilter();
            SensorgramTypeFilter = new CurveFilterSectionViewModel("Sensorgrams", Model.SensorgramTypeFilter);
            SensorgramReferenceSubtractedTypeFilter = new CurveFilterSectionViewModel("Reference subtracted", Model.SensorgramReferenceSubtractedTypeFilter);
            // The resulting order in Filters is channel (when listed), then sensorgram types, then
            // reference subtracted.
            Filters.Add(SensorgramTypeFilter);
            Filters.Add(SensorgramReferenceSubtractedTypeFilter);
            InitializeSensorgramTypeFilter();
        }

        /// <summary>
        /// Does nothing when no section exists, and nulls the property afterwards, so a second call
        /// is also a no-op.
        /// </summary>
        private void ClearChannelFilter()
        {
            if (ChannelFilter != null)
            {
                ChannelFilter.IncludedStatusChanged -= ChannelFilterOnIncludedStatusChanged;
                ChannelFilter.Dispose();
                ChannelFilter = null;
            }
        }

        private void ClearSensorgramTypeFilter()
        {
            if (SensorgramTypeFilter != null)
            {
                SensorgramTypeFilter.IncludedStatusChanged -= SensorgramTypeFilterIncludedStatusChanged;
                SensorgramTypeFilter.Dispose();
                SensorgramTypeFilter = null;
            }

            if (SensorgramReferenceSubtractedTypeFilter != null)
            {
                // Both type sections share one handler, so it is removed from each separately.
                SensorgramReferenceSubtractedTypeFilter.IncludedStatusChanged -= SensorgramTypeFilterIncludedStatusChanged;
                SensorgramReferenceSubtractedTypeFilter.Dispose();
                SensorgramReferenceSubtractedTypeFilter = null;
            }
        }

        private void InitializeChannelFilter()
        {
            ChannelFilter.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
            ChannelFilter.IncludedStatusChanged += ChannelFilterOnIncludedStatusChanged;
        }

        private void ChannelFilterOnIncludedStatusChanged(object sender, EventArgs eventArgs)
        {
            CurveFilterSectionIncludedStatusChanged();
        }

        private void AddToChannelFilter(Curve curve)
        {
            if (curve.Spot == null)
            {
                return;
            }

            // Items are matched by display name, which is the flow channel formatted with the
            // current culture, so each channel appears once.
            foreach (var item in ChannelFilter.FilterSectionItems)
            {
                if (item.DisplayName.Equals(curve.Spot.FlowChannel.ToString(CultureInfo.CurrentCulture)))
                {
                    return;
                }
            }

            // The curve's own IsUsed flag decides.
            var isUsed = curve.IsUsed;
            var channelFilterSectionItemViewModel = new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel(curve.Spot.FlowChannel.ToString(CultureInfo.CurrentCulture), isUsed));
            // With a single channel the item is built but never added, which leaves the channel
            // section empty.
            if (_hasMultipleChannels)
            {
                ChannelFilter.AddFilterSectionItem(channelFilterSectionItemViewModel);
            }   
        }

        private void InitializeSensorgramTypeFilter()
        {
            SensorgramTypeFilter.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
            SensorgramReferenceSubtractedTypeFilter.FilterSectionItems = new ObservableCollection<ICurveFilterSectionItemViewModel>();
            SensorgramTypeFilter.IncludedStatusChanged += SensorgramTypeFilterIncludedStatusChanged;
            SensorgramReferenceSubtractedTypeFilter.IncludedStatusChanged += SensorgramTypeFilterIncludedStatusChanged;
        }

        private void SensorgramTypeFilterIncludedStatusChanged(object sender, EventArgs e)
        {
            CurveFilterSectionIncludedStatusChanged();
        }

        private void AddToSensorgramTypeFilter(Curve curve)
        {
            // Curves without a spot add no type items at all, including no raw or
            // reference-subtracted item.
            if (curve.Spot == null)
            {
                return;
            }

            // Each distinct flow cell, identified by its composed name, gets one item in the
            // sensorgram section, and it starts out included.
            if (!SensorgramTypeFilter.FilterSectionItems.Any(curveFilterSectionItemViewModel =>
                curveFilterSectionItemViewModel.DisplayName.Equals(SensorgramCurveFilterModel.ComposeFlowCellFilterItem(curve.Spot.FlowCell))))
            {
                var flowCurveFilterSectionItemViewModel = new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel(SensorgramCurveFilterModel.ComposeFlowCellFilterItem(curve.Spot.FlowCell), true));
                SensorgramTypeFilter.AddFilterSectionItem(flowCurveFilterSectionItemViewModel);
            }

            // Reference-subtracted sensorgram curves add one included item per distinct composed
            // curve name to the reference-subtracted section.
            if (curve.IsSensorgramCurve() && curve.CurveType == CurveType.SensorgramReferenceSubtracted)
            {
                var referenceSubtractedName = SensorgramCurveFilterModel.ComposeFlowCellReferenceSubtractedFilterItem(curve.CurveName);

                if (!SensorgramReferenceSubtractedTypeFilter.FilterSectionItems.Any(curveFilterSectionItemViewModel =>
                            curveFilterSectionItemViewModel.DisplayName.Equals(referenceSubtractedName)))
                {
                    var reducedCurveFilterSectionItemViewModel = new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel(referenceSubtractedName, true));
                    SensorgramReferenceSubtractedTypeFilter.AddFilterSectionItem(reducedCurveFilterSectionItemViewModel);
                }
            }

            // Plain sensorgram curves share a single Raw item in the sensorgram section, whatever
            // flow cell they come from.
            if (curve.IsSensorgramCurve() && (curve.CurveType == CurveType.Sensorgram))
            {
                if (!SensorgramTypeFilter.FilterSectionItems.Any(curveFilterSectionItemViewModel =>
                        curveFilterSectionItemViewModel.DisplayName.Equals(SensorgramTypeExtensions.ToDisplayName(SensorgramType.Raw))))
                {
                    var rawCurveFilterSectionItemViewModel = new CurveFilterSectionItemViewModel(new CurveFilterSectionItemModel(SensorgramTypeExtensions.ToDisplayName(SensorgramType.Raw), true));
                    SensorgramTypeFilter.AddFilterSectionItem(rawCurveFilterSectionItemViewModel);
                }
            }
        }

        /// <summary>
        /// Raises IsIncludedChanged before the IsIncluded property change; all three sections route
        /// their status changes here.
        /// </summary>
        private void CurveFilterSectionIncludedStatusChanged()
        {
            IsIncludedChanged?.Invoke(this, EventArgs.Empty);
            RaisePropertyChanged(() => IsIncluded);
        }

        /// <summary>
        /// Cleanup runs once: the sections are unhooked and disposed, and Filters is emptied and
        /// nulled, leaving the filter unusable afterwards. The base Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ClearChannelFilter();
                    ClearSensorgramTypeFilter();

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
        /// <summary>
        /// Asks each of the three sections to refresh its displayed included state; it relies on
        /// the sections, which no longer exist after Dispose.
        /// </summary>
        public void UpdateGuiIncludeStatus()
        {
            ChannelFilter.UpdateGuiIncludedStatus();
            SensorgramTypeFilter.UpdateGuiIncludedStatus();
            SensorgramReferenceSubtractedTypeFilter.UpdateGuiIncludedStatus();
        }
    }
}
