using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// A heat map antibody sorter for grouping by bin.
    /// </summary>
    internal class BinSorting : IHeatMapSorter
    {
        public BinSorting(IEpitopeBinningBinGroupingProvider grouper)
        {
            Grouper = grouper;
        }

        /// <summary>
        /// The epitope binning grouping by bin handler.
        /// </summary>
        public IEpitopeBinningBinGroupingProvider Grouper { get; }

        /// <summary>
        /// Sorts by bins.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> Sort(EpitopeBinningResults results, HeatMapSortingType sorting)
        {
            // The grouping is two levels deep, so flattening twice yields antibodies in grouping
            // order with no sorting of its own.
            return Grouper.GetGrouping().SelectMany(o => o).SelectMany(o => o).ToList();
        }
    }
}
