using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// One filter of the antibodies of a heat map axis.
    /// </summary>
    public interface IHeatMapFilter
    {
        IEnumerable<AntibodyIdentifier> Filter(EpitopeBinningResults results, IEnumerable<AntibodyIdentifier> sorted);
    }
}
