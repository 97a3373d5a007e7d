/*
 * Converts curve-analysis settings into chart export data: fitted EC50 or PLA curves, plus
 * horizontal PLA limit lines. AddCurveAnalysisCurves is the entry point. It first adds fitted
 * curves according to the analysis mode, then adds boundary lines from the PLA model. Only
 * analysis groups connected to the given plot group contribute. Each fitted curve is sampled at
 * 100 x points, evaluated, and appended to chart.FittedCurves with a solid dash style and a color
 * taken from the color-by model.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.EC50;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.PLA;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using System.Linq;
using CurveFactory = Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.CurveFactory;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Plot
{
    internal static class ExportServicePlotCurveAnalysisCurve
    {
        internal static void AddCurveAnalysisCurves(CurveAnalysisSettingsModel model, PlotCurveGroupModel group, Chart chart, ColorByViewModel colorByViewModel, bool isLogarithmic)
        {
            SetFittedCurves(model, group, chart, colorByViewModel, isLogarithmic);
            // Boundaries do not depend on the analysis mode: they are added whenever PlaModel is
            // non-null and has a group connected to this plot group, even in None or Ec50 mode.
            AddPlaBoundaries(model.PlaModel, group, chart);
        }

        private static void SetFittedCurves(CurveAnalysisSettingsModel model, PlotCurveGroupModel group, Chart chart, ColorByViewModel colorByViewModel, bool isLogarithmic)
        {
            if (model.CurveAnalysisMode == CurveAnalysisMode.None)
            {
                return;
            }

            // Modes are tested one by one, so a mode other than Ec50 or Pla adds no fitted curves.
            if (model.CurveAnalysisMode == CurveAnalysisMode.Ec50)
            {
                AddEc50Curves(model.Ec50Model, chart, group, isLogarithmic, colorByViewModel);
            }

            if (model.CurveAnalysisMode == CurveAnalysisMode.Pla)
            {
                AddPlaCurves(model.PlaModel, chart, group, isLogarithmic, colorByViewModel);
            }
        }

        private static void AddPlaCurves(PlaModel curveAnalysisModel, Chart chart, ICurveGroupModel group,
            bool logarithmic, ColorByViewModel colorByViewModel)
        {
            var useCommonSlopeForCommonFits = curveAnalysisModel.CommonFit;
            var useCommonSlopeForIndividualFits = curveAnalysisModel.IndividualFit;
            foreach (var curveAnalysisGroupModel in curveAnalysisModel.Groups.Where(g => g.ConnectedTo(group)))
            {
                foreach (var curveAnalysisResultModel in curveAnalysisGroupModel.ResultModels)
                {
                    // IndividualFit draws curves evaluated without the common slope, and CommonFit
                    // draws them with it. If both flags are true, each sample and control curve is
                    // added twice, once for each slope variant.
                    if (useCommonSlopeForIndividualFits)
                    {
                        AddCurve(chart, curveAnalysisResultModel.SampleCurve, logarithmic, false, colorByViewModel, curveAnalysisGroupModel.GroupKey);
                        AddCurve(chart, curveAnalysisResultModel.ControlCurve, logarithmic, false, colorByViewModel, curveAnalysisGroupModel.GroupKey);
                    }

                    if (useCommonSlopeForCommonFits)
                    {
                        AddCurve(chart, curveAnalysisResultModel.SampleCurve, logarithmic, true, colorByViewModel, curveAnalysisGroupModel.GroupKey);
                        AddCurve(chart, curveAnalysisResultModel.ControlCurve, logarithmic, true, colorByViewModel, curveAnalysisGroupModel.GroupKey);
                    }
                }
            }
        }

        private static void AddEc50Curves(Ec50Model curveAnalysisModel, Chart chart, ICurveGroupModel group, bool logarithmic, ColorByViewModel colorByViewModel)
        {
            foreach (var curveAnalysisGroupModel in curveAnalysisModel.Groups.Where(g => g.ConnectedTo(group)))
            {
                foreach (var c in curveAnalysisGroupModel.AllUniqueCurveModels.Where(c => c.IsValid))
                {
                    // EC50 curves are filtered to valid ones and never use the common slope. They
                    // pass limitXToMinMaxY as false, so they span the full x range, unlike PLA
                    // curves.
                    AddCurve(chart, c, logarithmic, false, GetCurveColorFromKey(colorByViewModel, c.DataCurves), false, curveAnalysisGroupModel.GroupKey);
                }
            }
        }

        /// <summary>
        /// Used by the PLA path. It resolves the color from the curve's data curves and always
        /// limits x by the min and max y.
        /// </summary>
        private static void AddCurve(Chart chart, CurveAnalysisCurveModelBase curveModel, bool logarithmic, bool useCommonSlope, ColorByViewModel colorByViewModel, string groupKey)
        {
            AddCurve(chart, curveModel, logarithmic, useCommonSlope, GetCurveColorFromKey(colorByViewModel, curveModel.DataCurves), true, groupKey);
        }

        private static void AddCurve(Chart chart, CurveAnalysisCurveModelBase curveModel, bool logarithmic,
            bool useCommonSlope, string color, bool limitXToMinMaxY, string groupKey)
        {
            // XRange is read per slope variant, with element 0 as the start and element 1 as the
            // end of the sampled interval.
            var xMin = curveModel.XRange(useCommonSlope)[0];
            var xMax = curveModel.XRange(useCommonSlope)[1];
            // The logarithmic or linear array factory is chosen from the flag, producing 100
            // points between xMin and xMax.
            var xArray = logarithmic
                ? ArrayFactory.CreateLogarithmicArray(xMin, xMax, 100)
                : ArrayFactory.CreateLinearArray(xMin, xMax, 100);

            if (limitXToMinMaxY)
            {
                // xArray is reassigned before evaluation, so y values are computed from the
                // limited x values, and the same limited x values are stored.
                xArray = curveModel.LimitXUsingMinMaxY(xArray.ToList(), useCommonSlope).ToArray();
            }
            // The common-slope flag selects the evaluation method, keeping y consistent with the
            // XRange and limit calls above.
            var yArray = (useCommonSlope ? curveModel.EvaluateWithCommonSlope(xArray) : curveModel.Evaluate(xArray)).ToArray();

            // If evaluation yields no values, no curve is added, so the chart never holds an empty
            // fitted curve.
            if (yArray.Any())
            {
                // The source key is built from the analysis group key, so all curves from one
                // analysis group share it.
                var curve = CurveFactory.CreateCurve(CurveType.General, FitCurveSourceKeyProvider.CreateGroupSourceKeyForFitCurve(groupKey));
                chart.FittedCurves.Add(curve);
                curve.YValues.Values.AddRange(yArray);
                curve.XValues.Values.AddRange(xArray);
                curve.DisplayProperties.DashStyle = EnumDataConverter.ToEnumData<DashStyles>(DashStyles.Solid);
                curve.DisplayProperties.CurveColorRgb = color;
            }
        }

        private static void AddPlaBoundaries(PlaModel model, CurveGroupModel group, Chart chart)
        {
            if (model == null)
                return;
            // Only the first connected PLA group supplies the limits, even if several groups
            // match.
            var foundGroup = model.Groups.FirstOrDefault(g => g.ConnectedTo(group));
            if (foundGroup == null)
            {
                return;
            }
            // Two black horizontal lines are added, the first at AbsoluteLowerLimit and the second
            // at AbsoluteUpperLimit. Their positions are encoded through DoubleBase64Factory, and
            // their tooltips are empty.
            var boundary = new ChartBoundary
            {
                ColorRgb = ChartColors.ReferenceLineBlack.ToString(),
                Horizontal = true,
                Position = DoubleBase64Factory.CreateDoubleBase64(foundGroup.AbsoluteLowerLimit),
                Tooltip = string.Empty,
            };
            chart.BoundaryLines.Add(boundary);
            boundary = new ChartBoundary
            {
                ColorRgb = ChartColors.ReferenceLineBlack.ToString(),
                Horizontal = true,
                Position = DoubleBase64Factory.CreateDoubleBase64(foundGroup.AbsoluteUpperLimit),
                Tooltip = string.Empty,
            };
            chart.BoundaryLines.Add(boundary);
        }

        private static string GetCurveColorFromKey(ColorByViewModel colorByViewModel, System.Collections.Generic.IEnumerable<ICurveModel> curves)
        {
            // The color-by model returns one color for the whole set of data curves. That color is
            // turned into a brush, and its string form is used as CurveColorRgb.
            return ChartColors.GetBrushFromColor(colorByViewModel.GetColorForAllCurvesOrBlackNoMatch(curves)).ToString();
        }
    }
}
