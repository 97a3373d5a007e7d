using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// Groups antibodies into bins from their pairwise interactions.
    /// </summary>
    public interface IBinningAlgorithm
    {
        GroupingCollection<AntibodyIdentifier> Bin(IEnumerable<AntibodyData> antibodies, IEnumerable<Interaction> interactions);
    }
}
