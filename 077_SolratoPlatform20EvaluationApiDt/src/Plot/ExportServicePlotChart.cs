/*
 * Builds the exported scatter-chart description for one plot curve group. The entry method creates
 * a scatter-type chart and fills in its axis settings, captions, legend box and data-label
 * selection, in that order, each writing into the same chart's DisplayProperties. The legend step
 * also produces the mapping from curve keys to legend keys, which is handed back through an out
 * parameter so the caller can tag each exported curve with its legend entry. Large-chart axes take
 * their labels and units from the plot chart data columns and their scale from the chart settings,
 * and the thumbnail axes reuse the large chart's tick format and logarithmic flag.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot
{
    internal static class ExportServicePlotChart
    {
        /// <summary>
        /// Returns a chart with display properties only; it adds no curves, and the caller fills
        /// Curves, boundary lines and analysis curves after it returns. thumbnailCaption is
        /// forwarded unchanged to the caption helper.
        /// </summary>
        internal static Insight.Api.Current.Evaluation.DataTransferObjects.Charts.Chart CreateChart(
            PlotViewModel plotViewModel, PlotChartData plotChartData, PlotModel plotModel,
            List<PlotCurveModel> plotCurveModels, string thumbnailCaption, ColorByViewModel colorByViewModel,
            PlotCurveGroupModel group, out CurveKeyToLegendKeyMap curveKeyToLegendKeyMap)
        {
            var chart = new Insight.Api.Current.Evaluation.DataTransferObjects.Charts.Chart
            {
                DisplayProperties =
                {
                    ChartType = EnumDataConverter.ToEnumData(Insight.Api.Current.Evaluation.DataTransferObjects.Charts.ChartType.Scatter)
                }
            };

            // Axis labels and units come from the X, left and right columns of plotChartData, so
            // that data must already be computed for the same curves passed here.
            SetAxisSettings(plotViewModel, plotChartData, chart);

            SetChartCaptions(plotModel.ChartCaptionModel, plotModel.GroupingModel, plotCurveModels, thumbnailCaption, chart);

            // The legend is built from group.Curves rather than from the plotCurveModels list, so
            // its entries follow the whole group even when the caller has filtered the curves.
            curveKeyToLegendKeyMap = SetChartLegendBox(plotViewModel, colorByViewModel, group, chart);

            // The display names pair the concentration unit found across plotCurveModels with the
            // adjustment response type assigned in the report point adjustment model; they are
            // only used to turn the selected data-label source into text.
            SetDataLabelContentSelection(new PlotCurvePointSourceDisplayNames(EnumDisplayNames.ConcentrationUnitFor(plotCurveModels), plotModel.ReportPointAdjustmentModel.AssignedAdjustmentResponseType), plotModel.DataLabels, chart);

            return chart;
        }

        private static CurveKeyToLegendKeyMap SetChartLegendBox(
            PlotViewModel plotViewModel, ColorByViewModel colorByViewModel, PlotCurveGroupModel group, Insight.Api.Current.Evaluation.DataTransferObjects.Charts.Chart chart)
        {
            // ColorByLegend turns the color-by settings into legend items, and its
            // CurveKeyToLegendKeyMap is read only after CreateLegendItems has run on the group's
            // curves.
            var colorByLegend = new ColorByLegend(colorByViewModel);
            var currentCurvesToBeShownOnThisGroup = group.Curves.ToList();
            LegendViewModel legendViewModel = colorByLegend.CreateLegendItems(currentCurvesToBeShownOnThisGroup);
            CurveKeyToLegendKeyMap curveKeyToLegendKeyMap = colorByLegend.CurveKeyToLegendKeyMap;

            // Converts the legend placement from the chart settings view model to the API
            // LegendBoxPlacement type before the helper writes the legend box into the chart.
            var legendPlacement = EnumHelper.MapByName<LegendBoxPlacement>(plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.LegendPlacement);
            ExportServiceChartHelper.SetLegendBox(legendViewModel, legendPlacement, chart);

            return curveKeyToLegendKeyMap;
        }

        /// <summary>
        /// The system caption is computed from the grouping model and a SelectableCurves set loaded
        /// with plotCurveModels. The helper then combines it with the user caption model and the
        /// thumbnail caption.
        /// </summary>
        private static void SetChartCaptions(ChartCaptionModel chartCaptionModel, PlotGroupingModel plotGroupingModel,
                                             List<PlotCurveModel> plotCurveModels, string thumbnailCaption,
                                             Insight.Api.Current.Evaluation.DataTransferObjects.Charts.Chart chart)
        {
            var selectableCurves = new SelectableCurves();
            selectableCurves.SetValues(plotCurveModels);

            // SystemCaptionProvider returns a delegate, which is invoked at once so the caption
            // reflects the curves just loaded.
            string chartCaption = CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(
                selectableCurves, plotGroupingModel).Invoke();

            ExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartCaption, thumbnailCaption, chart);
        }

        /// <summary>
        /// Each large-chart axis is built the same way: label and unit from its data column, scale
        /// from the chart settings view model, tick label format from the matching
        /// AxisSettingsViewModel entry, and the logarithmic flag from the scale view model.
        /// </summary>
        private static void SetAxisSettings(PlotViewModel plotViewModel, PlotChartData plotChartData,
                                            Insight.Api.Current.Evaluation.DataTransferObjects.Charts.Chart chart)
        {
            AxisSettingsViewModel axisSettingsViewModel = plotViewModel.AxisSettingsViewModel;
            DisplayProperties displayProperties = chart.DisplayProperties;

            AxisScaleViewModel bottomScaleViewModel = plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.XAxis;

            string axisLabel = plotChartData.XColumn.AxisLabel;
            string unit = plotChartData.XColumn.Unit;

            displayProperties.XAxisSetting = ExportServiceChartHelper.CreateAxisSettingLargeChart(axisLabel, unit, bottomScaleViewModel);
            // Tick label formats go through GetAxisTickLabelFormat, which throws on an unlisted
            // ValueFormatType and so aborts the whole chart.
            displayProperties.XAxisSetting.TickLabelFormat = EnumDataConverter.ToEnumData(GetAxisTickLabelFormat(axisSettingsViewModel.BottomAxisViewModel));
            displayProperties.XAxisSetting.IsLogarithmic = bottomScaleViewModel.IsLogarithmic;

            AxisScaleViewModel leftScaleViewModel = plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.YAxis;

            axisLabel = plotChartData.LeftYColumn.AxisLabel;
            unit = plotChartData.LeftYColumn.Unit;

            displayProperties.YAxisSetting = ExportServiceChartHelper.CreateAxisSettingLargeChart(axisLabel, unit, leftScaleViewModel);
            displayProperties.YAxisSetting.TickLabelFormat = EnumDataConverter.ToEnumData(GetAxisTickLabelFormat(axisSettingsViewModel.LeftAxisViewModel));
            displayProperties.YAxisSetting.IsLogarithmic = leftScaleViewModel.IsLogarithmic;

            // The right axis is exported only when right-hand points are visible, and
            // YRightAxisSetting is left unset otherwise. Like the X and left axes, its
            // logarithmic flag is copied.
            bool hasRightAxis = plotChartData.IsRightPointsVisible;
            displayProperties.IsVisibleYRightAxis = hasRightAxis;
            if (hasRightAxis)
            {
                AxisScaleViewModel rightScaleViewModel =
                    plotViewModel.DashboardPlotChartViewModel.ChartSettingsViewModel.RightAxis;

                axisLabel = plotChartData.RightYColumn.AxisLabel;
                unit = plotChartData.RightYColumn.Unit;

                displayProperties.YRightAxisSetting = ExportServiceChartHelper.CreateAxisSettingLargeChart(axisLabel, unit, rightScaleViewModel);
                displayProperties.YRightAxisSetting.TickLabelFormat = EnumDataConverter.ToEnumData(GetAxisTickLabelFormat(axisSettingsViewModel.RightAxisViewModel));
                displayProperties.YRightAxisSetting.IsLogarithmic = rightScaleViewModel.IsLogarithmic;
            }

            // The cast throws InvalidCastException if the thumbnail list view model is of any
            // other type.
            var thumbnailListViewModel = (SingleChartThumbnailListViewModel)plotViewModel.ThumbnailListViewModel;

            // The thumbnail gets only X and Y axes; no right-axis setting is written even when the
            // large chart shows one.
            var thumbnail = chart.DisplayProperties.Thumbnail;
            thumbnail.XAxisSetting = ExportServiceChartHelper.CreateAxisSettingThumbnail(
                thumbnailListViewModel.ThumbnailXAxisSettingsViewModel);
            // Tick format and logarithmic flag are copied from the large chart's axes set above,
            // so the thumbnail axes match the main chart while their other settings come from the
            // thumbnail view models.
            thumbnail.XAxisSetting.TickLabelFormat = chart.DisplayProperties.XAxisSetting.TickLabelFormat;
            thumbnail.XAxisSetting.IsLogarithmic = chart.DisplayProperties.XAxisSetting.IsLogarithmic;

            thumbnail.YAxisSetting = ExportServiceChartHelper.CreateAxisSettingThumbnail(
                thumbnailListViewModel.ThumbnailYAxisSettingsViewModel);
            thumbnail.YAxisSetting.TickLabelFormat = chart.DisplayProperties.YAxisSetting.TickLabelFormat;
            thumbnail.YAxisSetting.IsLogarithmic = chart.DisplayProperties.YAxisSetting.IsLogarithmic;
        }

        /// <summary>
        /// Only ThreeDigitsAlwaysScientific maps to Scientific; every other listed format,
        /// including NoRounding and the fixed-point-or-scientific variants, maps to Float. An
        /// unlisted value throws ArgumentOutOfRangeException, which AddCurveData in the curve
        /// export catches and reports as a failed result.
        /// </summary>
        private static AxisTickLabelFormat GetAxisTickLabelFormat(AxisViewModel axisSettingViewModel)
        {
            switch (axisSettingViewModel.ValueFormatType)
            {
                case ValueFormatType.ThreeDigitsFixedPointOrScientific:
                    return AxisTickLabelFormat.Float;

                case ValueFormatType.ThreeDigitsAlwaysScientific:
                    return AxisTickLabelFormat.Scientific;

                case ValueFormatType.TwoDecimals:
                    return AxisTickLabelFormat.Float;

                case ValueFormatType.NoDecimals:
                    return AxisTickLabelFormat.Float;

                case ValueFormatType.FourDigitsFixedPointOrScientific:
                    return AxisTickLabelFormat.Float;

                case ValueFormatType.ThreeDigitsFixedPointOrScientificWithSymbol:
                    return AxisTickLabelFormat.Float;

                case ValueFormatType.NoRounding:
                    return AxisTickLabelFormat.Float;

                case ValueFormatType.OneDecimal:
                    return AxisTickLabelFormat.Float;

                default:
                    throw new ArgumentOutOfRangeException("axisSettingViewModel", "Unhandled ValueFormatType value.");
            }
        }

        private static void SetDataLabelContentSelection(
            PlotCurvePointSourceDisplayNames plotCurvePointSourceDisplayNames, DataLabelsModel dataLabelsModel, Insight.Api.Current.Evaluation.DataTransferObjects.Charts.Chart chart)
        {
            // With no selected data label, DataLabelContentSelection is left as the chart was
            // created.
            if (dataLabelsModel.SelectedDataLabel != null)
            {
                // The selected label's Source is looked up in the display names built from the
                // concentration unit and adjustment response type, and the resulting text is
                // stored.
                chart.DisplayProperties.DataLabelContentSelection = plotCurvePointSourceDisplayNames.FindDataLabelsText(dataLabelsModel.SelectedDataLabel.Source);
            }
        }
    }
}
