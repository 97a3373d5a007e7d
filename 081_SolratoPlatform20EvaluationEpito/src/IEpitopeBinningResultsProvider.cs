using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// Gives access to the current epitope binning results.
    /// </summary>
    public interface IEpitopeBinningResultsProvider
    {
        EpitopeBinningResults GetResults();
    }
}
