/*
 * Builds the affinity part of a kinetics/affinity report. For each visible series that is not
 * kinetics-only, it adds a curve group holding one chart. The chart gets one single-point run per
 * affinity sample, the fitted curves evaluated over an x array from the fit model, and the
 * boundary lines. The log-scale flag is read once from the thumbnail settings and passed down, so
 * the fit curves, the x array and the boundary lines all use the same axis mode. Legend keys come
 * from the dictionary produced when the chart is created, so the chart must exist before any
 * sample run is built.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.JalviRo.Api;
    using Common.Resources.Styles.BrushesAndCommon;
    using EvaluationManagement.CurveInjection;
    using EvaluationManagement.CurveLogic;
    using EvaluationManagement.CurvePresentation;
    using EvaluationManagement.SensorgramChart.ViewModels;
    using KineticsAffinityPresentation.ViewModels;
    using KineticsAffinityBusiness.FitModels;
    using KineticsAffinityBusiness.Settings;
    using DataTransferObjects;
    using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

    internal class ReportExportServiceKineticsAffinityAffinityCurve
    {
        /// <summary>
        /// Series are handled in the order given, so the group order in the report follows
        /// visibleSortedSeries. Only the catch block marks the result as failed. Groups added to
        /// reportEvalItem before an exception stay there, so a failed result can come with a partly
        /// filled item.
        /// </summary>
        internal static ReportDataExportResult AddAffinityCurveDataToReportData(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            Dictionary<string, int> groupKeyToNumberMap,
            IEnumerable<SeriesModel> visibleSortedSeries,
            ReportEvaluationItemKineticsAffinity reportEvalItem)
        {
            var result = new ReportDataExportResult();
            try
            {
                var kinAffinityModel = kineticsAffinityViewModel.Model;
                var isLogarithmicScale = kinAffinityModel.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale;

                foreach (var series in visibleSortedSeries)
                {
                    // Kinetics-only series have no affinity chart, so they add no group at all.
                    if (series.KineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics)
                        continue;

                    ReportCurveGroup curveGroup = new ReportCurveGroup()
                    {
                        GroupKey = series.GroupKey,
                        AcceptanceState = EnumHelper.MapByName<ReportAcceptanceState>(series.AcceptanceState)
                    };
                    // When the map is null, GroupNumber keeps its default. When the map is given,
                    // it must hold the GroupKey of every non-kinetics series. Otherwise the
                    // indexer throws KeyNotFoundException, which the catch below turns into a
                    // failed result.
                    if (groupKeyToNumberMap != null)
                    {
                        curveGroup.GroupNumber = groupKeyToNumberMap[series.GroupKey];
                    }

                    var reportChart = CreateAffinityChartWithCurves(kineticsAffinityViewModel, series, kinAffinityModel,
                        isLogarithmicScale);

                    curveGroup.Charts.Add(reportChart);
                    reportEvalItem.CurveGroups.Add(curveGroup);
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add affinity curve data.";
                result.ErrorDescriptionDetailed = e.Message;
            }

            return result;
        }

        private static ReportChart CreateAffinityChartWithCurves(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            SeriesModel series,
            KineticsAffinityModel kineticsAffinityModel,
            bool isLogarithmicScale)
        {
            // The excluded-data and marker flags come from the model, so the exported samples
            // match what those display settings select.
            var seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
            var affinitySampleCurves = seriesViewModel.AffinitySampleCurves(kineticsAffinityModel.IsExcludedDataShown, kineticsAffinityModel.IsCurveMarkersShown);

            // Every sample point is cast to AffinityPointViewModel, so a point of any other type
            // throws InvalidCastException. These curve models are what the chart creation uses to
            // build the legend dictionary consumed below.
            var curveModels = affinitySampleCurves.Select(a => ((AffinityPointViewModel)a).Curve);
            var reportChart = ReportExportServiceKineticsAffinityChart.CreateAffinityReportChart(kineticsAffinityViewModel, series,
                curveModels, out var curveKeyToLegendKeyDictionary);

            // Sample runs go to Curves, fits go to FittedCurves, and lines go to BoundaryLines, so
            // the three collections are filled independently.
            AddAffinityCurves(affinitySampleCurves, curveKeyToLegendKeyDictionary, kineticsAffinityModel.VariableAndResponseInjectionProvider, reportChart);
            AddAffinityFitCurves(series, isLogarithmicScale, seriesViewModel, reportChart, 
                kineticsAffinityModel.ThumbnailSettings.ExtrapolateAffinityCurves,
                kineticsAffinityModel.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves);

            AddBoundaryLines(kineticsAffinityViewModel, isLogarithmicScale, seriesViewModel, reportChart);

            return reportChart;
        }

        private static void AddAffinityCurves(
            List<IChartPoint> affinitySampleCurves,
            Dictionary<IKey, int> curveKeyToLegendKeyDictionary,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            ReportChart reportChart)
        {
            foreach (var curve in affinitySampleCurves)
            {
                var reportCurve = CreateAffinityCurve(curveKeyToLegendKeyDictionary, curve, variableAndResponseInjectionProvider);
                reportChart.Curves.Add(reportCurve);
            }
        }

        /// <summary>
        /// Each affinity sample becomes a run with exactly one X and one Y value, taken from the
        /// point's coordinates. Metadata comes from the shared helper, using the injection
        /// provider.
        /// </summary>
        private static ReportCurveRun CreateAffinityCurve(Dictionary<IKey, int> curveKeyToLegendKeyDictionary,
            IChartPoint curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var reportCurve = new ReportCurveRun();
            var affinityPointViewModel = (AffinityPointViewModel)curve;
            var key = affinityPointViewModel.Curve.CurveKey;
            reportCurve.CurveKey = key.AsString();
            ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, affinityPointViewModel.Curve, variableAndResponseInjectionProvider);

            // set color for curve
            reportCurve.CurveColorRgb = curve.Color.ToString();

            // set data points for curve
            reportCurve.XValues.Add(affinityPointViewModel.Point.X);
            reportCurve.YValues.Add(affinityPointViewModel.Point.Y);

            // The lookup uses the same CurveKey that reached the chart creation through
            // curveModels. A key that is missing from the dictionary throws KeyNotFoundException.
            reportCurve.LegendKey = curveKeyToLegendKeyDictionary[key];
            return reportCurve;
        }

        private static void AddAffinityFitCurves(SeriesModel series, bool isLogarithmicScale, SeriesViewModel seriesViewModel, ReportChart reportChart,
            bool extrapolateAffinityCurves, bool showRmaxExpectedAndExtraCurves)
        {
            // The fit curves are created with the same log-scale, extrapolation and Rmax-display
            // flags that are later used to build their x values.
            var fitCurves = seriesViewModel.CreateAffinityFitCurves(isLogarithmicScale, extrapolateAffinityCurves, showRmaxExpectedAndExtraCurves);
            foreach (var fitCurve in fitCurves)
            {
                string dashStyle = GetDashStyle(fitCurve.Shape);
                var reportCurve = CreateFitCurve(series, isLogarithmicScale, fitCurve, extrapolateAffinityCurves, dashStyle);
                reportChart.FittedCurves.Add(reportCurve);
            }
        }

        /// <summary>
        /// Used for both fit curves and boundary lines. MediumDistanceDashed maps to "Dash",
        /// LargeDistanceDashed maps to "DashDot", and every other shape maps to "Solid".
        /// </summary>
        private static string GetDashStyle(ChartCurveShape shape)
        {
            switch (shape)
            {
                case ChartCurveShape.MediumDistanceDashed: return "Dash";
                case ChartCurveShape.LargeDistanceDashed: return "DashDot";
                default: return "Solid";
            }
        }

        private static ReportCurve CreateFitCurve(SeriesModel series, bool isLogarithmicScale, ICalculatedCurve fitCurve, 
            bool extrapolateAffinityCurves, string dashStyle)
        {
            // The tooltip text serves as the key. All fit curves share FitColor, so in the report
            // they differ only by dash style.
            var reportCurve = new ReportCurve
            {
                CurveKey = fitCurve.Tooltip
            };

            // set color for fit curve
            var brush = ChartColors.GetBrushFromColor(PresentationConstants.FitColor);
            reportCurve.CurveColorRgb = brush.ToString();
            reportCurve.DashStyles = dashStyle;

            // set data points for fit curve
            AddFitCurveDataPoints(series, isLogarithmicScale, reportCurve, extrapolateAffinityCurves, fitCurve);
            return reportCurve;
        }

        /// <summary>
        /// When there is no fit model, its results are invalid, the x array is null, or the y
        /// values are null, the method returns without touching XValues or YValues. The fit curve
        /// is still added to the chart, just with whatever point lists ReportCurve starts with.
        /// </summary>
        private static void AddFitCurveDataPoints(SeriesModel series, bool isLogarithmicScale, ReportCurve reportCurve, bool extrapolateAffinityCurves, ICalculatedCurve fitCurve)
        {
            var fitModel = series.CurrentFitModelAffinity;

            if (fitModel is null || !fitModel.Results.IsValid)
                return;

            // The x array is built from the series' sample curves, not from the fit curve, using
            // the log and extrapolation flags.
            var inputValues = FitModelAffinity.CreateXArray(series.SampleCurves, isLogarithmicScale, extrapolateAffinityCurves);
            if (inputValues is null)
                return;

            var yValues = fitCurve.CalculateYValues(inputValues);
            if (yValues != null)
            {
                // Both lists are replaced together, and only once the y values exist. This way X
                // and Y are never left at different lengths by this method.
                reportCurve.XValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(inputValues);
                reportCurve.YValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(yValues);
            }
        }

        private static void AddBoundaryLines(KineticsAffinityViewModel kineticsAffinityViewModel, bool isLogarithmicScale, SeriesViewModel seriesViewModel, ReportChart reportChart)
        {
            // The lines are always added. BoundaryLinesVisible, taken from
            // IsSteadyStateAffinityLineShown, only decides whether the report shows them.
            var boundaryLines = seriesViewModel.CreateLines(isLogarithmicScale, true,
                kineticsAffinityViewModel.Model.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves);
            foreach (var line in boundaryLines)
            {
                var reportLine = new ReportChartBoundary
                {
                    ColorRgb = line.Color.ToString(),
                    Horizontal = line.Horizontal,
                    Position = line.Position,
                    Tooltip = line.Tooltip,
                    DashStyles = GetDashStyle(line.Shape)
                };
                reportChart.BoundaryLines.Add(reportLine);
            }
            reportChart.BoundaryLinesVisible = kineticsAffinityViewModel.Model.ThumbnailSettings.IsSteadyStateAffinityLineShown;
        }
    }
}
