using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning
{
    /// <summary>
    /// Groups the bins of binned results for the heat map and bin chart.
    /// </summary>
    public interface IBinGrouper
    {
        BinGroupingResults GetGrouped(EpitopeBinningResults results);
    }
}
