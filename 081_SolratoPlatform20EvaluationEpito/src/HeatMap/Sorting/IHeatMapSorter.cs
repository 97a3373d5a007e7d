using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting
{
    /// <summary>
    /// Orders the antibodies of a heat map axis.
    /// </summary>
    public interface IHeatMapSorter
    {
        IEnumerable<AntibodyIdentifier> Sort(EpitopeBinningResults results, HeatMapSortingType sorting);
    }
}
