/*
 * Exports one series' affinity plot as a scatter ReportChart made of three parts: each sample
 * point becomes its own single-point curve, the fitted affinity model becomes dashed or solid fit
 * curves, and steady-state boundary lines are added. CreateAffinityChartWithCurves drives the
 * sequence. The shared kinetics/affinity chart helper first builds the chart and its
 * curve-to-legend map, and that map then gives each point curve its legend key. Fit curves get
 * points only when the series has a valid current affinity fit.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using BrushesAndCommon = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    internal class ReportExportServiceKineticsAffinityPlotChart
    {
        internal static ReportChart CreateAffinityChartWithCurves(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            SeriesModel series,
            KineticsAffinityModel kineticsAffinityModel,
            bool isLogarithmicScale)
        {
            // The series view model is built fresh for this series and then supplies the sample
            // points, fit curves and boundary lines, so all three come from the same object.
            var seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
            var affinitySampleCurves = seriesViewModel.AffinitySampleCurves(kineticsAffinityModel.IsExcludedDataShown, kineticsAffinityModel.IsCurveMarkersShown);
            // Each point must be an AffinityPointViewModel, or the cast throws
            // InvalidCastException. Select is lazy, so the casts run when curveModels is
            // enumerated, not here.
            var curveModels = affinitySampleCurves.Select(a => ((AffinityPointViewModel)a).Curve);

            // The chart must exist before the curve, fit and boundary steps below, which all
            // append to its collections.
            var (reportChart, curveKeyToLegendKeyDictionary) = CreateAffinityReportChart(kineticsAffinityViewModel, series, curveModels);
            AddAffinityCurves(affinitySampleCurves, curveKeyToLegendKeyDictionary, kineticsAffinityModel.VariableAndResponseInjectionProvider, reportChart);
            AddAffinityFitCurves(series, isLogarithmicScale, seriesViewModel, reportChart, kineticsAffinityModel.ThumbnailSettings.ExtrapolateAffinityCurves, kineticsAffinityModel.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves);
            AddBoundaryLines(kineticsAffinityViewModel, isLogarithmicScale, seriesViewModel, reportChart);

            // For the Kinetics purpose the affinity chart is still fully built, but it is flagged
            // to be used only as a thumbnail.
            if (seriesViewModel.Model.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics)
            {
                reportChart.UseAsThumbnailOnly = true;
            }

            return reportChart;
        }

        /// <summary>
        /// Create Report Chart
        /// </summary>
        private static (ReportChart ReportChart, CurveKeyToLegendKeyMap CurveKeyToLegendKeyMap) CreateAffinityReportChart(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            SeriesModel series,
            IEnumerable<ICurveModel> curveModels)
        {
            var kineticsAffinityModel = kineticsAffinityViewModel.Model;
            var chartType = ReportChartType.Scatter;
            // Axis and legend settings come from the sensorgrams dashboard's affinity chart
            // settings, while the helper reads thumbnail settings from the thumbnails dashboard.
            var kineticsAffinityChartSettingsViewModel = kineticsAffinityViewModel.DashboardSensorgramsViewModel.AffinityChartSettingsViewModel;
            var chartCaptionModel = kineticsAffinityModel.AffinityChartCaptionModel;
            var chartSystemCaption = kineticsAffinityModel.CreateAffinitySystemCaption(series);

            var (reportChart, curveKeyToLegendKeyDictionary) = ReportExportServiceKineticsAffinityChartHelper.CreateReportChart(kineticsAffinityViewModel,
                series, curveModels, chartType, kineticsAffinityChartSettingsViewModel, chartCaptionModel, chartSystemCaption);
            return (reportChart, curveKeyToLegendKeyDictionary);
        }

        /// <summary>
        /// Add curves to report data
        /// </summary>
        private static void AddAffinityCurves(List<IChartPoint> affinitySampleCurves, CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, ReportChart reportChart)
        {
            foreach (var curve in affinitySampleCurves)
            {
                var reportCurve = CreateAffinityCurve(curveKeyToLegendKeyDictionary, curve, variableAndResponseInjectionProvider);
                reportChart.Curves.Add(reportCurve);
            }
        }

        /// <summary>
        /// Each sample point becomes a ReportCurveRun with exactly one X and one Y value; a point
        /// at (2.0, 15.3) yields XValues [2.0] and YValues [15.3]. Its color is the point's own
        /// color, while metadata comes from the underlying curve.
        /// </summary>
        private static ReportCurveRun CreateAffinityCurve(CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary, IChartPoint curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var curveRun = new ReportCurveRun();
            var affinityPointViewModel = (AffinityPointViewModel)curve;
            var curveModelKey = affinityPointViewModel.Curve.CurveKey;
            // The curve key is stored as a string for the export, but the typed key is kept for
            // the legend lookup below.
            curveRun.CurveKey = curveModelKey.AsString();

            ReportExportServiceCurveHelper.SetCurveMetadata(curveRun, affinityPointViewModel.Curve, variableAndResponseInjectionProvider);
            curveRun.CurveColorRgb = curve.Color.ToString();
            curveRun.XValues.Add(affinityPointViewModel.Point.X);
            curveRun.YValues.Add(affinityPointViewModel.Point.Y);

            curveRun.LegendKey = curveKeyToLegendKeyDictionary.GetLegendKeyFor(curveModelKey);
            return curveRun;
        }

        /// <summary>
        /// Add Fit Curves
        /// </summary>
        private static void AddAffinityFitCurves(SeriesModel series, bool isLogarithmicScale, SeriesViewModel seriesViewModel, ReportChart reportChart, bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves)
        {
            // Which fit curves exist depends on the scale and the two thumbnail flags. Each one
            // becomes a ReportCurve in FittedCurves, kept separate from the point curves in
            // Curves.
            var calculatedCurves = seriesViewModel.CreateAffinityFitCurves(isLogarithmicScale, extrapolateAffinityCurves, showRmaxExpectedAndExtraCurves);
            foreach (var fitCurve in calculatedCurves)
            {
                var reportCurve = CreateFitCurve(series, isLogarithmicScale, fitCurve, extrapolateAffinityCurves, GetDashStyle(fitCurve.Shape));
                reportChart.FittedCurves.Add(reportCurve);
            }
        }

        /// <summary>
        /// Converts a curve shape into the dash style name written to the export:
        /// MediumDistanceDashed gives "Dash", LargeDistanceDashed gives "DashDot", and every other
        /// shape falls back to "Solid". Both fit curves and boundary lines use it.
        /// </summary>
        private static string GetDashStyle(ChartCurveShape shape)
        {
            switch (shape)
            {
                case ChartCurveShape.MediumDistanceDashed:
                    return "Dash";
                case ChartCurveShape.LargeDistanceDashed:
                    return "DashDot";
                default:
                    return "Solid";
            }
        }

        /// <summary>
        /// Create Fit Curve
        /// </summary>
        private static ReportCurve CreateFitCurve(SeriesModel series, bool isLogarithmicScale, ICalculatedCurve fitCurve, bool extrapolateAffinityCurves, string dashStyle)
        {
            // only create points if the fit model is OK. 
            var reportCurve = new ReportCurve
            {
                CurveKey = fitCurve.Tooltip,
            };

            // This color is set regardless, since it's based on the series not the fit results.
            var color = BrushesAndCommon.ChartColors.GetBrushFromColor(PresentationConstants.FitColor);
            // Because every fit curve gets the same fit color, only DashStyles tells the fit
            // curves of one chart apart.
            reportCurve.CurveColorRgb = color.ToString();
            reportCurve.DashStyles = dashStyle;

            // The curve is returned with its key, color and dash style even when no points are
            // added.
            AddFitCurveDataPoints(series, isLogarithmicScale, reportCurve, extrapolateAffinityCurves, fitCurve);

            return reportCurve;
        }

        private static void AddFitCurveDataPoints(SeriesModel series, bool isLogarithmicScale, ReportCurve reportCurve, bool extrapolateAffinityCurves, ICalculatedCurve fitCurve)
        {
            // The first two checks depend only on the series, so they skip points for every fit
            // curve of the series alike; only a null Y array is decided per curve.
            var fitModelAffinity = series.CurrentFitModelAffinity;
            if (fitModelAffinity == null || !fitModelAffinity.Results.IsValid)
            {
                return;
            }

            // The X grid is computed from the series' sample curves, the scale and the
            // extrapolation flag, which are the same inputs for every fit curve of one series.
            var xArray = FitModelAffinity.CreateXArray(series.SampleCurves, isLogarithmicScale, extrapolateAffinityCurves);
            if (xArray == null)
            {
                return;
            }

            var yArray = fitCurve.CalculateYValues(xArray);
            // X and Y are assigned together, and only when Y values exist, so X values are never
            // written without Y values.
            if (yArray != null)
            {
                reportCurve.XValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(xArray);
                reportCurve.YValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(yArray);
            }
        }

        private static void AddBoundaryLines(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            bool isLogarithmicScale,
            SeriesViewModel seriesViewModel,
            ReportChart reportChart)
        {
            // The thumbnail flag that adds Rmax-expected and extra curves to the fits is also
            // passed here, so both follow the same setting.
            var boundaryLines = seriesViewModel.CreateLines(isLogarithmicScale, true, kineticsAffinityViewModel.Model.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves);
            foreach (var boundaryLine in boundaryLines)
            {
                var reportChartBoundary = new ReportChartBoundary()
                {
                    ColorRgb = boundaryLine.Color.ToString(),
                    Horizontal = boundaryLine.Horizontal,
                    Position = boundaryLine.Position,
                    Tooltip = boundaryLine.Tooltip,
                    DashStyles = GetDashStyle(boundaryLine.Shape),
                };
                reportChart.BoundaryLines.Add(reportChartBoundary);
            }

            // Boundary lines are exported whatever this flag is; their visibility is stored
            // separately from IsSteadyStateAffinityLineShown.
            reportChart.BoundaryLinesVisible = kineticsAffinityViewModel.Model.ThumbnailSettings.IsSteadyStateAffinityLineShown;
        }
    }
}
