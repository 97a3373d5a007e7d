/*
 * Adds curve-analysis output for one plot curve group to a report chart. AddCurveAnalysisCurves
 * first draws fitted curves according to the analysis mode (EC50 or PLA), then adds horizontal PLA
 * limit lines whenever a PLA model with a connected group exists, whatever the mode. Each fitted
 * curve starts from 100 X positions across its X range, on a logarithmic or linear grid. It is
 * evaluated with either its individual fit or the common slope and appended to the chart's
 * FittedCurves in a colour from the colour-by view model. The only state touched is the
 * ReportChart passed in, which is mutated in place.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot
{
    internal static class ReportExportServicePlotCurveAnalysisCurve
    {
        /// <summary>
        /// Every fitted curve starts from this many X positions, whichever grid factory builds
        /// them.
        /// </summary>
        private const int NumberOfPointsToEvaluate = 100;

        internal static void AddCurveAnalysisCurves(CurveAnalysisSettingsModel model, PlotCurveGroupModel group, ReportChart reportChart, ColorByViewModel colorByViewModel, bool isLogarithmic)
        {
            // Fitted curves come first; boundaries are added next even in None or Ec50 mode, so
            // long as a PLA model and a connected PLA group exist.
            SetFittedCurves(model, group, reportChart, colorByViewModel, isLogarithmic);
            AddPlaBoundaries(model.PlaModel, group, reportChart);
        }

        private static void SetFittedCurves(CurveAnalysisSettingsModel model,
                                            PlotCurveGroupModel group, ReportChart reportChart,
                                            ColorByViewModel colorByViewModel,
                                            bool isLogarithmic)
        {
            // The modes are checked one by one, so a mode other than Ec50 or Pla adds no fitted
            // curves.
            if (model.CurveAnalysisMode == CurveAnalysisMode.None)
            {
                return;
            }

            if (model.CurveAnalysisMode == CurveAnalysisMode.Ec50)
            {
                AddEc50Curves(model.Ec50Model, reportChart, group, isLogarithmic, colorByViewModel);
            }

            if (model.CurveAnalysisMode == CurveAnalysisMode.Pla)
            {
                AddPlaCurves(model.PlaModel, reportChart, group, isLogarithmic, colorByViewModel);
            }
        }

        private static void AddPlaCurves(PlaModel curveAnalysisModel, ReportChart reportChart, ICurveGroupModel group, bool logarithmic,
                                         ColorByViewModel colorByViewModel)
        {
            var commonSlope = curveAnalysisModel.CommonFit;
            var heterogeneousSlopes = curveAnalysisModel.IndividualFit;

            // Only PLA groups connected to this plot group contribute, and each result model adds
            // both its sample and its control curve.
            foreach (var g in curveAnalysisModel.Groups.Where(g => g.ConnectedTo(group)))
            {
                foreach (var resultModel in g.ResultModels)
                {
                    // The two flags are independent: with both set, each curve is drawn twice,
                    // once per fit; with neither set, the result adds nothing.
                    if (heterogeneousSlopes)
                    {
                        AddCurve(reportChart, resultModel.SampleCurve, logarithmic, false, colorByViewModel);
                        AddCurve(reportChart, resultModel.ControlCurve, logarithmic, false, colorByViewModel);
                    }

                    if (commonSlope)
                    {
                        AddCurve(reportChart, resultModel.SampleCurve, logarithmic, true, colorByViewModel);
                        AddCurve(reportChart, resultModel.ControlCurve, logarithmic, true, colorByViewModel);
                    }
                }
            }
        }

        private static void AddEc50Curves(Ec50Model curveAnalysisModel, ReportChart reportChart, ICurveGroupModel group, bool logarithmic,
                                          ColorByViewModel colorByViewModel)
        {
            foreach (var g in curveAnalysisModel.Groups.Where(g => g.ConnectedTo(group)))
            {
                // Invalid curve models are skipped, and EC50 curves pass false for X limiting, so
                // their full X range is drawn, unlike PLA curves.
                foreach (var curvemodel in g.AllUniqueCurveModels.Where(c => c.IsValid))
                {
                    AddCurve(reportChart, curvemodel, logarithmic, false,
                             GetCurveColorFromKey(colorByViewModel, curvemodel.DataCurves), false);
                }
            }
        }

        /// <summary>
        /// PLA overload: it resolves the colour from the curve's data curves and always turns on X
        /// limiting by the Y range.
        /// </summary>
        private static void AddCurve(ReportChart reportChart, CurveAnalysisCurveModelBase curveModel, bool logarithmic, bool useCommonSlope, ColorByViewModel colorByViewModel)
        {
            AddCurve(reportChart, curveModel, logarithmic, useCommonSlope, GetCurveColorFromKey(colorByViewModel, curveModel.DataCurves), true);
        }

        private static void AddCurve(ReportChart reportChart, CurveAnalysisCurveModelBase curveModel, bool logarithmic, bool useCommonSlope, string color, bool limitXToMinMaxY)
        {
            // XRange is called with the same slope flag used later for evaluation, so the grid
            // spans the fit that will be drawn; index 0 is the lower bound and index 1 the upper.
            var minX = curveModel.XRange(useCommonSlope)[0];
            var maxX = curveModel.XRange(useCommonSlope)[1];
            var xArray = logarithmic ? ArrayFactory.CreateLogarithmicArray(minX, maxX, NumberOfPointsToEvaluate) : ArrayFactory.CreateLinearArray(minX, maxX, NumberOfPointsToEvaluate);

            if (limitXToMinMaxY)
            {
                // The grid is narrowed by the model's minimum and maximum Y for the chosen fit
                // before any Y values are computed.
                xArray = curveModel.LimitXUsingMinMaxY(xArray.ToList(), useCommonSlope).ToArray();
            }

            var curveYValues = useCommonSlope ? curveModel.EvaluateWithCommonSlope(xArray).ToArray() : curveModel.Evaluate(xArray).ToArray();

            // When evaluation yields no values, no ReportCurve is created, so the chart never
            // receives an empty curve.
            if (curveYValues.Any())
            {
                var reportCurve = new ReportCurve();
                reportChart.FittedCurves.Add(reportCurve);
                reportCurve.YValues.AddRange(curveYValues);
                reportCurve.XValues.AddRange(xArray);
                reportCurve.DashStyles = "Solid";
                reportCurve.CurveColorRgb = color;
            }
        }

        /// <summary>
        /// Only the first PLA group connected to the plot group is used; a null model or no match
        /// leaves the chart untouched.
        /// </summary>
        private static void AddPlaBoundaries(PlaModel model, CurveGroupModel group, ReportChart reportChart)
        {
            if (model == null)
            {
                return;
            }

            var groupModel = model.Groups.FirstOrDefault(g => g.ConnectedTo(group));

            if (groupModel == null)
            {
                return;
            }

            // Both lines are horizontal, drawn in the reference-line colour with empty tooltips,
            // at the group's absolute lower and upper limits.
            var lower = new ReportChartBoundary { ColorRgb = BrushesAndCommon.ChartColors.ReferenceLine.ToString(), Horizontal = true, Position = groupModel.AbsoluteLowerLimit, Tooltip = string.Empty };
            reportChart.BoundaryLines.Add(lower);
            var upper = new ReportChartBoundary { ColorRgb = BrushesAndCommon.ChartColors.ReferenceLine.ToString(), Horizontal = true, Position = groupModel.AbsoluteUpperLimit, Tooltip = string.Empty };
            reportChart.BoundaryLines.Add(upper);

            // This counts every boundary line on the chart, including any added earlier, so after
            // the two additions above it is always true.
            reportChart.BoundaryLinesVisible = reportChart.BoundaryLines.Any();
        }

        private static string GetCurveColorFromKey(ColorByViewModel colorByViewModel, IEnumerable<ICurveModel> curves)
        {
            // The colour the colour-by model returns for the whole set of curves is turned into a
            // chart brush, and that brush's string form is used as the RGB text.
            return BrushesAndCommon.ChartColors.GetBrushFromColor(colorByViewModel.GetColorForAllCurvesOrBlackNoMatch(curves)).ToString();
        }
    }
}
