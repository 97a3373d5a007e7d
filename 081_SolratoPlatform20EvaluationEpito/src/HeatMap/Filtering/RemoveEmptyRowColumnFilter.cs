using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering
{
    /// <summary>
    /// A heat map antibody filter to remove empty rows or columns with no interactions.<para/>
    ///
    /// Filters by determining, for each antibody, if there is at least one interaction involving the antibody in the
    /// row or column indicated by the settings.
    /// </summary>
    internal class RemoveEmptyRowColumnFilter : IHeatMapFilter
    {
        private readonly bool _first;

        public RemoveEmptyRowColumnFilter(bool first)
        {
            _first = first;
        }

        public IEnumerable<AntibodyIdentifier> Filter(EpitopeBinningResults results, IEnumerable<AntibodyIdentifier> sorted)
        {
            // An antibody stays only if at least one interaction with data has it on this side;
            // interactions marked NoData do not count.
            var interactions = results.Interactions.Where(i => i.Blocking != EpitopeBinningBlockResponse.NoData).Select(i => _first ? i.First : i.Second).ToHashSet();
            // Keeps the order of the sorted input; an empty set removes every antibody.
            return sorted.Where(ab => interactions.Contains(ab)).ToList();
        }
    }
}
