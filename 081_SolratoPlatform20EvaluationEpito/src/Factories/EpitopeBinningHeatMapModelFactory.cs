/*
 * Builds the heat map model of an epitope binning evaluation and wires its column-interaction
 * metadata into the shared update module. The public method first creates the metadata model and
 * then registers it with the updater. Only after that does it build the heat map around it. The
 * metadata model reads the selected curve group and the column list through delegates, so it sees
 * their values at call time rather than at construction. The same updater instance is handed to
 * the metadata model, the dependency registration and the heat map.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    internal static class EpitopeBinningHeatMapModelFactory
    {
        /// <summary>
        /// Runs three steps in fixed order, and the metadata model made in the first step is reused
        /// in the last. The result is a heat map whose metadata and update handling share one
        /// updater with the rest of the evaluation.
        /// </summary>
        public static HeatMapModel CreateHeatMapModel(
            EpitopeBinningEntity epitopeBinningEntity,
            EpitopeBinningCurvePointSourceFactory curvePointSourceFactory,
            GroupingModel groupingModel,
            EpitopeBinningTableModel tableModel,
            IUpdateModule updater,
            IEpitopeBinningResultsProvider epitopeBinningResultProvider,
            IAntibodyNameProvider antibodyNameProvider,
            IEpitopeBinningBinGroupingProvider binGroupingProvider)
        {
            var tableColumnInteractionMetadataModel = CreateMetadataProvider(epitopeBinningEntity, curvePointSourceFactory, groupingModel, tableModel, updater);
            RegisterUpdateDependencies(updater, tableColumnInteractionMetadataModel);

            return CreateHeatMapModel(epitopeBinningEntity, epitopeBinningResultProvider, antibodyNameProvider, updater, binGroupingProvider, tableColumnInteractionMetadataModel);
        }

        private static TableColumnInteractionMetadataModel CreateMetadataProvider(
            EpitopeBinningEntity epitopeBinningEntity,
            EpitopeBinningCurvePointSourceFactory curvePointSourceFactory,
            GroupingModel groupingModel,
            EpitopeBinningTableModel tableModel,
            IUpdateModule updater)
        {
            // The heat-map-specific columns are built once, here, and captured by the column
            // delegate below.
            var heatMapColumns = EpitopeBinningHeatMapColumnsFactory.CreateForHeatMap(curvePointSourceFactory.CreateHeatMapSpecials());

            return new TableColumnInteractionMetadataModel(
                () => groupingModel.CurveGroups.FirstOrDefault(g => g.IsSelected)?.AllCurves,
                () => heatMapColumns.Concat(tableModel.CurrentColumns).ToList(),
                epitopeBinningEntity.HeatMap,
                updater);
        }

        private static void RegisterUpdateDependencies(IUpdateModule updater, TableColumnInteractionMetadataModel metadataProvider)
        {
            // A change of either the grouping or the results triggers OnCurveChanged, and
            // HeatMapMetadataChanged is the trigger paired with that handler.
            updater.RegisterUpdateDependency(
                new[]
                {
                    UpdateTriggers.EpitopeBinningGroupingChanged,
                    UpdateTriggers.EpitopeBinningResultsChanged
                },
                metadataProvider.OnCurveChanged,
                new[]
                {
                    UpdateTriggers.HeatMapMetadataChanged
                });
        }

        private static HeatMapModel CreateHeatMapModel(
            EpitopeBinningEntity epitopeBinningEntity,
            IEpitopeBinningResultsProvider epitopeBinningResultProvider,
            IAntibodyNameProvider antibodyNameProvider,
            IUpdateModule updater,
            IEpitopeBinningBinGroupingProvider binGroupingProvider,
            TableColumnInteractionMetadataModel tableColumnInteractionMetadataModel)
        {
            return new HeatMapModel(
                epitopeBinningEntity.HeatMap,
                epitopeBinningResultProvider,
                antibodyNameProvider,
                updater,
                new EpitopeBinningHeatMapSorter(binGroupingProvider),
                new EpitopeBinningHeatMapFilterer(true),
                new EpitopeBinningHeatMapFilterer(false),
                tableColumnInteractionMetadataModel);
        }
    }
}
