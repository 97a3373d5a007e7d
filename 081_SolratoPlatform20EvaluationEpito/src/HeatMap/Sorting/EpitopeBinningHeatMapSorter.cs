/*
 * Configures HeatMapSorter so that None keeps the results' own antibody order, and GroupByBin
 * flattens the bin groups from the grouping provider into one list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// Epitope Binning heat map sorting behavior.
    /// </summary>
    public class EpitopeBinningHeatMapSorter : HeatMapSorter
    {
        /// <summary>
        /// Only BinSorting uses binGrouper; any other sorting type makes HeatMapSorter.Sort throw
        /// ArgumentException.
        /// </summary>
        public EpitopeBinningHeatMapSorter(IEpitopeBinningBinGroupingProvider binGrouper) : base(new Dictionary<HeatMapSortingType, IHeatMapSorter>
        {
            { HeatMapSortingType.None, new NoSorting() },
            { HeatMapSortingType.GroupByBin, new BinSorting(binGrouper) }
        })
        {
        }
    }
}
