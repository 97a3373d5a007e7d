/*
 * Builds the chart object for one sensorgram curve group from chart view models and settings
 * models. CreateChart starts with a line chart and then fills, in turn, the axis settings,
 * captions, legend, report-point visibility and injection-event visibility. Each step writes its
 * own part of DisplayProperties. The large-chart axes come from the sensorgram chart settings,
 * while the thumbnail axes come from the thumbnail list view model.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram
{
    internal static class ExportServiceSensorgramChart
    {
        /// <summary>
        /// An exception from any step, such as the ArgumentException from
        /// GetReportPointsVisibility, propagates to the caller and no chart is returned.
        /// </summary>
        internal static Chart CreateChart(
            ChartCaptionModel chartCaptionModel, 
            List<ICurveModel> curveModels,
            string thumbnailCaption,
            string chartSystemCaption,
            SensorgramChartModel sensorgramChartModel,
            SensorgramChartViewModel sensorgramChartViewModel,
            SingleChartThumbnailListViewModel thumbnailListViewModel)
        {
            // The nested object initializer sets ChartType on the DisplayProperties instance that
            // Chart already holds rather than assigning a new one, so DisplayProperties must be
            // non-null after construction.
            var chart = new Chart
            {
                DisplayProperties =
                {
                    ChartType = EnumDataConverter.ToEnumData(ChartType.Line)
                }
            };

            SetAxisSettings(sensorgramChartViewModel, thumbnailListViewModel, chart);
            SetChartCaptions(chartCaptionModel, thumbnailCaption, chart, chartSystemCaption);
            SetLegendBox(sensorgramChartViewModel, curveModels, chart);
            SetReportPointsVisibility(sensorgramChartModel, chart);
            SetInjectionVisibility(sensorgramChartModel, chart);

            return chart;
        }

        private static void SetAxisSettings(
            SensorgramChartViewModel sensorgramChartViewModel, 
            SingleChartThumbnailListViewModel thumbnailListViewModel, 
            Chart chart)
        {
            var xAxisSettingsModel = sensorgramChartViewModel.ChartSettings.XAxis;
            var yAxisSettingsModel = sensorgramChartViewModel.ChartSettings.YAxis;

            chart.DisplayProperties.XAxisSetting = ExportServiceChartHelper.CreateAxisSettingLargeChart(xAxisSettingsModel.Text, xAxisSettingsModel.Unit, xAxisSettingsModel);
            chart.DisplayProperties.YAxisSetting = ExportServiceChartHelper.CreateAxisSettingLargeChart(yAxisSettingsModel.Text, yAxisSettingsModel.Unit, yAxisSettingsModel);
            // Thumbnail axes are read from the thumbnail list view model, so they can differ from
            // the large-chart axes set above.
            chart.DisplayProperties.Thumbnail.XAxisSetting = ExportServiceChartHelper.CreateAxisSettingThumbnail(thumbnailListViewModel.ThumbnailXAxisSettingsViewModel);
            chart.DisplayProperties.Thumbnail.YAxisSetting = ExportServiceChartHelper.CreateAxisSettingThumbnail(thumbnailListViewModel.ThumbnailYAxisSettingsViewModel);
        }

        private static void SetChartCaptions(ChartCaptionModel chartCaptionModel, string thumbnailCaption, 
            Chart chart, string chartSystemCaption)
        {
            ExportServiceChartHelper.SetChartCaptions(
                chartCaptionModel, chartSystemCaption, thumbnailCaption, chart);
        }
        
        private static void SetLegendBox(SensorgramChartViewModel sensorgramChartViewModel, List<ICurveModel> curveModels, Chart chart)
        {
            // ToList hands LegendForCurves a new list, so changes it makes to that list do not
            // reach curveModels.
            var legendViewModel =
                sensorgramChartViewModel.LegendForCurves(curveModels.ToList());
            var legendBoxPlacement = sensorgramChartViewModel.ChartSettings.LegendPlacement.MapByName<LegendBoxPlacement>();
            ExportServiceChartHelper.SetLegendBox(legendViewModel, legendBoxPlacement, chart);
        }

        private static void SetInjectionVisibility(SensorgramChartModel sensorgramChartModel, Chart chart)
        {
            var isVisibleInjectionEvents = sensorgramChartModel.SensorgramChartSettingsModel.IsInjectionsShown;
            chart.DisplayProperties.IsVisibleInjectionEvents = isVisibleInjectionEvents;
        }

        /// <summary>
        /// Reads both flags from the show-report-point choices and converts them through
        /// GetReportPointsVisibility. A model with labels shown but points hidden makes this step,
        /// and CreateChart, throw.
        /// </summary>
        private static void SetReportPointsVisibility(SensorgramChartModel sensorgramChartModel,
                Chart chart)
        {
            var isReportPointsVisible =
                sensorgramChartModel.SensorgramChartSettingsModel.ShowReportPointChoicesModel.IsReportPointsShown;
            var isReportPointLabelsVisible =
                sensorgramChartModel.SensorgramChartSettingsModel.ShowReportPointChoicesModel.IsReportPointLabelShown;

            var reportPointsVisibility = GetReportPointsVisibility(isReportPointsVisible, isReportPointLabelsVisible);

            chart.DisplayProperties.ReportPointsVisibility = EnumDataConverter.ToEnumData(reportPointsVisibility);
        }

        /// <summary>
        /// Maps the two flags to one enum value: (false, false) gives Hidden, (true, false) gives
        /// ReportPoints and (true, true) gives ReportPointsWithLabels. (false, true) throws
        /// ArgumentException, because labels cannot appear without the points. The four checks
        /// cover disjoint cases, so exactly one of them decides each input. On booleans, the
        /// non-short-circuit &amp; in the throwing check gives the same result as &amp;&amp;.
        /// </summary>
        internal static ReportPointsVisibility GetReportPointsVisibility(bool isReportPointsVisible,
            bool isReportPointLabelsVisible)
        {
            var reportPointsVisibility = ReportPointsVisibility.Hidden;

            if (!isReportPointsVisible && !isReportPointLabelsVisible)
            {
                reportPointsVisibility = ReportPointsVisibility.Hidden;
            }

            if (!isReportPointsVisible & isReportPointLabelsVisible)
            {
                throw new System.ArgumentException("IsReportPointLabelsVisible may not be true when IsReportPointsVisible is false.");
            }

            if (isReportPointsVisible && !isReportPointLabelsVisible)
            {
                reportPointsVisibility = ReportPointsVisibility.ReportPoints;
            }

            if (isReportPointsVisible && isReportPointLabelsVisible)
            {
                reportPointsVisibility = ReportPointsVisibility.ReportPointsWithLabels;
            }

            return reportPointsVisibility;
        }
    }
}
