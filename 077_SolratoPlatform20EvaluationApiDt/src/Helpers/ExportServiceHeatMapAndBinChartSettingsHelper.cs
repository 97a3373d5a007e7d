/*
 * Converts heat map and bin chart models into API settings objects for export. Heat map sorting
 * and filtering go through explicit switches that throw for any value they do not list, while the
 * bin chart enums are converted by matching names through EnumHelper. The cell contents and tag-by
 * texts come from a temporary EpitopeBinningColumnViewModel that is built only to read its Name.
 */
using System;
using ApiSettings = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.EpitopeBinning;
using ApiConverter = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceHeatMapAndBinChartSettingsHelper
    {
        public static ApiSettings.HeatMap GetHeatMapSettings(HeatMapModel model)
        {
            // The column view model is created with an empty string and null, and only its Name is
            // used, derived from the selected metadata source.
            return new ApiSettings.HeatMap
            {
                Sorting = ApiConverter.EnumDataConverter.ToEnumData(GetSorting(model.SettingsModel.SortingSetting)),
                Filtering = ApiConverter.EnumDataConverter.ToEnumData(GetFiltering(model.SettingsModel.FilteringSetting)),
                CellContents =
                    new EpitopeBinningColumnViewModel(
                        model.MetadataProvider.Selected,
                        string.Empty,
                        null).Name
            };
        }


        /// <summary>
        /// The domain "None" sorting is exported as ByCycle and GroupByBin as ByBin; any other
        /// value throws ArgumentOutOfRangeException, so new domain values must be added here before
        /// they can be exported.
        /// </summary>
        private static ApiSettings.HeatMapSortingType GetSorting(HeatMapSortingType heatMapSortingType)
        {
            switch (heatMapSortingType)
            {
                case HeatMapSortingType.None:
                    return ApiSettings.HeatMapSortingType.ByCycle;
                case HeatMapSortingType.GroupByBin:
                    return ApiSettings.HeatMapSortingType.ByBin;
                default:
                    throw new ArgumentOutOfRangeException("heatMapSortingType", heatMapSortingType, null);
            }
        }

        /// <summary>
        /// Only None and RemoveEmptyRowsAndColumns are mapped (the latter to RemoveEmpty); any
        /// other filter value throws.
        /// </summary>
        private static ApiSettings.HeatMapFilterType GetFiltering(HeatMapFilterType heatMapFilterType)
        {
            switch (heatMapFilterType)
            {
                case HeatMapFilterType.None:
                    return ApiSettings.HeatMapFilterType.None;
                case HeatMapFilterType.RemoveEmptyRowsAndColumns:
                    return ApiSettings.HeatMapFilterType.RemoveEmpty;
                default:
                    throw new ArgumentOutOfRangeException("heatMapFilterType", heatMapFilterType, null);
            }
        }

        /// <summary>
        /// ApplyTagTo is derived from the metadata provider's antibody order, and LegendPlacement
        /// from the model, both by enum name, so each source value needs a same-named API member.
        /// </summary>
        public static ApiSettings.BinChart GetBinChartSettings(BinChartModel model, IBinChartMetadataProvider binChartMetadataProvider)
        {
            return new ApiSettings.BinChart()
            {
                ApplyTagTo = ApiConverter.EnumDataConverter.ToEnumData(EnumHelper.MapByName<ApiSettings.BinChartAntibodyOrder>(binChartMetadataProvider.AntibodyOrder)),
                ShowBinConnections = model.IsConnectionLayerVisible,
                ShowAntibodyTags = model.IsTagLayerVisible,
                LegendPlacement = ApiConverter.EnumDataConverter.ToEnumData(EnumHelper.MapByName<Insight.Api.Current.Evaluation.DataTransferObjects.Charts.LegendBoxPlacement>(model.LegendPlacementLocation)),
                TagBy = new EpitopeBinningColumnViewModel(
                        binChartMetadataProvider.SelectedMetadataSource,
                        string.Empty,
                        null).Name
            };
        }
    }
}
