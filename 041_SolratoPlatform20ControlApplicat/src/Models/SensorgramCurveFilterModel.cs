using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Models;
using Solrato.Platform20.DAL.Entity.Models;
using Resources = Solrato.Platform20.Control.ApplicationManagement.Properties.Resources;

namespace Solrato.Platform20.Control.ApplicationManagement.Models
{
    /// <summary>
    /// Holds three filter sections (channel, flow cell, reference subtracted), keyed by section
    /// name in FilterSectionModels so Clone and Equals can work over all of them at once.
    /// </summary>
    public class SensorgramCurveFilterModel : ModelBase
    {
        private Boolean _disposed;
        private const String ChannelFilterSectionName = "Channel Filter";
        private const String SensorgramTypeFilterSectionName = "Flow Cell Filter";
        private const String SensorgramReferenceSubtractedTypeFilterSectionName = "Reference Subtracted";
        public const string FlowCellItem = "Flow cell";
        internal CurveFilterSectionModel ChannelFilter { get; }
        internal CurveFilterSectionModel SensorgramTypeFilter { get; }
        internal CurveFilterSectionModel SensorgramReferenceSubtractedTypeFilter { get; }
        private Dictionary<String, CurveFilterSectionModel> FilterSectionModels { get; set; }

        /// <summary>
        /// Builds the flow cell filter item text, e.g. 3 gives "Flow cell 3" under the current
        /// culture; it must match the items the flow cell section offers.
        /// </summary>
        public static string ComposeFlowCellFilterItem(int flowCellNumber)
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} {1}", FlowCellItem, flowCellNumber);
        }

        /// <summary>
        /// Turns a reference subtracted curve name into its filter item by taking all text after
        /// "Fc=", e.g. "Curve Fc=2-1" gives "Flow cell 2-1"; a name without "Fc=" comes back
        /// unchanged.
        /// </summary>
        public static string ComposeFlowCellReferenceSubtractedFilterItem(string curveName)
        {
            int indexOfEquals = curveName.IndexOf("Fc=", StringComparison.InvariantCulture);
            if (indexOfEquals > -1)
            {
                // The 3 skips the length of "Fc=" itself.
                return "Flow cell " + curveName.Substring(indexOfEquals + 3);
            }
            return curveName;
        }

        #region Methods

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }

        private bool _isExpanded = true;

        /// <summary>
        /// Initialize a new instance of <see cref="SensorgramCurveFilterModel"/> class.
        /// </summary>
        public SensorgramCurveFilterModel()
        {
            FilterSectionModels = new Dictionary<String, CurveFilterSectionModel>();

            ChannelFilter = new CurveFilterSectionModel(ChannelFilterSectionName);
            FilterSectionModels.Add(ChannelFilterSectionName, ChannelFilter);

            SensorgramTypeFilter = new CurveFilterSectionModel(SensorgramTypeFilterSectionName);
			FilterSectionModels.Add(SensorgramTypeFilterSectionName, SensorgramTypeFilter);

            SensorgramReferenceSubtractedTypeFilter = new CurveFilterSectionModel(SensorgramReferenceSubtractedTypeFilterSectionName);
            FilterSectionModels.Add(SensorgramReferenceSubtractedTypeFilterSectionName, SensorgramReferenceSubtractedTypeFilter);
		}

        /// <summary>
        /// Initialize a new instance from already built sections keyed by section name.
        /// </summary>
        private SensorgramCurveFilterModel(Dictionary<String, CurveFilterSectionModel> sections)
        {
            FilterSectionModels = sections;
            ChannelFilter = sections[ChannelFilterSectionName];
            SensorgramTypeFilter = sections[SensorgramTypeFilterSectionName];
            SensorgramReferenceSubtractedTypeFilter = sections[SensorgramReferenceSubtractedTypeFilterSectionName];
        }

        /// <summary>
        /// Apply the filter to the result (collection of <see cref="Curve"/>).
        /// </summary>
        /// <param name="curves">Collection of curves.</param>
        /// <returns>The filtered collection of curves.</returns>
        public List<Curve> ApplyFilter(IEnumerable<Curve> curves)
		{
			// Channel Filter
			if (ChannelFilter.IsFilterUsedForFiltering)
			{
				curves = ApplyChannelFilter(curves);
			}

			// Sensorgram Type Filter
			if (SensorgramTypeFilter.IsFilterUsedForFiltering || SensorgramReferenceSubtractedTypeFilter.IsFilterUsedForFiltering)
			{
				// The flow cell step runs when either the flow cell or the reference subtracted
				// section is used, because both sections are read inside it.
				curves = ApplySensorgramTypeFilter(curves);
			}

			// Order sensorgrams by Sensorgram type and flowchannel
			curves = curves
				.OrderBy(c => c.CurveType)
				.ThenBy(c => c.Spot == null ? 0 : c.Spot.FlowCell)
				.ThenBy(c => c.Spot == null ? 0 : c.Spot.FlowChannel);

		    return curves.ToList();
		}

        /// <summary>
        /// Applies the channel filter.
        /// </summary>
        /// <returns>The channel filtered collection of curves.</returns>
        private IEnumerable<Curve> ApplyChannelFilter(IEnumerable<Curve> result)
        {
            String[] filterIncluded = ChannelFilter.FilterSectionItemsIncluded;

            // Return active curves if No filters are included.
            if (filterIncluded.Contains("None"))
            {
                return result.Where(curve =>
                    curve.Spot == null || (curve.Spot != null
                                           && filterIncluded.Contains(curve.Spot.FlowChannel
                                               .ToString(System.Globalization.CultureInfo.CurrentCulture))));
            }
            return result.Where(curve => curve.Spot != null && filterIncluded.Contains(curve.Spot.FlowChannel.ToString(System.Globalization.CultureInfo.CurrentCulture)));
        }

        /// <summary>
        /// Applies the sensorgram type filter.
        /// </summary>
        /// <returns>The sensorgram type filtered collection of curves.</returns>
        private IEnumerable<Curve> ApplySensorgramTypeFilter(IEnumerable<Curve> result)
        {
            String[] filterIncluded = SensorgramTypeFilter.FilterSectionItemsIncluded;
            String[] referenceSubtractedFilterIncluded = SensorgramReferenceSubtractedTypeFilter.FilterSectionItemsIncluded;

            // Return all reference subtracted and active sensorgrams if No filters are included.
            if (filterIncluded.Contains("None"))
            {
                // This branch keeps curves without a spot plus those whose flow cell item
                // is included, and skips the reference subtracted section entirely.
                return result.Where(curve => curve.Spot == null || (curve.Spot != null && filterIncluded.Contains(ComposeFlowCellFilterItem(curve.Spot.FlowCell))));
            }

            // Get selected raw data flow cells
            List<Curve> flowCellIncluded = new List<Curve>();
            flowCellIncluded.AddRange(result.Where(curve => curve.CurveType == CurveType.Sensorgram && filterIncluded.Contains(ComposeFlowCellFilterItem(curve.Spot.FlowCell))));
			flowCellIncluded.AddRange(result.Where(curve => curve.CurveType == CurveType.SensorgramReferenceSubtracted && referenceSubtractedFilterIncluded.Contains(ComposeFlowCellReferenceSubtractedFilterItem(curve.CurveName))));
			
			return flowCellIncluded;
        }  

        /// <summary>
        /// The clone method.
        /// </summary>
        /// <returns>
        /// <see cref="ModelBase"/>.
        /// </returns>
        public override object Clone()
        {
            SensorgramCurveFilterModel clone = null;

            try
            {
                // The clone is built from cloned sections keyed by their Name; its three section
                // properties point at those cloned sections.
                clone = new SensorgramCurveFilterModel(
                               FilterSectionModels.Values.Select(m => (CurveFilterSectionModel)m.Clone()).ToDictionary(
                                   k => k.Name));
            }
            catch (Exception)
            {
                if (clone != null)
                {
                    clone.Dispose();
                }
                throw;
            }
            return clone;
        }

        /// <summary>
        /// Test for equality between to <see cref="ModelBase"/> objects. 
        /// </summary>
        /// <param name="other">
        /// Other <see cref="ModelBase"/>. 
        /// </param>
        /// <returns>
        /// True if equals, otherwise false. 
        /// </returns>
        public override bool Equals(ModelBase other)
        {
            var o = other as SensorgramCurveFilterModel;

            // SequenceEqual compares the key/value pairs in dictionary order, so both sides need
            // the same sections in the same order to be equal.
            return o != null && FilterSectionModels.SequenceEqual(o.FilterSectionModels);
        }

        /// <summary>
        /// The open method. This method will be called when an model is opened. 
        /// </summary>
        public override Boolean Open()
        {
            return true;
        }

        /// <summary>
        /// The save method. This method will be called when an model is saved.
        /// </summary>
        public override Boolean Save()
        {
            return true;
        }

        /// <summary>
        /// Method to free resources used by the model.
        /// </summary>
        /// <param name="disposing">If true, method has been called directly or indirectly by a
        /// user's code. Managed and unmanaged resources can be disposed. 
        /// False, method has been called by the runtime from inside the finalizer and should not 
        /// reference other objects. Only unmanaged resources can be disposed.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    ChannelFilter.Dispose();
                    SensorgramTypeFilter.Dispose();
                    SensorgramReferenceSubtractedTypeFilter.Dispose();
                }
                // Free unmanaged resources.
                _disposed = true;
            }

            // Need to call base class for proper cleanup.
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}
