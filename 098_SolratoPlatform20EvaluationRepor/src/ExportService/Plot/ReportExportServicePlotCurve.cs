/*
 * Turns the plot's curve groups into report export data, adding one ReportCurveGroup with a single
 * ReportChart to the report item per group. Building each chart goes through chart data creation,
 * chart creation (which also yields a curve-to-legend key map), cut-off and ranking boundary
 * lines, one curve run per curve, and finally curve analysis curves. The same filtered curve list
 * is used at every step, so chart, legend and curve runs describe the same curves. Exceptions are
 * caught only at the top-level entry point and reported through the returned result instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot
{
    internal static class ReportExportServicePlotCurve
    {
        #region Curve Data

        /// <summary>
        /// Groups are appended to reportEvalItem.CurveGroups in the order of sortedCurveGroups. On
        /// failure the result gets IsSuccess false and the exception message, but groups added
        /// before the exception remain in reportEvalItem.
        /// </summary>
        internal static ReportDataExportResult AddCurveDataToReportData(
            ReportEvaluationItemPlot reportEvalItem, PlotViewModel plotViewModel, ICollection<PlotCurveGroupModel> sortedCurveGroups)
        {
            ReportDataExportResult result = new ReportDataExportResult();

            try
            {
                var plotModel = plotViewModel.Model;
                
                foreach (var group in sortedCurveGroups)
                {
                    ReportCurveGroup reportCurveGroup = new ReportCurveGroup
                    {
                        GroupKey = group.GroupKey,
                    };
                    var reportChart = CreateReportChartWithCurves(plotViewModel, plotModel, group);
                    reportCurveGroup.Charts.Add(reportChart);
                    reportEvalItem.CurveGroups.Add(reportCurveGroup);
                    
                }
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add plot curve data.";
                result.ErrorDescriptionDetailed = ex.Message;
            }

            return result;
        }

        private static ReportChart CreateReportChartWithCurves(PlotViewModel plotViewModel, PlotModel plotModel, PlotCurveGroupModel group)
        {
            // When excluded data is hidden, only curves whose markers are Included are kept;
            // otherwise every curve in the group is exported.
            var onlyIncludedCurves = plotModel.IsExcludedDataShown
                ? group.PlotCurves.ToList()
                : group.PlotCurves.Where(c => c.Markers.Included).ToList();
            var colorByViewModel = plotViewModel.ColorByViewModel;
            var plotChartData = CreatePlotChartData(plotViewModel, plotModel, colorByViewModel, onlyIncludedCurves);
            var groupKey = group.GroupKey;
            // Besides the chart, this call produces curveKeyToLegendKeyMap, which AddPlotCurves
            // needs, so the chart must be created before the curves are added.
            var reportChart = ReportExportServicePlotChart.CreateReportChart(
                plotViewModel, plotChartData, plotModel, onlyIncludedCurves, groupKey,
                colorByViewModel, group, out var curveKeyToLegendKeyMap);
            AddCutOffAndRankingBoundaries(plotViewModel, group, reportChart);
            AddPlotCurves(onlyIncludedCurves, colorByViewModel, plotChartData, curveKeyToLegendKeyMap, reportChart);
            // The x axis log flag is passed through so analysis curves are built for the chart's
            // actual axis scale.
            ReportExportServicePlotCurveAnalysisCurve.AddCurveAnalysisCurves(plotModel.CurveAnalysisSettingsModel, group,
                reportChart, colorByViewModel, plotModel.ChartSettingsModel.XAxisScale.IsLogarithmic);
            return reportChart;
        }

        private static PlotChartData CreatePlotChartData(PlotViewModel plotViewModel, PlotModel plotModel,
            ColorByViewModel colorByViewModel, List<PlotCurveModel> plotCurveModels)
        {
            var axisSettingsViewModel = plotViewModel.AxisSettingsViewModel;
            var curveTooltip = new CurveTooltip(plotModel.CurveTooltipInjectionDataProvider);
            return new PlotChartDataCreator(plotModel, colorByViewModel, axisSettingsViewModel, curveTooltip)
                .CreateChartData(plotCurveModels);
        }

        private static void AddPlotCurves(List<PlotCurveModel> plotCurveModels, ColorByViewModel colorByViewModel,
            PlotChartData plotChartData, CurveKeyToLegendKeyMap curveKeyToLegendKeyMap, ReportChart reportChart)
        {
            foreach (var curve in plotCurveModels)
            {
                var reportCurveRun = CreatePlotCurve(colorByViewModel, plotChartData, curveKeyToLegendKeyMap, curve);
                reportChart.Curves.Add(reportCurveRun);
            }
        }

        /// <summary>
        /// Each run carries exactly one point: x is read from FirstCurve, left y from SecondCurve,
        /// and right y from FirstCurve. A missing value is stored as NaN, so the x and y lists each
        /// still receive one entry per curve.
        /// </summary>
        private static ReportCurveRun CreatePlotCurve(ColorByViewModel colorByViewModel, PlotChartData plotChartData,
            CurveKeyToLegendKeyMap curveKeyToLegendKeyMap, PlotCurveModel curve)
        {
            var reportCurve = new ReportCurveRun { CurveKey = curve.CurveKey.AsString() };
            
            ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, curve, curve.VariableAndResponseInjectionProvider);
            SetCurveColor(colorByViewModel, curve, reportCurve);

            var xValue = plotChartData.XColumn.ValueFor(curve.FirstCurve);
            var leftYValue = plotChartData.LeftYColumn.ValueFor(curve.SecondCurve);
            var rightYValue = plotChartData.RightYColumn?.ValueFor(curve.FirstCurve);

            reportCurve.XValues.Add(xValue ?? double.NaN);
            reportCurve.YValues.Add(leftYValue ?? double.NaN);
            
            // The right-axis list is created lazily and filled only when right points are visible;
            // otherwise YRightValues is left as it was on the new run.
            if (plotChartData.IsRightPointsVisible)
            {
                if (reportCurve.YRightValues == null)
                {
                    reportCurve.YRightValues = new List<double>();
                }

                reportCurve.YRightValues.Add(rightYValue ?? double.NaN);
            }

            // The legend key comes from the map filled during chart creation, tying this curve to
            // its legend entry.
            reportCurve.LegendKey = curveKeyToLegendKeyMap.GetLegendKeyFor(curve.CurveKey);
            reportCurve.DataLabel = plotChartData.PointDataLabel(curve);
            
            return reportCurve;
        }

        private static void AddCutOffAndRankingBoundaries(PlotViewModel plotViewModel, CurveGroupModel group,
            ReportChart reportChart)
        {
            // Wrapping the group in a single-element array limits the result to boundaries active
            // for this group only.
            var activeBoundaries =
                plotViewModel.BoundariesSettingsViewModel.ActiveBoundaries(new[] { group });

            foreach (var item in activeBoundaries)
            {
                // Every boundary becomes a horizontal reference line in the shared reference-line
                // colour, placed at its Response value; a missing Response gives position NaN.
                var reportChartBoundary = new ReportChartBoundary
                {
                    ColorRgb = BrushesAndCommon.ChartColors.ReferenceLine.ToString(),
                    Horizontal = true,
                    Position = item.Response ?? double.NaN,
                    Tooltip = string.Empty,
                };
                reportChart.BoundaryLines.Add(reportChartBoundary);
            }

            // Visibility follows whether any boundary was added, so a group with no active
            // boundaries exports hidden boundary lines.
            reportChart.BoundaryLinesVisible = reportChart.BoundaryLines.Any();
        }

        private static void SetCurveColor(ColorByViewModel colorByViewModel, PlotCurveModel curve,
            ReportCurve reportCurve)
        {
            // The colour chosen by the Color By settings for this curve is mapped to a chart
            // brush, and that brush's string form is stored as the curve colour.
            SolidColorBrush brush = BrushesAndCommon.ChartColors
                .GetBrushFromColor(colorByViewModel.GetColorForCurve(curve));

            reportCurve.CurveColorRgb = brush.ToString();
        }

        #endregion
    }
}
