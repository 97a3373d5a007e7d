/*
 * Bundles the result mapper, the heat map, the bin chart and three bin-chart collaborators (column
 * provider, metadata provider and metadata selection) into one object, so they can be passed
 * around together. The constructor sets all six once, and they are exposed through get-only
 * properties. The class contains no logic of its own.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class EpitopeBinningResultMapperHeatMapBinChartModels
    {
        public EpitopeBinningResultMapper EpitopeBinningResultMapper { get; }
        public HeatMapModel HeatMapModel { get; }
        public BinChartModel BinChartModel { get; }
        public IBinChartColumnProvider ColumnProvider { get; }
        public IBinChartMetadataProvider BinChartMetadataProvider { get; }
        public IBinChartMetadataSelectionModel BinChartMetadataSelectionModel { get; }

        /// <summary>
        /// Arguments are stored exactly as given, with no null checks, so a missing collaborator
        /// shows up only when a caller uses it.
        /// </summary>
        public EpitopeBinningResultMapperHeatMapBinChartModels(EpitopeBinningResultMapper epitopeBinningResultMapper,
        HeatMapModel heatMapModel, BinChartModel binChartModel, 
        IBinChartColumnProvider columnProvider, IBinChartMetadataProvider binChartMetadataProvider, IBinChartMetadataSelectionModel binChartMetadataSelectionModel)
        {
            EpitopeBinningResultMapper = epitopeBinningResultMapper;
            HeatMapModel = heatMapModel;
            BinChartModel = binChartModel;
            ColumnProvider = columnProvider;
            BinChartMetadataProvider = binChartMetadataProvider;
            BinChartMetadataSelectionModel = binChartMetadataSelectionModel;
        }
    }
}
