using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// An implementation of a heat map sorter that performs sorting by dispatching to an inner sorting object.
    /// </summary>
    public class HeatMapSorter : IHeatMapSorter
    {
        private readonly Dictionary<HeatMapSortingType, IHeatMapSorter> _sorters;

        public HeatMapSorter(IDictionary<HeatMapSortingType, IHeatMapSorter> sorters)
        {
            // The map is copied, so later changes to the caller's dictionary have no effect.
            _sorters = new Dictionary<HeatMapSortingType, IHeatMapSorter>(sorters);
        }

        /// <summary>
        /// Sorts the antibodies in the given results according to the given sorting method.<para/>
        ///
        /// Dispatches sorting behavior to inner sorter.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> Sort(EpitopeBinningResults results, HeatMapSortingType sorting)
        {
            if (!_sorters.TryGetValue(sorting, out var sorter))
            {
                // An unregistered sorting type fails here rather than falling back to some default
                // order.
                throw new ArgumentException(Formatter.Invariant($"Sorting {sorting} is not supported."));
            }
            return sorter.Sort(results, sorting);
        }
    }
}
