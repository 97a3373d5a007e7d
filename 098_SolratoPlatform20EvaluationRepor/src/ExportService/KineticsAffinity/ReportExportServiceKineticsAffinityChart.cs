/*
 * Builds the ReportChart for one series of a kinetics/affinity evaluation: a line chart for the
 * samples plot or a scatter chart for the affinity plot. Both public builders follow the same
 * sequence. First come the main axes and captions from that chart's settings view model and
 * caption model. Then come the thumbnail axes, caption and result status from the dashboard
 * thumbnails view model, and last the legend box. The legend step also returns the dashboard's
 * curve-key-to-legend-key dictionary, which the caller receives through the out parameter. All
 * members are static, and the only state written is the ReportChart being filled.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    internal class ReportExportServiceKineticsAffinityChart
    {
        /// <summary>
        /// Samples plot: a line chart whose axes come from SamplesChartSettingsViewModel and whose
        /// system caption the model builds from the given series.
        /// </summary>
        internal static ReportChart CreateSampleReportChart(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, IEnumerable<ICurveModel> curveModels, out Dictionary<IKey, int> curveKeyToLegendKeyDictionary)
        {
            var result = new ReportChart { ChartType = ReportChartType.Line };

            var kineticsAffinityModel = kineticsAffinityViewModel.Model;
            var chartSettingsViewModel = kineticsAffinityViewModel.DashboardSensorgramsViewModel.SamplesChartSettingsViewModel;
            var chartCaptionModel = kineticsAffinityModel.SamplesChartCaptionModel;
            string chartSystemCaption = kineticsAffinityModel.CreateSamplesSystemCaption(series);

            SetSampleChartAxesAndCaption(chartSettingsViewModel, chartCaptionModel, chartSystemCaption, result);
            SetThumbnailAxesAndCaption(kineticsAffinityViewModel, series, result);
            curveKeyToLegendKeyDictionary = SetLegendBox(kineticsAffinityViewModel, curveModels, result);

            return result;
        }

        /// <summary>
        /// Same steps as the samples chart, but as a scatter chart using the affinity settings, the
        /// affinity caption model and the affinity system caption; it shares the axis-and-caption
        /// helper with the samples chart.
        /// </summary>
        internal static ReportChart CreateAffinityReportChart(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, IEnumerable<ICurveModel> curveModels, out Dictionary<IKey, int> curveKeyToLegendKeyDictionary)
        {
            var result = new ReportChart { ChartType = ReportChartType.Scatter };

            var kineticsAffinityModel = kineticsAffinityViewModel.Model;
            var chartSettingsViewModel = kineticsAffinityViewModel.DashboardSensorgramsViewModel.AffinityChartSettingsViewModel;
            var chartCaptionModel = kineticsAffinityModel.AffinityChartCaptionModel;
            string chartSystemCaption = kineticsAffinityModel.CreateAffinitySystemCaption(series);

            SetSampleChartAxesAndCaption(chartSettingsViewModel, chartCaptionModel, chartSystemCaption, result);
            SetThumbnailAxesAndCaption(kineticsAffinityViewModel, series, result);
            curveKeyToLegendKeyDictionary = SetLegendBox(kineticsAffinityViewModel, curveModels, result);

            return result;
        }

        /// <summary>
        /// Writes the main axes from the settings view model into reportChart, then the captions
        /// from the user caption model together with the generated system caption, both through
        /// ReportExportServiceChartHelper.
        /// </summary>
        private static void SetSampleChartAxesAndCaption(ChartSettingsViewModel chartSettingsViewModel, ChartCaptionModel chartCaptionModel, string chartSystemCaption, ReportChart reportChart)
        {
            ReportExportServiceChartHelper.SetAxisSettings(chartSettingsViewModel, reportChart);
            ReportExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartSystemCaption, reportChart);
        }

        /// <summary>
        /// Gathers the three inputs for the thumbnail part of the chart. The thumbnail list view
        /// model's axis settings are not tied to the series, while the detailed thumbnail info is
        /// looked up for this series and the thumbnail size comes from the model's settings.
        /// </summary>
        private static void SetThumbnailAxesAndCaption(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, ReportChart reportChart)
        {
            var thumbnailListViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.ThumbnailListViewModel;
            var detailedThumbnailViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.GetDetailedThumbnailInfo(series);
            var thumbnailSize = kineticsAffinityViewModel.Model.ThumbnailSettings.ThumbnailSize;

            SetThumbnailAxesAndCaption(thumbnailListViewModel, detailedThumbnailViewModel, thumbnailSize, reportChart);
        }

        private static void SetThumbnailAxesAndCaption(SingleChartThumbnailListViewModel thumbnailListViewModel, IDetailedThumbnailViewModel detailedThumbnailViewModel, ThumbnailSize thumbnailSize, ReportChart reportChart)
        {
            SetAxisSettingsThumbnail(thumbnailListViewModel, reportChart);
            SetThumbnailCaption(reportChart, detailedThumbnailViewModel, thumbnailSize);
            // The thumbnail's result status is carried into the report enum through
            // EnumHelper.MapByName.
            reportChart.ThumbnailResultStatus = EnumHelper.MapByName<ReportResultStatusType>(detailedThumbnailViewModel.ResultStatus);
        }

        private static void SetAxisSettingsThumbnail(SingleChartThumbnailListViewModel thumbnailSettings, ReportChart reportChart)
        {
            reportChart.XAxisSettingThumbnail = ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(thumbnailSettings.ThumbnailXAxisSettingsViewModel);
            reportChart.YAxisSettingThumbnail = ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(thumbnailSettings.ThumbnailYAxisSettingsViewModel);
        }

        /// <summary>
        /// Small thumbnails carry only the group name and Detailed ones the full detailed caption.
        /// Standard sets neither, and an unknown size throws.
        /// </summary>
        private static void SetThumbnailCaption(ReportChart reportChart, IDetailedThumbnailViewModel detailedThumbnailViewModel, ThumbnailSize thumbnailSize)
        {
            switch (thumbnailSize)
            {
                case ThumbnailSize.Small:
                    reportChart.ThumbnailCaption = detailedThumbnailViewModel.GroupName;
                    break;
                case ThumbnailSize.Detailed:
                    reportChart.ThumbnailCaptionDetailed = CreateDetailedReportThumbnailCaption(detailedThumbnailViewModel);
                    break;
                case ThumbnailSize.Standard:
                    // intentionally ignored.
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(thumbnailSize), @"Unhandled value.");
            }
        }

        /// <summary>
        /// Copies the identifying fields one to one and turns each parameter detail into a
        /// name/value pair. Parameters go into Parameters1 and Parameters2 into Parameters2, each
        /// in its original order. Both lists are created up front, so they are empty rather than
        /// null when the thumbnail has no parameters.
        /// </summary>
        private static ReportThumbnailCaptionDetailed CreateDetailedReportThumbnailCaption(IDetailedThumbnailViewModel detailedThumbnailInfo)
        {
            var result = new ReportThumbnailCaptionDetailed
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

            foreach (IParameterDetail parameterDetail in detailedThumbnailInfo.Parameters)
            {
                var thumbnailCaptionParameter  = new ThumbnailCaptionParameter
                {
                    Name = parameterDetail.Name,
                    Value = parameterDetail.Value
                };

                result.Parameters1.Add(thumbnailCaptionParameter);
            }

            foreach (IParameterDetail parameterDetail in detailedThumbnailInfo.Parameters2)
            {
                var thumbnailCaptionParameter = new ThumbnailCaptionParameter
                {
                    Name = parameterDetail.Name,
                    Value = parameterDetail.Value
                };

                result.Parameters2.Add(thumbnailCaptionParameter);
            }

            return result;
        }

        /// <summary>
        /// Turns each legend item that the dashboard produces for the given curves into a
        /// ReportLegend. Each one keeps the key from LegendItem.GetKey, the item text and the
        /// string form of its color, in the order the items arrive.
        /// </summary>
        internal static Dictionary<IKey, int> SetLegendBox(KineticsAffinityViewModel kineticsAffinityViewModel, IEnumerable<ICurveModel> curves, ReportChart reportChart)
        {
            var reportLegendBox = new ReportLegendBox { Title = DashboardThumbnailsViewModel.LegendTitle() };
            var legendItems = kineticsAffinityViewModel.DashboardThumbnailsViewModel.LegendItemsForCurves(curves);
            // This dictionary is read after LegendItemsForCurves has run and is returned as it is;
            // the loop below never adds to it.
            var groupKeyToLegendKeyMapping = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CurveKeyToLegendKeyDictionary;

            foreach (var legendItem in legendItems)
            {
                var reportLegend = new ReportLegend
                {
                    Key = LegendItem.GetKey(legendItem),
                    Text = legendItem.Text,
                    ColorRgb = legendItem.Color.ToString()
                };
                reportLegendBox.Legends.Add(reportLegend);
            }

            reportChart.LegendBox = reportLegendBox;
            // Placement is fixed at the bottom here, whereas the on/off rate and KD charts take it
            // from their chart settings.
            reportChart.LegendBoxPlacement = ReportLegendBoxPlacement.Bottom;

            return groupKeyToLegendKeyMapping;
        }
    }
}
