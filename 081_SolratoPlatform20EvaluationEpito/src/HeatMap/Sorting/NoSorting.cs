using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// A heat map antibody sorter for no explicit sorting.
    /// </summary>
    internal class NoSorting : IHeatMapSorter
    {
        /// <summary>
        /// Returns antibodies in results in order.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> Sort(EpitopeBinningResults results, HeatMapSortingType sorting)
        {
            // Keeps the order in which the results list their antibody data, which the display
            // names as by cycle.
            return results.AllAntibodyData.Select(a => a.Antibody).ToList();
        }
    }
}
