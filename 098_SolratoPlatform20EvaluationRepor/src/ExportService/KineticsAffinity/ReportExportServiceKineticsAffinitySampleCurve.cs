/*
 * Builds the sample-curve (sensorgram) part of a kinetics/affinity report. Each visible series
 * becomes a curve group with one chart, and kinetics-only series are not skipped here. The chart
 * holds each sample curve's full XY data, plus affinity range markers when the view's purpose
 * includes affinity, plus fitted curves when the series has a valid fit. The curve view models are
 * read once into a list and reused for chart creation, sample runs and fit x values. Any exception
 * is caught and returned as a failed result with the exception message.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Common.JalviRo.Api;
    using Common.Resources.Styles.BrushesAndCommon;
    using EvaluationManagement.CurveLogic;
    using EvaluationManagement.CurvePresentation;
    using Evaluation.KineticsAffinityBusiness.FitModels;
    using KineticsAffinityPresentation.ViewModels;
    using KineticsAffinityBusiness.Settings;
    using DataTransferObjects;
    using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

    internal class ReportExportServiceKineticsAffinitySampleCurve
    {
        internal static ReportDataExportResult AddSampleCurveDataToReportData(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            Dictionary<string, int> groupKeyToNumberMap,
            IEnumerable<SeriesModel> visibleSortedSeries,
            ReportEvaluationItemBase reportEvalItem)
        {
            var result = new ReportDataExportResult();

            try
            {
                var kinAffinityModel = kineticsAffinityViewModel.Model;
                // The purpose is read from the view model, not per series, so every curve in this
                // export gets the same treatment for range points.
                var kineticsAffinityPurpose = kineticsAffinityViewModel.KineticsAffinityPurpose;

                foreach (var series in visibleSortedSeries)
                {
                    var curveGroup = new ReportCurveGroup()
                    {
                        GroupKey = GetGroupKeyOrAll(series.GroupKey),
                        AcceptanceState = EnumHelper.MapByName<ReportAcceptanceState>(series.AcceptanceState)
                    };
                    // The numbering lookup uses the raw GroupKey, not the "All" substitute. A null
                    // key therefore makes the dictionary indexer throw ArgumentNullException,
                    // which ends the loop through the catch block.
                    if (groupKeyToNumberMap != null)
                    {
                        curveGroup.GroupNumber = groupKeyToNumberMap[series.GroupKey];
                    }

                    var reportChart = CreateSampleChartWithCurves(kineticsAffinityViewModel, series, kinAffinityModel, kineticsAffinityPurpose);

                    curveGroup.Charts.Add(reportChart);
                    reportEvalItem.CurveGroups.Add(curveGroup);
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add kinetics sample curve data.";
                result.ErrorDescriptionDetailed = e.Message;
            }

            return result;
        }

        private static ReportChart CreateSampleChartWithCurves(
            KineticsAffinityViewModel kineticsAffinityViewModel,
            SeriesModel series,
            KineticsAffinityModel kineticsAffinityModel,
            KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            var seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
            // ToList means KineticsSampleCurves is evaluated only once. The chart, the runs and
            // the fit x values therefore all work from the same curve objects.
            var curveViewModels = GetKineticsCurveViewModels(seriesViewModel, kineticsAffinityModel);
            var curves = curveViewModels.Select(curveViewModel => curveViewModel.Curve);
            var reportChart = ReportExportServiceKineticsAffinityChart.CreateSampleReportChart(kineticsAffinityViewModel, series, curves, out var curveKeyToLegendKeyDictionary);
            AddSampleCurves(curveViewModels, kineticsAffinityPurpose, series, curveKeyToLegendKeyDictionary,
                kineticsAffinityModel.VariableAndResponseInjectionProvider, reportChart);
            AddFitCurves(seriesViewModel, curveViewModels, reportChart);
            return reportChart;
        }

        private static List<KineticsCurveViewModel> GetKineticsCurveViewModels(SeriesViewModel seriesViewModel,
            KineticsAffinityModel kineticsAffinityModel)
        {
            // Every chart curve is cast to KineticsCurveViewModel, so a curve of another type
            // throws InvalidCastException.
            var curveViewModels = seriesViewModel.KineticsSampleCurves(kineticsAffinityModel.IsExcludedDataShown, kineticsAffinityModel.IsCurveMarkersShown)
                .Select(chartCurve => (KineticsCurveViewModel)chartCurve)
                .ToList();
            return curveViewModels;
        }

        private static void AddSampleCurves(List<KineticsCurveViewModel> curveViewModels,
            KineticsAffinityPurpose kineticsAffinityPurpose,
            SeriesModel series, Dictionary<IKey, int> curveKeyToLegendKeyDictionary,
            EvaluationManagement.CurveInjection.VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            ReportChart reportChart)
        {
            foreach (var curveViewModel in curveViewModels)
            {
                var reportCurve = CreateSampleReportCurve(curveViewModel, kineticsAffinityPurpose, 
                    series, curveKeyToLegendKeyDictionary, variableAndResponseInjectionProvider);
                reportChart.Curves.Add(reportCurve);
            }
        }

        private static ReportCurveRun CreateSampleReportCurve(KineticsCurveViewModel curveViewModel,
            KineticsAffinityPurpose kineticsAffinityPurpose,
            SeriesModel series, 
            Dictionary<IKey, int> curveKeyToLegendKeyDictionary,
            EvaluationManagement.CurveInjection.VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var curveModel = curveViewModel.Curve;
            var reportCurve = new ReportCurveRun
            {
                CurveKey = curveModel.CurveKey.AsString()
            };
            ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, curveModel, variableAndResponseInjectionProvider);

            reportCurve.CurveColorRgb = curveViewModel.Color.ToString();

            // The whole XY series of the sample curve is copied, unlike the affinity export, which
            // writes one point per run.
            ReportExportServiceCurveHelper.CopyXyValuesToReportCurve(curveModel.XyValues, reportCurve);

            // Only purposes with affinity get affinity range points; for other purposes
            // ReportPoints stays as the report curve sets it.
            if (kineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                kineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
            {
                // Ranges come from series.AffinityRange applied to this curve. The points are
                // shown, but their labels are hidden.
                reportCurve.ReportPoints = CreateAffinityRangeReportPoints(series, curveModel);
                reportCurve.IsReportPointsVisible = true;
                reportCurve.IsReportPointLabelsVisible = false;
            }

            // A curve key that is missing from the legend dictionary built by
            // CreateSampleReportChart throws KeyNotFoundException.
            reportCurve.LegendKey = curveKeyToLegendKeyDictionary[curveModel.CurveKey];

            return reportCurve;
        }

        private static void AddFitCurves(SeriesViewModel seriesViewModel, List<KineticsCurveViewModel> curveViewModels, ReportChart reportChart)
        {
            // Without a valid fit, FittedCurves is left unchanged. Of the fits and residuals
            // returned, only the fit curves are exported.
            if (!seriesViewModel.IsMissingValidFit())
            {
                var fitsAndResidualCurves = seriesViewModel.GetFitsAndResidualCurves(false);
                var fitCurves = fitsAndResidualCurves.FitCurves;
                foreach (var fitCurve in fitCurves)
                {
                    var reportCurve = CreatedFitReportCurve(fitCurve, curveViewModels);
                    reportChart.FittedCurves.Add(reportCurve);
                }
            }
        }

        /// <summary>
        /// The fit is sampled at the first sample curve's X values that lie inside the fit's data
        /// bounds, with both ends included. For example, X values 0 through 10 with MinX 2 and MaxX
        /// 5 give fit points at 2, 3, 4 and 5. An empty curve list makes First throw, and the entry
        /// method reports that as a failure.
        /// </summary>
        private static ReportCurve CreatedFitReportCurve(ICalculatedCurve fitCurve, List<KineticsCurveViewModel> curveViewModels)
        {
            var reportCurve = new ReportCurve
            {
                CurveKey = fitCurve.Tooltip
            };

            // set color for fit curve
            var brush = ChartColors.GetBrushFromColor(PresentationConstants.FitColor);
            reportCurve.CurveColorRgb = brush.ToString();

            // set data points for fit curve
            var curveDataBounds = fitCurve.CurveDataBounds;
            var minX = curveDataBounds.MinX;
            var maxX = curveDataBounds.MaxX;

            var xValues = curveViewModels.First().Curve.XyValues.XValues
                .Where(x => x >= minX && x <= maxX)
                .ToArray();
            // The filtered X values are converted element by element to double, the type
            // CalculateYValues takes.
            var fitXValues = Array.ConvertAll(xValues, Convert.ToDouble);
            var fitYValues = fitCurve.CalculateYValues(fitXValues);
            reportCurve.XValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(fitXValues);
            reportCurve.YValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(fitYValues);
            return reportCurve;
        }

        /// <summary>
        /// A null or empty key is shown as "All" in the report. Any other key is passed through
        /// unchanged.
        /// </summary>
        private static string GetGroupKeyOrAll(string groupKey)
        {
            if (string.IsNullOrEmpty(groupKey))
            {
                return "All";
            }
            return groupKey;
        }

        private static List<ReportReportPoint> CreateAffinityRangeReportPoints(
            SeriesModel series, KinCurveModel curve)
        {
            // Each range yields a start point, a center point and an end point, along with its
            // color. The list order follows the order of the ranges returned.
            var curveRangeList = AffinityRangeViewModel.CreateAffinityRanges(series.AffinityRange, curve, true);

            var reportCurveRangeList = new List<ReportReportPoint>();
            foreach (var curveRange in curveRangeList)
            {
                var reportCurveRange = new ReportReportPoint
                {
                    StartPointX = curveRange.StartPoint.X,
                    StartPointY = curveRange.StartPoint.Y,
                    CenterPointX = curveRange.CenterPoint.X,
                    CenterPointY = curveRange.CenterPoint.Y,
                    EndPointX = curveRange.EndPoint.X,
                    EndPointY = curveRange.EndPoint.Y,
                    ColorRgb = curveRange.Color.ToString()
                };
                reportCurveRangeList.Add(reportCurveRange);
            }

            return reportCurveRangeList;
        }
    }
}
