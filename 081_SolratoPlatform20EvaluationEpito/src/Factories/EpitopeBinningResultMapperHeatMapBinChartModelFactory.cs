/*
 * Builds the result mapper, the heat map and the bin chart models of an epitope binning evaluation
 * and returns them together with the bin chart's column, metadata and selection models. One bin
 * grouping provider is shared by the heat map sorter, the result mapper and the bin chart. One
 * name-to-metadata mapper and one metadata provider are shared by the bin chart side and the
 * result mapper's curve lookup. Because of this sharing, grouping results are read through the
 * same objects by all three models.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    internal static class EpitopeBinningResultMapperHeatMapBinChartModelFactory
    {
        public static EpitopeBinningResultMapperHeatMapBinChartModels CreateResultMapperHeatMapBinChartModels(
            EpitopeBinningEntity epitopeBinningEntity,
            EpitopeBinningTableModel tableModel,
            EpitopeBinningAssignableInjectionsModel assignableInjectionsModel,
            IEpitopeBinningParameters epitopeBinningParameters,
            GroupingModel groupingModel,
            SensorgramRelatedModels sensorgramRelatedModels,
            AssignableEpitopeBinningResultsProvider epitopeBinningResultProvider,
            IUpdateModule updater,
            EpitopeBinningCurvePointSourceFactory curvePointSourceFactory,
            IAntibodyNameProvider antibodyNameProvider)
        {
            // This one instance goes to the heat map sorter, the result mapper and the bin chart
            // model, so grouping set on it is seen by all three.
            var binGroupingProvider = new AssignableBinGroupingProvider();
            var heatMapModel = EpitopeBinningHeatMapModelFactory.CreateHeatMapModel(epitopeBinningEntity, curvePointSourceFactory, groupingModel, tableModel, updater, epitopeBinningResultProvider, antibodyNameProvider, binGroupingProvider);

            // Bin chart columns come from the table model; this provider is shared by the
            // selection, the preferred-source and the metadata models.
            var binChartColumnProvider = new BinChartColumnProvider(tableModel);
            var binChartMetadataSelectionModel = new BinChartMetadataSelectionModel(epitopeBinningEntity.BinChart, binChartColumnProvider);
            // The same mapper is used by the metadata provider and by the name-to-curves mapper
            // inside the result mapper.
            var nameToMetadataMapper = new BinChartNameToMetadataMapper();
            var preferredSourceProvider = new BinChartPreferredSourceProvider(binChartColumnProvider, assignableInjectionsModel);
            var metadataProvider = new BinChartMetadataProvider(binChartColumnProvider, preferredSourceProvider, nameToMetadataMapper, binChartMetadataSelectionModel);

            // The result mapper receives the shared results and bin grouping providers as well as
            // the metadata lookup built above.
            var resultMapper = CreateResultMapper(epitopeBinningParameters, groupingModel, sensorgramRelatedModels.SensorgramModel, epitopeBinningResultProvider, binGroupingProvider, nameToMetadataMapper, metadataProvider, updater, assignableInjectionsModel);
            var binChartModel = EpitopeBinningBinChartModelFactory.CreateBinChartModel(epitopeBinningEntity.BinChart, antibodyNameProvider, epitopeBinningResultProvider, binGroupingProvider);

            // The column provider, the metadata provider and the selection model are returned
            // along with the three main models, so callers reach the same shared instances.
            return new EpitopeBinningResultMapperHeatMapBinChartModels(resultMapper, heatMapModel, binChartModel, binChartColumnProvider, metadataProvider, binChartMetadataSelectionModel);
        }

        private static EpitopeBinningResultMapper CreateResultMapper(IEpitopeBinningParameters epitopeBinningParameters, GroupingModel groupingModel, EpitopeBinningSensorgramModel sensorgramModel, AssignableEpitopeBinningResultsProvider epitopeBinningResultProvider,
            AssignableBinGroupingProvider binGroupingProvider, BinChartNameToMetadataMapper nameToMetadataMapper, IBinChartMetadataProvider metadataProvider, IUpdateModule updater, EpitopeBinningAssignableInjectionsModel assignableInjectionsModel)
        {
            // The binner and the bin grouper read the same parameters object, so changed bin
            // settings reach both of them.
            var optimizedEpitopeBinnerMk2 = new OptimizedEpitopeBinnerMk2(epitopeBinningParameters);
            var binGrouper = new BinGrouper(epitopeBinningParameters);

            // Maps bin chart names to curves by way of the shared name-to-metadata mapper and the
            // metadata provider.
            var binChartCurveProvider = new EpitopeBinningNameToCurvesMapper(nameToMetadataMapper, metadataProvider);

            return new EpitopeBinningResultMapper(groupingModel, sensorgramModel, epitopeBinningResultProvider, binGroupingProvider, binChartCurveProvider, updater, assignableInjectionsModel, optimizedEpitopeBinnerMk2, binGrouper);
        }
    }
}
