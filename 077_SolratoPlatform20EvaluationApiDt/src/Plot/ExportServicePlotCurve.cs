/*
 * Adds the plot's curve groups to an evaluation item for export. For each group, in the given
 * order, a CurveGroup keyed by the group key is appended, and unless chart data is excluded it
 * receives one chart. Building that chart computes plot chart data for the curves to show, creates
 * the chart shell with axes, captions and legend through ExportServicePlotChart, then adds active
 * boundary lines, one single-point curve per plot curve, and curve analysis curves. Any exception
 * during this is turned into a failed result instead of propagating.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot
{
    internal static class ExportServicePlotCurve
    {
        /// <summary>
        /// Only the catch block changes exportResult; a run without exceptions returns it as
        /// constructed.
        /// </summary>
        internal static EvaluationExportResult AddCurveData(EvaluationItem evalItem, PlotViewModel plotViewModel, 
                                                           ICollection<PlotCurveGroupModel> sortedCurveGroups, bool isExcludeChartData)
        {
            var exportResult = new EvaluationExportResult();
            try
            {
                PlotModel plotModel = plotViewModel.Model;

                foreach (PlotCurveGroupModel group in sortedCurveGroups)
                {
                    // The group is added even when isExcludeChartData is true, so the item still
                    // lists every group key, with an empty Charts collection.
                    var curveGroup = new CurveGroup { GroupKey = group.GroupKey };

                    if (!isExcludeChartData)
                    {
                        // When excluded data is hidden, the curves shown are filtered by the
                        // marker model, but the legend is still built from the whole group.
                        Chart chartWithCurves = CreateChartWithCurves(plotViewModel, plotModel, group);
                        curveGroup.Charts.Add(chartWithCurves);
                    }

                    // Each group is appended only after its chart is complete, so a group whose
                    // chart throws is not added, while groups appended earlier stay in evalItem.
                    evalItem.CurveGroups.Add(curveGroup);
                }
            }
            catch (Exception e)
            {
                exportResult.IsSuccess = false;
                exportResult.ErrorDescription = "Failed to add plot curve data.";
                // Only the exception message is kept; no stack trace reaches the result.
                exportResult.ErrorDescriptionDetailed = e.Message;
            }

            return exportResult;
        }

        private static Chart CreateChartWithCurves(
                PlotViewModel plotViewModel, PlotModel plotModel, PlotCurveGroupModel group)
        {
            // Without IsExcludedDataShown, a curve is kept only if a MarkerProvider over the
            // plot's marker model reports it as included.
            var curvesToShow = plotModel.IsExcludedDataShown
                ? group.PlotCurves.ToList()
                : group.PlotCurves.Where(c => new MarkerProvider(plotModel.MarkerModel).Included(c)).ToList();

            ColorByViewModel colorByViewModel = plotViewModel.ColorByViewModel;
            PlotChartData plotChartData = CreatePlotChartData(plotViewModel, plotModel, colorByViewModel, curvesToShow);

            CurveKeyToLegendKeyMap curveKeyToLegendKeyMap;
            // The group key is also used as the thumbnail caption.
            string caption = group.GroupKey;
            Chart chart = ExportServicePlotChart.CreateChart(plotViewModel, 
                                                 plotChartData, plotModel, curvesToShow, caption, colorByViewModel,
                                                 group, out curveKeyToLegendKeyMap);

            AddCutOffAndRankingBoundaries(plotViewModel, group, chart);

            AddPlotCurves(curvesToShow, colorByViewModel, plotChartData, 
                          curveKeyToLegendKeyMap, new MarkerProvider(plotModel.MarkerModel), chart);

            // The analysis curves take the X logarithmic flag from the plot model's chart
            // settings, not from the X axis scale view model used for the axis settings.
            ExportServicePlotCurveAnalysisCurve.AddCurveAnalysisCurves(plotModel.CurveAnalysisSettingsModel, group, chart, 
                         colorByViewModel, plotModel.ChartSettingsModel.XAxisScale.IsLogarithmic);
            return chart;
        }

        /// <summary>
        /// The chart data is computed only from the filtered curves, and it supplies the axis
        /// columns, the right-points flag and the point data labels used later.
        /// </summary>
        private static PlotChartData CreatePlotChartData(PlotViewModel plotViewModel, PlotModel plotModel, 
                                                         ColorByViewModel colorByViewModel, List<PlotCurveModel> plotCurveModels)
        {
            AxisSettingsViewModel axisSettingsViewModel = plotViewModel.AxisSettingsViewModel;

            var plotChartDataCreator = new PlotChartDataCreator(plotModel, colorByViewModel, axisSettingsViewModel,
                new CurveTooltip(plotModel.CurveTooltipInjectionDataProvider));
            return plotChartDataCreator.CreateChartData(plotCurveModels);
        }

        private static void AddPlotCurves(List<PlotCurveModel> plotCurveModels,
            ColorByViewModel colorByViewModel,
            PlotChartData plotChartData,
            CurveKeyToLegendKeyMap curveKeyToLegendKeyMap,
            IMarkerProvider markerProvider,
            Chart chart)
        {
            foreach (PlotCurveModel curve in plotCurveModels)
            {
                Curve plotCurve = CreatePlotCurve(plotChartData, colorByViewModel,
                                                  curveKeyToLegendKeyMap, curve, markerProvider);
                chart.Curves.Add(plotCurve);
            }
        }

        /// <summary>
        /// Each plot curve becomes a General curve with exactly one point: X from the X column
        /// applied to FirstCurve, left Y from the left column applied to SecondCurve, and right Y
        /// from the right column applied to FirstCurve.
        /// </summary>
        private static Curve CreatePlotCurve(PlotChartData plotChartData, ColorByViewModel colorByViewModel, 
                                             CurveKeyToLegendKeyMap curveKeyToLegendKeyMap, PlotCurveModel curve,
                                             IMarkerProvider markerProvider)
        {
            Curve apiCurve = CurveFactory.CreateCurve(CurveType.General, curve.CurveKey.AsString());

            ExportServiceCurveHelper.SetCurveMetadata(apiCurve, curve, curve.VariableAndResponseInjectionProvider, markerProvider);

            SetCurveColor(colorByViewModel, curve, apiCurve);

            double? plotX = plotChartData.XColumn.ValueFor(curve.FirstCurve);
            double? plotY = plotChartData.LeftYColumn.ValueFor(curve.SecondCurve);
            // The null-conditional yields null when there is no right column; that null only ends
            // up in the curve, as NaN, if right points are visible.
            double? rightPlotY = plotChartData.RightYColumn?.ValueFor(curve.FirstCurve);

            // A missing value is stored as NaN rather than skipped, so every value array holds
            // exactly one entry per curve.
            apiCurve.XValues.Values.Add(plotX ?? double.NaN);
            apiCurve.YValues.Values.Add(plotY ?? double.NaN);
            if (plotChartData.IsRightPointsVisible)
            {
                // YRightValues may be null after CreateCurve, so the list is created on first use
                // before the right value is added.
                if (apiCurve.YRightValues == null)
                {
                    apiCurve.YRightValues = new DoubleArrayBase64(new List<double>());
                }

                apiCurve.YRightValues.Values.Add(rightPlotY ?? double.NaN);
            }

            // The legend key comes from the map built with the chart's legend, matching this curve
            // to its legend entry.
            apiCurve.DisplayProperties.LegendKey = curveKeyToLegendKeyMap.GetLegendKeyFor(curve.CurveKey);
            apiCurve.DataLabel = plotChartData.PointDataLabel(curve);

            return apiCurve;
        }

        private static void AddCutOffAndRankingBoundaries(PlotViewModel plotViewModel,
                                                          CurveGroupModel group,
                                                          Chart chart)
        {
            // We only export Cutoff-Line and Ranking-Lines
            IEnumerable<IBoundaryViewModel> referenceLines = plotViewModel.BoundariesSettingsViewModel.ActiveBoundaries(new[] { group });

            foreach (IBoundaryViewModel referenceLineViewModel in referenceLines)
            {
                // Every active boundary becomes a horizontal black line at its Response value,
                // with NaN when the response is null and an empty tooltip.
                var referenceLine = new ChartBoundary
                {
                    ColorRgb = ChartColors.ReferenceLineBlack.ToString(),
                    Horizontal = true,
                    Position = DoubleBase64Factory.CreateDoubleBase64(referenceLineViewModel.Response ?? double.NaN),
                    Tooltip = string.Empty
                };
                chart.BoundaryLines.Add(referenceLine);
            }
        }

        private static void SetCurveColor(ColorByViewModel colorByViewModel, PlotCurveModel curve, Curve apiCurve)
        {
            // The color chosen for the curve by the color-by settings is converted to a brush, and
            // the brush's string form is stored as the curve color.
            var colorBrush = ChartColors.GetBrushFromColor(colorByViewModel.GetColorForCurve(curve));
            apiCurve.DisplayProperties.CurveColorRgb = colorBrush.ToString();
        }
    }
}
