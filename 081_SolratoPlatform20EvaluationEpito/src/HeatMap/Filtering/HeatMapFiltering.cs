using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// A filterer of Epitope Binning heat map elements.
    /// </summary>
    public class HeatMapFiltering
    {
        private UpdateTriggeringValue<HeatMapFilterType, IEnumerable<AntibodyIdentifier>> _filter;

        public HeatMapFiltering(IEpitopeBinningResultsProvider resultProvider, IHeatMapFilterer filterer, HeatMapSorting sorter, HeatMapFilterType initial, IUpdateModule updater)
        {
            // Filtering reads SortedAntibodies, so it reruns when results or sorting change and
            // then raises HeatMapFilterChanged.
            _filter = new UpdateTriggeringValue<HeatMapFilterType, IEnumerable<AntibodyIdentifier>>(new InvalidatableMapping<HeatMapFilterType, IEnumerable<AntibodyIdentifier>>(
                    filterType => filterer.Filter(resultProvider.GetResults(), sorter.SortedAntibodies, filterType)), initial, updater,
                new[] { UpdateTriggers.EpitopeBinningResultsChanged, UpdateTriggers.HeatMapSortingChanged }, new[] { UpdateTriggers.HeatMapFilterChanged });
        }

        /// <summary>
        /// The filter type of the filter model.
        /// </summary>
        public HeatMapFilterType FilterType { get { return _filter.Value; } set { _filter.Value = value; } }
        /// <summary>
        /// The filtered list of antibodies.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> FilteredAntibodies => _filter.MappedValue;

        /// <summary>
        /// Invalidates the current heat map filtering-dependent variables.
        /// </summary>
        public void Invalidate()
        {
            _filter.Invalidate();
        }
    }
}
