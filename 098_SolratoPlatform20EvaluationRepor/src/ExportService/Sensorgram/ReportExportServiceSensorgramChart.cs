/*
 * Builds a line-type ReportChart for a set of sensorgram curves by filling in its axes, captions
 * and legend from the chart and thumbnail view models. CreateReportChart creates the chart and
 * passes the same instance through three setters, each of which hands the conversion to
 * ReportExportServiceChartHelper.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Sensorgram
{
    internal static class ReportExportServiceSensorgramChart
    {
        /// <summary>
        /// curveModels feeds only the legend, while chartCaptionModel and the two caption strings
        /// feed only the captions.
        /// </summary>
        internal static ReportChart CreateReportChart(
            ChartCaptionModel chartCaptionModel,
            List<ICurveModel> curveModels,
            string thumbnailCaption,
            string chartSystemCaption,
            SensorgramChartViewModel sensorgramChartViewModel,
            SingleChartThumbnailListViewModel thumbnailListViewModel
        )
        {
            var reportChart = new ReportChart { ChartType = ReportChartType.Line };

            SetAxisSettings(sensorgramChartViewModel, thumbnailListViewModel, reportChart);
            SetChartCaptions(chartCaptionModel, thumbnailCaption, reportChart, chartSystemCaption);
            SetLegendBox(sensorgramChartViewModel, curveModels, reportChart);

            return reportChart;
        }

        /// <summary>
        /// The large-chart axes take their text and unit from the sensorgram chart's ChartSettings.
        /// The thumbnail axes are built from separate settings view models in the thumbnail list,
        /// so the two sets are configured independently.
        /// </summary>
        private static void SetAxisSettings(
            SensorgramChartViewModel sensorgramChartViewModel,
            SingleChartThumbnailListViewModel thumbnailListViewModel,
            ReportChart reportChart)
        {
            var xAxis = sensorgramChartViewModel.ChartSettings.XAxis;
            var yAxis = sensorgramChartViewModel.ChartSettings.YAxis;
            reportChart.XAxisSetting = ReportExportServiceChartHelper.CreateReportAxisSettingLargeChart(xAxis.Text, xAxis.Unit, xAxis);
            reportChart.YAxisSetting = ReportExportServiceChartHelper.CreateReportAxisSettingLargeChart(yAxis.Text, yAxis.Unit, yAxis);
            reportChart.XAxisSettingThumbnail =
                ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(thumbnailListViewModel.ThumbnailXAxisSettingsViewModel);
            reportChart.YAxisSettingThumbnail =
                ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(thumbnailListViewModel.ThumbnailYAxisSettingsViewModel);
        }

        private static void SetChartCaptions(ChartCaptionModel chartCaptionModel, string thumbnailCaption, ReportChart reportChart, string chartSystemCaption)
        {
            // The helper takes the system caption before the thumbnail caption, the reverse of
            // this method's parameter order, so the two strings must stay matched to the right
            // positions if either signature changes.
            ReportExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartSystemCaption, thumbnailCaption, reportChart);
        }

        private static void SetLegendBox(SensorgramChartViewModel sensorgramChartViewModel, List<ICurveModel> curveModels, ReportChart reportChart)
        {
            // The legend is built from a new list copied from curveModels, not from the caller's
            // list.
            var legendViewModel = sensorgramChartViewModel.LegendForCurves(curveModels.ToList());
            // The chart settings' LegendPlacement is converted to ReportLegendBoxPlacement through
            // EnumHelper.MapByName before it goes to the helper with the legend.
            var placement = EnumHelper.MapByName<ReportLegendBoxPlacement>(sensorgramChartViewModel.ChartSettings.LegendPlacement);
            ReportExportServiceChartHelper.SetLegendBox(legendViewModel, placement, reportChart);
        }
    }
}
