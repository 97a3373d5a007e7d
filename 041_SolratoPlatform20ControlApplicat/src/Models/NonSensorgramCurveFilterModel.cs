/*
 * Filters and sorts curves through two sections, one keyed on curve name and one on curve type
 * label. Both sections are created at construction and held twice: as properties and in a
 * dictionary by section name, which the filter lambdas read. ApplyFilter runs a section only when
 * it excludes something, then orders the result by name and then type. The class also raises an
 * event when its expanded state changes and disposes the sections on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    public class NonSensorgramCurveFilterModel : IDisposable, ICloneable
    {
        private const string NameFilterSectionName = "Name Filter";
        private const string CurveTypeFilterSectionName = "Curve Type Filter";
        private bool _disposed;
        private bool _isExpanded = true;

        public NonSensorgramCurveFilterModel()
        {
            FilterSections = new Dictionary<string, CurveFilterSectionModel>();

            NameFilter = new CurveFilterSectionModel(NameFilterSectionName);
            FilterSections.Add(NameFilterSectionName, NameFilter);

            CurveTypeFilter = new CurveFilterSectionModel(CurveTypeFilterSectionName);
            FilterSections.Add(CurveTypeFilterSectionName, CurveTypeFilter);
        }

        /// <summary>
        /// Used by Clone to wrap already cloned sections under the same two keys that the public
        /// constructor uses.
        /// </summary>
        private NonSensorgramCurveFilterModel(CurveFilterSectionModel nameFilter, CurveFilterSectionModel curveTypeFilter)
        {
            FilterSections = new Dictionary<string, CurveFilterSectionModel>
            {
                { NameFilterSectionName, nameFilter },
                { CurveTypeFilterSectionName, curveTypeFilter }
            };
            NameFilter = nameFilter;
            CurveTypeFilter = curveTypeFilter;
        }

        internal CurveFilterSectionModel NameFilter { get; }

        internal CurveFilterSectionModel CurveTypeFilter { get; }

        private Dictionary<string, CurveFilterSectionModel> FilterSections { get; set; }

        /// <summary>
        /// The early return means IsExpandedChanged fires only on a real change, and the field
        /// starts as true.
        /// </summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                if (_isExpanded == value)
                    return;

                _isExpanded = value;
                OnIsExpandedChanged();
            }
        }

        public Cycle Cycle { get; set; }

        public Run Run { get; private set; }

        /// <summary>
        /// Disposes every section and empties the dictionary, but NameFilter and CurveTypeFilter
        /// still refer to the same objects afterwards.
        /// </summary>
        private void ClearFilterSections()
        {
            if (FilterSections == null || FilterSections.Count == 0)
                return;

            foreach (var model in FilterSections.Values)
                model.Dispose();

            FilterSections.Clear();
        }

        /// <summary>
        /// Each step wraps a deferred query, so the section lookups inside the Where lambdas run
        /// once per curve when ToList enumerates. Example: names A, B and C with B excluded, and
        /// every type included, give A and C sorted by name.
        /// </summary>
        public List<Curve> ApplyFilter(IEnumerable<Curve> curves)
        {
            if (NameFilter.IsFilterUsedForFiltering)
                curves = ApplyNameFilter(curves);

            if (CurveTypeFilter.IsFilterUsedForFiltering)
                curves = ApplyCurveTypeFilter(curves);

            curves = curves.OrderBy(c => c.CurveName).ThenBy(c => c.CurveType);

            return curves.ToList();
        }

        private IEnumerable<Curve> ApplyNameFilter(IEnumerable<Curve> result)
        {
            // The curve name is formatted with the current culture, so an item's display name must
            // be written the same way for the curve to be kept.
            return result.Where(curve =>
                FilterSections[NameFilterSectionName].FilterSectionItemsIncluded
                    .Contains(curve.CurveName.ToString(CultureInfo.CurrentCulture)));
        }

        private IEnumerable<Curve> ApplyCurveTypeFilter(IEnumerable<Curve> result)
        {
            return result.Where(curve =>
                FilterSections[CurveTypeFilterSectionName].FilterSectionItemsIncluded
                    .Contains(curve.CurveType.ToDisplayName()));
        }

        public event EventHandler IsExpandedChanged;

        private void OnIsExpandedChanged()
        {
            IsExpandedChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The copy gets new sections that hold only their names, so their item lists are null and
        /// neither section filters. IsExpanded, Cycle and Run start at their defaults.
        /// </summary>
        public object Clone()
        {
            NonSensorgramCurveFilterModel clone = null;

            try
            {
                clone = new NonSensorgramCurveFilterModel(
                    (CurveFilterSectionModel) NameFilter.Clone(),
                    (CurveFilterSectionModel) CurveTypeFilter.Clone());
            }
            catch (Exception)
            {
                // clone is still null whenever the constructor throws, so nothing is disposed
                // here; the exception is rethrown.
                clone?.Dispose();
                throw;
            }

            return clone;
        }

        public static bool Open()
        {
            return true;
        }

        public static bool Save()
        {
            return true;
        }

        /// <summary>
        /// Managed cleanup runs only when called from Dispose(), while the finalizer path just sets
        /// the flag. The properties point at the same sections as the dictionary, so each section's
        /// Dispose is called twice.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (FilterSections != null) ClearFilterSections();

                Run = null;
                Cycle = null;

                NameFilter.Dispose();
                CurveTypeFilter.Dispose();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NonSensorgramCurveFilterModel()
        {
            Dispose(false);
        }
    }
}
