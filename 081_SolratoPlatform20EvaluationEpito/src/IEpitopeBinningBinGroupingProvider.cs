using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness
{
    /// <summary>
    /// Gives access to the current grouping of the bins.
    /// </summary>
    public interface IEpitopeBinningBinGroupingProvider
    {
        BinGroupingResults GetGrouping();
    }
}
