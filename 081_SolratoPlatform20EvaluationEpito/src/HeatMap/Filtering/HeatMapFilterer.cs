using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// An implementation of a heat map filter that performs filtering by dispatching to an inner filtering object.
    /// </summary>
    public class HeatMapFilterer : IHeatMapFilterer
    {
        private Dictionary<HeatMapFilterType, IHeatMapFilter> Filters { get; }

        public HeatMapFilterer(IDictionary<HeatMapFilterType, IHeatMapFilter> filters)
        {
            // The map is copied, so the caller's dictionary can change afterwards without effect.
            Filters = new Dictionary<HeatMapFilterType, IHeatMapFilter>(filters);
        }

        /// <summary>
        /// Dispatches filtering behavior to inner filter.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> Filter(EpitopeBinningResults results, IEnumerable<AntibodyIdentifier> sorted, HeatMapFilterType filterType)
        {
            // An unregistered filter type throws KeyNotFoundException from the indexer.
            return Filters[filterType].Filter(results, sorted);
        }
    }
}
