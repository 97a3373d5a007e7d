/*
 * Builds a BinChartModel from a stored bin chart entity, passing the name and results providers
 * straight through and wrapping the grouping provider in a BinChartBinGroupProvider that also
 * receives the results provider.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    public static class EpitopeBinningBinChartModelFactory
    {
        public static BinChartModel CreateBinChartModel(EpitopeBinningBinChartEntity binChartEntity, IAntibodyNameProvider antibodyNameProvider, IEpitopeBinningResultsProvider epitopeBinningResultProvider, IEpitopeBinningBinGroupingProvider binGroupingProvider)
        {
            // The same results provider instance goes both to the chart model and to its group
            // provider.
            return new BinChartModel(binChartEntity, antibodyNameProvider, epitopeBinningResultProvider, new BinChartBinGroupProvider(binGroupingProvider, epitopeBinningResultProvider));
        }
    }
}
