using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// An orderer of Epitope Binning heat map elements.
    /// </summary>
    public class HeatMapSorting
    {
        private UpdateTriggeringValue<HeatMapSortingType, IEnumerable<AntibodyIdentifier>> _sort;

        public HeatMapSorting(IEpitopeBinningResultsProvider resultProvider, IHeatMapSorter sorter, HeatMapSortingType initial, IUpdateModule updater)
        {
            // The sorted list is recomputed when results or bin grouping change, and a change
            // raises HeatMapSortingChanged for the filtering and the axis.
            _sort = new UpdateTriggeringValue<HeatMapSortingType, IEnumerable<AntibodyIdentifier>>(new InvalidatableMapping<HeatMapSortingType, IEnumerable<AntibodyIdentifier>>(sortingType => sorter.Sort(resultProvider.GetResults(), sortingType)), initial, updater,
                new[] { UpdateTriggers.EpitopeBinningResultsChanged, UpdateTriggers.EpitopeBinningBinGroupingChanged }, new[] { UpdateTriggers.HeatMapSortingChanged });
        }

        /// <summary>
        /// The antibodies known in this Epitope Binning project results, sorted by the heat map sorter.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> SortedAntibodies => _sort.MappedValue;
        /// <summary>
        /// The sorting method controlling the sorting behavior of this orderer model.
        /// </summary>
        public HeatMapSortingType SortingType { get { return _sort.Value; } set { _sort.Value = value; } }

        /// <summary>
        /// Invalidates the current heat map sorting-dependent variables.
        /// </summary>
        public void Invalidate()
        {
            _sort.Invalidate();
        }
    }
}
