/*
 * Holds a run's detector reads together with a filter section that has one item per read, built
 * from the read's description text. FilteredCurves and GetDetectorReadModels apply the filter each
 * time they are read, keeping reads whose rebuilt description is among the included items; when
 * the filter is not in use, all reads pass. The exports use this model as their
 * IDetectorReadModelProvider, so they follow the current filter selection. Open stores a clone as
 * LastOpenedModel and disposes the previous one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public class DipChartFilterModel : ModelBase, IDetectorReadModelProvider
    {
        private const string DetectorReadFilterItemName = "Detector read filter";

        internal CurveFilterSectionModel DetectorReadFilter { get; private set; }

        private ModelBase LastOpenedModel { get; set; }

        private bool _disposed;

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }
        private bool _isExpanded = true;

        public ReadOnlyCollection<DipCurveModel> FilteredCurves
        {
            // A new list is built on every read of this property.
            get { return new ReadOnlyCollection<DipCurveModel>(ApplyDipFilter(DetectorReads).ToList()); }
        }

        public DipChartFilterModel(List<DipDetectorReadModel> detectorReads)
        {
            if (detectorReads == null)
            {
                throw new ArgumentNullException("detectorReads");
            }

            DetectorReads = detectorReads;

            //Create detector read filter
            DetectorReadFilter = new CurveFilterSectionModel(DetectorReadFilterItemName);
            // One item is created per read, in the same order as DetectorReads.
            Collection<CurveFilterSectionItemModel> itemList = new Collection<CurveFilterSectionItemModel>();
            foreach (var readModel in DetectorReads)
            {
                var desc = readModel.CreateDetectorReadDescription(CultureInfo.CurrentCulture);
                itemList.Add(new CurveFilterSectionItemModel(desc, true));
            }
            DetectorReadFilter.FilterSectionItems = itemList;
        }


        public List<DipDetectorReadModel> DetectorReads { get; private set; }

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Only the reference to the list is dropped; the read models themselves are
                    // not disposed.
                    DetectorReads = null;
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        private IEnumerable<DipCurveModel> ApplyDipFilter(IEnumerable<DipDetectorReadModel> detectorReads)
        {
            var detectorReadsFiltered = ApplyDetectorReadFilter(detectorReads);

            // Flattens the dips of the reads that pass, keeping read order.
            return detectorReadsFiltered.SelectMany(d => d.Dips).ToList();
        }

        private IEnumerable<DipDetectorReadModel> ApplyDetectorReadFilter(IEnumerable<DipDetectorReadModel> detectorReads)
        {
            CurveFilterSectionModel curveFilterSection = DetectorReadFilter;
            // When the filter is not in use, the input is returned unchanged, including when it is
            // null.
            if (!curveFilterSection.IsFilterUsedForFiltering)
            {
                return detectorReads;
            }

            var result = new List<DipDetectorReadModel>();
            if (detectorReads != null)
            {
                var detectorReadsFilteOut = curveFilterSection.FilterSectionItemsIncluded;
                foreach (var detectorRead in detectorReads)
                {
                    var desc = detectorRead.CreateDetectorReadDescription(CultureInfo.CurrentCulture);
                    // Descriptions are rebuilt with CurrentCulture, as in the constructor, so a
                    // read matches its item only while the culture formats the text the same way.
                    if (detectorReadsFilteOut.Contains(desc))
                    {
                        result.Add(detectorRead);
                    }
                }
            }
            return result;
        }

        public override object Clone()
        {
            DipChartFilterModel clone = null;
            try
            {
                // The clone shares the same DetectorReads list and the same filter section object
                // rather than copies of them.
                clone = new DipChartFilterModel(DetectorReads)
                {
                    DetectorReadFilter = this.DetectorReadFilter,
                    IsExpanded = this.IsExpanded
                };
            }
            catch (Exception)
            {
                clone?.Dispose();
                throw;
            }
            return clone;
        }

        public override bool Equals(ModelBase other)
        {
            var clone = other as DipChartFilterModel;
            // Equality depends only on the filter section, not on the reads or on IsExpanded.
            return clone != null && DetectorReadFilter.Equals(clone.DetectorReadFilter);
            
        }

        public override bool Open()
        {
            LastOpenedModel?.Dispose();
            LastOpenedModel = Clone() as ModelBase;
            return true;
        }

        /// <summary>
        /// Nothing is persisted here; the method always reports success.
        /// </summary>
        public override bool Save()
        {
            return true;
        }

        public List<DipDetectorReadModel> GetDetectorReadModels()
        {
            return ApplyDetectorReadFilter(DetectorReads).ToList();
        }
    }
}
