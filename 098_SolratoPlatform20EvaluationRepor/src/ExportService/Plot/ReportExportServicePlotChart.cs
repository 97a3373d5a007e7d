/*
 * Builds the scatter ReportChart for a plot report from the plot's view model, chart data and
 * curve models. CreateReportChart fills in axis settings first, then captions, then the legend
 * box. It returns the curve-to-legend key map, produced while the legend is built, through an out
 * parameter. Axis labels and units come from the chart data columns, scale settings from the
 * dashboard chart settings, and tick label formats from the separate axis settings view model.
 * Thumbnail axes copy their format and logarithmic flag from the large-chart axes, so they are
 * filled in last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot
{
    internal static class ReportExportServicePlotChart
    {
        /// <summary>
        /// A new chart is built on each call. The caller gets curveKeyToLegendKeyMap only through
        /// the out parameter, which is assigned by the legend step, and that step runs last.
        /// </summary>
        internal static ReportChart CreateReportChart(
            PlotViewModel plotViewModel,
            PlotChartData plotChartData,
            PlotModel plotModel,
            List<PlotCurveModel> plotCurveModels,
            string thumbnailCaption,
            ColorByViewModel colorByViewModel,
            PlotCurveGroupModel group,
            out CurveKeyToLegendKeyMap curveKeyToLegendKeyMap)
        {
            ReportChart reportChart = new ReportChart() { ChartType = ReportChartType.Scatter };

            SetAxisSettings(plotViewModel, plotChartData, reportChart);
            SetChartCaptions(plotModel.ChartCaptionModel, plotModel.GroupingModel, plotCurveModels, thumbnailCaption, reportChart);
            curveKeyToLegendKeyMap = SetChartLegendBox(plotViewModel, colorByViewModel, group, reportChart);

            return reportChart;
        }

        private static CurveKeyToLegendKeyMap SetChartLegendBox(PlotViewModel plotViewModel, ColorByViewModel colorByViewModel, PlotCurveGroupModel group, ReportChart reportChart)
        {
            // Legend items come from the group's curves, while the captions are based on the
            // separate plotCurveModels list.
            var colorByLegend = new ColorByLegend(colorByViewModel);
            List<ICurveModel> curveModels = group.Curves.ToList();
            LegendViewModel legendViewModel = colorByLegend.CreateLegendItems(curveModels);
            // The key map is read from the ColorByLegend after CreateLegendItems has run on these
            // curves.
            CurveKeyToLegendKeyMap curveKeyToLegendKeyMap = colorByLegend.CurveKeyToLegendKeyMap;
            // Placement is converted by enum member name, so each LegendPlacement name in the
            // chart settings needs a ReportLegendBoxPlacement member with the same name.
            ReportLegendBoxPlacement reportLegendBoxPlacement = EnumHelper.MapByName<ReportLegendBoxPlacement>(plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.LegendPlacement);
            ReportExportServiceChartHelper.SetLegendBox(legendViewModel, reportLegendBoxPlacement, reportChart);

            return curveKeyToLegendKeyMap;
        }

        private static void SetChartCaptions(ChartCaptionModel chartCaptionModel, PlotGroupingModel plotGroupingModel, List<PlotCurveModel> plotCurveModels, string thumbnailCaption, ReportChart reportChart)
        {
            var selectableCurves = new SelectableCurves();
            selectableCurves.SetValues(plotCurveModels);

            // SystemCaptionProvider returns a delegate, which the trailing parentheses invoke at
            // once. The caption is therefore computed from the curves set just above.
            string systemCaption = CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(selectableCurves, plotGroupingModel)();
            ReportExportServiceChartHelper.SetChartCaptions(chartCaptionModel, systemCaption, thumbnailCaption, reportChart);
        }

        private static void SetAxisSettings(PlotViewModel plotViewModel, PlotChartData plotChartData, ReportChart reportChart)
        {
            AxisSettingsViewModel axisSettingsViewModel = plotViewModel.AxisSettingsViewModel;
            // Scale settings, including the logarithmic flag, come from the dashboard chart
            // settings. Tick label format comes from axisSettingsViewModel instead, and the two
            // view models are read independently for each axis.
            AxisScaleViewModel bottomAxisSettingViewModel = plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.XAxis;
            string axisLabelBottom = plotChartData.XColumn.AxisLabel;
            string unitBottom = plotChartData.XColumn.Unit;
            reportChart.XAxisSetting = ReportExportServiceChartHelper.CreateReportAxisSettingLargeChart(axisLabelBottom, unitBottom, bottomAxisSettingViewModel);
            reportChart.XAxisSetting.TickLabelFormat = GetAxisTickLabelFormat(axisSettingsViewModel.BottomAxisViewModel);
            reportChart.XAxisSetting.IsLogarithmic = bottomAxisSettingViewModel.IsLogarithmic;

            AxisScaleViewModel leftAxisSettingViewModel = plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.YAxis;
            string axisLabelLeft = plotChartData.LeftYColumn.AxisLabel;
            string unitLeft = plotChartData.LeftYColumn.Unit;
            reportChart.YAxisSetting = ReportExportServiceChartHelper.CreateReportAxisSettingLargeChart(axisLabelLeft, unitLeft, leftAxisSettingViewModel);
            reportChart.YAxisSetting.TickLabelFormat = GetAxisTickLabelFormat(axisSettingsViewModel.LeftAxisViewModel);
            reportChart.YAxisSetting.IsLogarithmic = leftAxisSettingViewModel.IsLogarithmic;

            // The right Y axis is configured only when the chart data shows right-hand points.
            // Otherwise only the false flag is written and YRightAxisSetting is not assigned here.
            bool yRightAxisIsActive = plotChartData.IsRightPointsVisible;
            reportChart.YRightAxisIsActive = yRightAxisIsActive;
            if (yRightAxisIsActive)
            {
                AxisScaleViewModel rightAxisSettingViewModel = plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.RightAxis;
                string axisLabelRight = plotChartData.RightYColumn.AxisLabel;
                string unitRight = plotChartData.RightYColumn.Unit;
                reportChart.YRightAxisSetting = ReportExportServiceChartHelper.CreateReportAxisSettingLargeChart(axisLabelRight, unitRight, rightAxisSettingViewModel);
                reportChart.YRightAxisSetting.TickLabelFormat = GetAxisTickLabelFormat(axisSettingsViewModel.RightAxisViewModel);
            }

            // This is a direct cast, so a thumbnail list view model of any other type throws
            // InvalidCastException here.
            var singleChartThumbnailListViewModel = (SingleChartThumbnailListViewModel)plotViewModel.ThumbnailListViewModel;
            reportChart.XAxisSettingThumbnail = ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(singleChartThumbnailListViewModel.ThumbnailXAxisSettingsViewModel);
            // The thumbnail copies its tick format and logarithmic flag from the large-chart X
            // axis, so these lines must stay after the main axis setup above. Only the X and Y
            // axes get thumbnail settings.
            reportChart.XAxisSettingThumbnail.TickLabelFormat = reportChart.XAxisSetting.TickLabelFormat;
            reportChart.XAxisSettingThumbnail.IsLogarithmic = reportChart.XAxisSetting.IsLogarithmic;

            reportChart.YAxisSettingThumbnail = ReportExportServiceChartHelper.CreateReportAxisSettingThumbnail(singleChartThumbnailListViewModel.ThumbnailYAxisSettingsViewModel);
            reportChart.YAxisSettingThumbnail.TickLabelFormat = reportChart.YAxisSetting.TickLabelFormat;
            reportChart.YAxisSettingThumbnail.IsLogarithmic = reportChart.YAxisSetting.IsLogarithmic;
        }

        /// <summary>
        /// NoDecimals maps to Integer, always-scientific to NoLabels, every other number format to Float. A new
        /// ValueFormatType member throws until a case is added here.
        /// </summary>
        private static ReportAxisTickLabelFormat GetAxisTickLabelFormat(AxisViewModel axisSettingViewModel)
        {
            switch (axisSettingViewModel.ValueFormatType)
            {
                case ValueFormatType.ThreeDigitsAlwaysScientific:
                    return ReportAxisTickLabelFormat.NoLabels;
                case ValueFormatType.NoDecimals:
                    return ReportAxisTickLabelFormat.Integer;
                case ValueFormatType.NoRounding:
                case ValueFormatType.OneDecimal:
                case ValueFormatType.TwoDecimals:
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                case ValueFormatType.FourDigitsFixedPointOrScientific:
                case ValueFormatType.TwoDigitsMaxTwoDecimalsAlwaysFixedPoint:
                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                    return ReportAxisTickLabelFormat.Float;

                // SetAxisSettings calls this for the bottom axis, the left axis and, when active,
                // the right axis. An unhandled format on any of them therefore stops
                // CreateReportChart from returning a chart.
                default:
                    throw new ArgumentOutOfRangeException("axisSettingViewModel", "Unhandled ValueFormatType value.");
            }
        }
    }
}
