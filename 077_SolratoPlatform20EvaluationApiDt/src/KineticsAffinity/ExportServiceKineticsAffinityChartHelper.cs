/*
 * Turns the kinetics-affinity dashboard state for one series into an exported chart object.
 * CreateChart builds the chart in three stages: chart axes and captions from the chart settings,
 * then a thumbnail section, then the legend. The thumbnail section uses the series' dashboard
 * details, or, for a series whose group key is listed as hidden, a fixed set of "Hidden series"
 * details. The legend and the returned curve-to-legend key map both come from the dashboard
 * thumbnails view model, which is populated when the legend items are requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using ResultStatusType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts.ResultStatusType;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
    internal class ExportServiceKineticsAffinityChartHelper
    {
        /// <summary>
        /// Returns the chart together with the curve-key to legend-key map that its legend was
        /// built from. The map comes from the same SetLegendBox call, so the two always describe
        /// the same legend.
        /// </summary>
        internal static (Chart chart, CurveKeyToLegendKeyMap curveKeyToLegendKeyMap) CreateChart(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series,
            IEnumerable<string> hiddenSeriesGroupKeys, IEnumerable<EvaluationManagement.CurveLogic.ICurveModel> curveModels, ChartType chartType, ChartSettingsViewModel chartSettingsViewModel,
            ChartCaptionModel chartCaptionModel, string systemCaption)
        {
            var chart = new Chart();
            // The enum is converted to its DTO form before it is stored on the display properties.
            chart.DisplayProperties.ChartType = EnumDataConverter.ToEnumData(chartType);
            SetChartAxesAndCaption(chartSettingsViewModel, chartCaptionModel, systemCaption, chart);
            // Fills the thumbnail section of the chart's display properties, which is separate
            // from the chart-level axes and captions set just before.
            SetThumbnailAxesAndCaption(kineticsAffinityViewModel, series, hiddenSeriesGroupKeys, chart);
            var curveKeyToLegendKeyMap = SetLegendBox(chartSettingsViewModel, kineticsAffinityViewModel.DashboardThumbnailsViewModel, curveModels, chart);
            return (chart, curveKeyToLegendKeyMap);
        }

        private static void SetChartAxesAndCaption(ChartSettingsViewModel chartSettingsViewModel, ChartCaptionModel chartCaptionModel, string chartSystemCaption, Chart chart)
        {
            ExportServiceChartHelper.SetAxisSettings(chartSettingsViewModel, chart);
            ExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartSystemCaption, chart);
        }

        private static void SetThumbnailAxesAndCaption(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series,
            IEnumerable<string> hiddenSeriesGroupKeys, Chart chart)
        {
            // The axis settings for the thumbnail come from the dashboard's thumbnail list, not
            // from the chart settings used for the main chart.
            var thumbnailListViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel;
            IDetailedThumbnailViewModel detailedThumbnailViewModel;
            // A hidden series is never looked up in the dashboard for details. The local
            // hidden-series object answers every detail field instead.
            if (hiddenSeriesGroupKeys.Contains(series.GroupKey))
            {
                detailedThumbnailViewModel = new HiddenDetailedThumbnailViewModel(series.GroupKey);
            }
            else
            {
                detailedThumbnailViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.GetDetailedThumbnailInfo(series);
            }
            // The thumbnail size comes from the model's thumbnail settings and decides which
            // caption form SetThumbnailCaption fills in.
            var thumbnailSize = kineticsAffinityViewModel.Model.ThumbnailSettings.ThumbnailSize;
            SetThumbnailAxesAndCaption(thumbnailListViewModel, detailedThumbnailViewModel, thumbnailSize, chart.DisplayProperties.Thumbnail);
        }

        private static void SetThumbnailAxesAndCaption(SingleChartThumbnailListViewModel thumbnailListViewModel, IDetailedThumbnailViewModel detailedThumbnailViewModel,
            ThumbnailSize thumbnailSize, Thumbnail thumbnail)
        {
            SetAxisSettingsThumbnail(thumbnailListViewModel, thumbnail);
            SetThumbnailCaption(thumbnail, detailedThumbnailViewModel, thumbnailSize);
            // The view-model status is converted by member name to the DTO status enum. For a
            // hidden series this converts ResultStatusType.None.
            thumbnail.ResultStatus = EnumDataConverter.ToEnumData(EnumHelper.MapByName<ResultStatusType>(detailedThumbnailViewModel.ResultStatus));
        }

        private static void SetAxisSettingsThumbnail(SingleChartThumbnailListViewModel thumbnailSettings, Thumbnail thumbnail)
        {
            // X and Y are converted independently by the same helper, each from its own thumbnail
            // axis view model.
            thumbnail.XAxisSetting = ExportServiceChartHelper.CreateAxisSettingThumbnail(thumbnailSettings.ThumbnailXAxisSettingsViewModel);
            thumbnail.YAxisSetting = ExportServiceChartHelper.CreateAxisSettingThumbnail(thumbnailSettings.ThumbnailYAxisSettingsViewModel);
        }

        private static void SetThumbnailCaption(Thumbnail thumbnail, IDetailedThumbnailViewModel detailedThumbnailViewModel, ThumbnailSize thumbnailSize)
        {
            // Only one caption form is set per size: Standard gets the plain group name, Detailed the
            // full caption, Small none at all.
            switch (thumbnailSize)
            {
                case ThumbnailSize.Standard:
                    thumbnail.Caption = detailedThumbnailViewModel.GroupName;
                    break;
                case ThumbnailSize.Small:
                    // captions not supported
                    break;
                case ThumbnailSize.Detailed:
                    thumbnail.CaptionDetailed = CreateDetailedThumbnailCaption(detailedThumbnailViewModel);
                    break;
                default:
                    // Any ThumbnailSize value other than Standard, Small or Detailed stops the
                    // whole chart export with this exception.
                    throw new ArgumentOutOfRangeException(nameof(thumbnailSize), "Unhandled value.");
            }
        }
        
        /// <summary>
        /// Copies the detail fields into a new caption DTO. The two parameter collections are
        /// turned into two separate lists of name/value pairs.
        /// </summary>
        private static ThumbnailCaptionDetailed CreateDetailedThumbnailCaption(IDetailedThumbnailViewModel detailedThumbnailInfo)
        {
            var thumbnail = new ThumbnailCaptionDetailed
            {
                GroupName = detailedThumbnailInfo.GroupName,
                Run = detailedThumbnailInfo.Run,
                Ligand = detailedThumbnailInfo.Ligand,
                Sample = detailedThumbnailInfo.Sample,
                Curve = detailedThumbnailInfo.Curve,
                Temperature = detailedThumbnailInfo.Temperature,
                Parameters1 = new List<ThumbnailCaptionParameter>(),
                Parameters2 = new List<ThumbnailCaptionParameter>()
            };
            // Each entry in Parameters becomes one entry in Parameters1, in the same order. An
            // empty collection leaves an empty list rather than null.
            foreach (var paramInfo in detailedThumbnailInfo.Parameters)
            {
                var param1 = new ThumbnailCaptionParameter
                {
                    Name = paramInfo.Name,
                    Value = paramInfo.Value
                };
                thumbnail.Parameters1.Add(param1);
            }
            // Parameters2 is copied the same way into its own list, and the two lists are never
            // merged.
            foreach (var paramInfo in detailedThumbnailInfo.Parameters2)
            {
                var param2 = new ThumbnailCaptionParameter
                {
                    Name = paramInfo.Name,
                    Value = paramInfo.Value
                };
                thumbnail.Parameters2.Add(param2);
            }
            return thumbnail;
        }

        private static CurveKeyToLegendKeyMap SetLegendBox(ChartSettingsViewModel viewModel, DashboardThumbnailsViewModel thumbnailsViewModel, IEnumerable<EvaluationManagement.CurveLogic.ICurveModel> curves, Chart chart)
        {
            // Kinetics curves are coloured by the thumbnails' curve colour map, so the legend and
            // its curve-to-legend keys come from there.
            var innerLegends = new EvaluationManagement.EvaluationChart.LegendViewModel { Title = DashboardThumbnailsViewModel.LegendTitle(), LegendItems = thumbnailsViewModel.LegendItemsForCurves(curves) };
            // Read after LegendItemsForCurves, since the map is populated by that call.
            var curveKeyToLegendKeyMap = new CurveKeyToLegendKeyMap();
            // Each dictionary entry is copied into a new map object. The returned map therefore
            // does not refer to the view model's dictionary.
            foreach (var entry in thumbnailsViewModel.CurveKeyToLegendKeyDictionary)
            {
                curveKeyToLegendKeyMap.SetCurveKeyToLegendKeyMapping(entry.Key, entry.Value);
            }
            // The legend placement is converted by name from the chart settings into the DTO
            // placement enum.
            var legendBoxPlacement = EnumHelper.MapByName<LegendBoxPlacement>(viewModel.LegendPlacement);
            ExportServiceChartHelper.SetLegendBox(innerLegends, legendBoxPlacement, chart);
            return curveKeyToLegendKeyMap;
        }

        /// <summary>
        /// Detail object used for series whose group key is hidden. For group "A1", GroupName
        /// becomes "A1 (Hidden series)" and every other caption field is just "Hidden series". The
        /// status is None, there is no chart view model, and both parameter collections are empty,
        /// so a detailed caption built from it has no parameters.
        /// </summary>
        private class HiddenDetailedThumbnailViewModel: IDetailedThumbnailViewModel
        {
            public HiddenDetailedThumbnailViewModel(string groupName)
            {
                var postfix = "Hidden series";
                GroupName = groupName + " (" + postfix + ")";
                Run = postfix;
                Ligand = postfix;
                Sample = postfix;
                Curve = postfix;
                Temperature = postfix;
                ResultStatus = EvaluationManagement.Thumbnails.ViewModels.ResultStatusType.None;
                ChartViewModel = null;
                Parameters = new System.Collections.ObjectModel.ObservableCollection<IParameterDetail>();
                Parameters2 = new System.Collections.ObjectModel.ObservableCollection<IParameterDetail>();
            }
            
            public string GroupName { get; }
            public string Run { get; }
            public string Ligand { get; }
            public string Sample { get; }
            public string Curve { get; }
            public string Temperature { get; }
            public EvaluationManagement.Thumbnails.ViewModels.ResultStatusType ResultStatus { get; }
            public ThumbnailChartViewModel ChartViewModel { get; }
            public System.Collections.ObjectModel.ObservableCollection<IParameterDetail> Parameters { get; }
            public System.Collections.ObjectModel.ObservableCollection<IParameterDetail> Parameters2 { get; }
        }
    }
}
