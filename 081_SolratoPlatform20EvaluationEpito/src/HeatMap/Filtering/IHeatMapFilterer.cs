using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// Filters the sorted antibodies of a heat map axis with the chosen filter type.
    /// </summary>
    public interface IHeatMapFilterer
    {
        IEnumerable<AntibodyIdentifier> Filter(EpitopeBinningResults results, IEnumerable<AntibodyIdentifier> sorted, HeatMapFilterType filterType);
    }
}
