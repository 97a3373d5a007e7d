using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// A heat map antibody filter for showing all antibodies.
    /// </summary>
    internal class NoFiltering : IHeatMapFilter
    {
        /// <summary>
        /// Performs no filtering.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> Filter(EpitopeBinningResults results, IEnumerable<AntibodyIdentifier> sorted)
        {
            // Copied to a list so the result does not change with the source sequence.
            return sorted.ToList();
        }
    }
}
