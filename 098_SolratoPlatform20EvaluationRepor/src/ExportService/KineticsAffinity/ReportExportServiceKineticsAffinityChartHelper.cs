/*
 * Assembles the shared parts of a kinetics/affinity ReportChart: axis settings and captions from
 * the chart settings, thumbnail axes, caption and result status from the dashboard thumbnails, and
 * the legend box. CreateReportChart is the single entry point. It creates the chart with only its
 * type set, then passes that same instance through each setter in turn, so every step writes onto
 * one object. Alongside the chart it returns a curve-key-to-legend-key map copied from the
 * thumbnails view model, which callers use to give each exported curve its legend key.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    internal class ReportExportServiceKineticsAffinityChartHelper
    {
        /// <summary>
        /// Both parts of the returned tuple are new objects. The ReportChart has no curves yet, so
        /// the caller adds them afterwards and looks up each curve's legend key in the returned
        /// map.
        /// </summary>
        internal static (ReportChart ReportChart, CurveKeyToLegendKeyMap CurveKeyToLegendKeyMap) CreateReportChart(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            SeriesModel series,
            IEnumerable<ICurveModel> curveModels,
            ReportChartType chartType,
            ChartSettingsViewModel chartSettingsViewModel,
            ChartCaptionModel chartCaptionModel,
            string systemCaption)
        {
            var reportChart = new ReportChart
            {
                // Legend box is created in SetLegendBox
                ChartType = chartType,
            };

            // Chart-level settings come from the caller's chart settings and caption model, while
            // the thumbnail settings below are read from kineticsAffinityViewModel, so one chart
            // carries both a full-size and a thumbnail configuration.
            SetChartAxesAndCaption(chartSettingsViewModel, chartCaptionModel, systemCaption, reportChart);
            SetThumbnailAxesAndCaption(kineticsAffinityViewModel, series, reportChart);
            // curveModels is only passed on to the thumbnails view model to pick legend items; the
            // returned map is not filtered by it.
            var curveKeyToLegendKeyMap = SetLegendBox(chartSettingsViewModel, kineticsAffinityViewModel.DashboardThumbnailsViewModel, curveModels, reportChart);

            return (reportChart, curveKeyToLegendKeyMap);
        }

        private static void SetChartAxesAndCaption(
            ChartSettingsViewModel chartSettingsViewModel,
            ChartCaptionModel chartCaptionModel,
            string chartSystemCaption,
            ReportChart reportChart)
        {
            ReportExportServiceChartHelper.SetAxisSettings(chartSettingsViewModel, reportChart);
            ReportExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartSystemCaption, reportChart);
        }

        /// <summary>
        /// Gathers the three thumbnail inputs from kineticsAffinityViewModel: the thumbnail list
        /// view model for axis settings, the detailed info for this series for captions and status,
        /// and the size from the model's ThumbnailSettings.
        /// </summary>
        private static void SetThumbnailAxesAndCaption(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, ReportChart reportChart)
        {
            var thumbnailListViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel;
            var detailedThumbnailViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.GetDetailedThumbnailInfo(series);
            var thumbnailSize = kineticsAffinityViewModel.Model.ThumbnailSettings.ThumbnailSize;
            SetThumbnailAxesAndCaption(thumbnailListViewModel, detailedThumbnailViewModel, thumbnailSize, reportChart);
        }

        private static void SetThumbnailAxesAndCaption(
            SingleChartThumbnailListViewModel thumbnailListViewModel,
            IDetailedThumbnailViewModel detailedThumbnailViewModel,
            ThumbnailSize thumbnailSize,
            ReportChart reportChart)
        {
            SetAxisSettingsThumbnail(thumbnailListViewModel, reportChart);
            SetThumbnailCaption(reportChart, detailedThumbnailViewModel, thumbnailSize);

            // Result status is set for every thumbnail size, including Standard, where no caption
            // is written.
            reportChart.ThumbnailResultStatus = EnumHelper.MapByName<ReportResultStatusType>(detailedThumbnailViewModel.ResultStatus);
        }

        /// <summary>
        /// The X and Y thumbnail axes are built independently by the same shared helper from the
        /// list's X and Y axis view models.
        /// </summary>
        private static void SetAxisSettingsThumbnail(SingleChartThumbnailListViewModel thumbnailSettings, ReportChart reportChart)
        {
            reportChart.XAxisSettingThumbnail =
                ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(thumbnailSettings.ThumbnailXAxisSettingsViewModel);
            reportChart.YAxisSettingThumbnail =
                ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(thumbnailSettings.ThumbnailYAxisSettingsViewModel);
        }

        /// <summary>
        /// The thumbnail size decides which caption is filled: Small sets only the group name,
        /// Standard sets none, Detailed sets the detailed caption. Any other value throws, so adding a
        /// size means adding a case here.
        /// </summary>
        private static void SetThumbnailCaption(
            ReportChart reportChart,
            IDetailedThumbnailViewModel detailedThumbnailViewModel,
            ThumbnailSize thumbnailSize)
        {
            switch (thumbnailSize)
            {
                case ThumbnailSize.Small:
                    reportChart.ThumbnailCaption = detailedThumbnailViewModel.GroupName;
                    break;
                case ThumbnailSize.Standard:
                    break;
                case ThumbnailSize.Detailed:
                    reportChart.ThumbnailCaptionDetailed = CreateDetailedReportThumbnailCaption(detailedThumbnailViewModel);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("thumbnailSize", "Unhandled value.");
            }
        }

        /// <summary>
        /// Copies the detailed thumbnail fields one to one, with Parameters feeding Parameters1 and
        /// Parameters2 feeding Parameters2. Both lists are created up front, so an empty source
        /// leaves an empty list rather than null, and entries keep the source order.
        /// </summary>
        private static DataTransferObjects.ReportThumbnailCaptionDetailed CreateDetailedReportThumbnailCaption(
            IDetailedThumbnailViewModel detailedThumbnailInfo)
        {
            var thumbnailCaptionDetailed = new DataTransferObjects.ReportThumbnailCaptionDetailed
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

            foreach (var param in detailedThumbnailInfo.Parameters)
            {
                // Only Name and Value are copied into a new ThumbnailCaptionParameter, so the DTO
                // holds no reference to the view-model parameter object.
                var thumbnailCaptionParameter = new ThumbnailCaptionParameter() { Name = param.Name, Value = param.Value };
                thumbnailCaptionDetailed.Parameters1.Add(thumbnailCaptionParameter);
            }

            foreach (var param in detailedThumbnailInfo.Parameters2)
            {
                var thumbnailCaptionParameter = new ThumbnailCaptionParameter() { Name = param.Name, Value = param.Value };
                thumbnailCaptionDetailed.Parameters2.Add(thumbnailCaptionParameter);
            }

            return thumbnailCaptionDetailed;
        }

        private static CurveKeyToLegendKeyMap SetLegendBox(
            ChartSettingsViewModel viewModel,
            DashboardThumbnailsViewModel thumbnailsViewModel,
            IEnumerable<ICurveModel> curves,
            ReportChart reportChart)
        {
            // Kinetics curves are coloured by the thumbnails' curve colour map, so the legend and
            // its curve-to-legend keys come from there.
            var legendViewModel = new LegendViewModel
            {
                Title = DashboardThumbnailsViewModel.LegendTitle(),
                LegendItems = thumbnailsViewModel.LegendItemsForCurves(curves)
            };
            var curveKeyToLegendKeyDictionary = new CurveKeyToLegendKeyMap();
            // Every entry of the thumbnails' dictionary is copied, not just those for the curves
            // passed in, so the returned map also holds keys for curves outside this chart.
            foreach (var entry in thumbnailsViewModel.CurveKeyToLegendKeyDictionary)
            {
                curveKeyToLegendKeyDictionary.SetCurveKeyToLegendKeyMapping(entry.Key, entry.Value);
            }

            // Placement is converted from the chart settings' LegendPlacement to
            // ReportLegendBoxPlacement through EnumHelper.MapByName, and the shared helper then
            // attaches the legend to the chart.
            var legendPlacement = EnumHelper.MapByName<ReportLegendBoxPlacement>(viewModel.LegendPlacement);
            ReportExportServiceChartHelper.SetLegendBox(legendViewModel, legendPlacement, reportChart);
            return curveKeyToLegendKeyDictionary;
        }
    }
}
