/*
 * Builds the sample sensorgram chart for one kinetics/affinity series in a report export.
 * CreateSamplesChartWithCurves is the entry point. It gets kinetics curve view models from a
 * series view model and creates a line chart together with a map from curve keys to legend keys.
 * It then adds one ReportCurveRun per sample curve and, when the series has a valid fit, one
 * ReportCurve per fit curve. Sample curves carry metadata, colour, XY values and, for the Affinity
 * and KineticsAffinity purposes, affinity range markers. Fit curves are evaluated at the first
 * sample curve's X values that fall inside the fit's bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    internal class ReportExportServiceKineticsAffinitySamplesChart
    {
        internal static ReportChart CreateSamplesChartWithCurves(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, KineticsAffinityModel kineticsAffinityModel)
        {
            var seriesViewModel = kineticsAffinityViewModel.DashboardThumbnailsViewModel.CreateSeriesViewModel(series);
            var curveViewModels = GetKineticsCurveViewModels(seriesViewModel, kineticsAffinityModel);
            // Chart creation takes the bare curve models, while the view models are kept for
            // colours and for the later curve passes.
            var curveModels = curveViewModels.Select(curveViewModel => (ICurveModel)curveViewModel.Curve);
            // The legend map is returned alongside the chart because each sample curve needs it
            // later to find its legend key.
            var (reportChart, curveKeyToLegendKeyDictionary) = CreateSampleReportChart(kineticsAffinityViewModel, series, curveModels);
            bool isMarkersShown = kineticsAffinityViewModel.IsCurveMarkersShown;
            AddSampleCurves(curveViewModels, series, curveKeyToLegendKeyDictionary,
                kineticsAffinityModel.VariableAndResponseInjectionProvider, isMarkersShown, reportChart);
            // Fit curves go into the separate FittedCurves collection after all sample curves have
            // been added.
            AddFitCurves(seriesViewModel, curveViewModels, reportChart);
            return reportChart;
        }

        /// <summary>
        /// Takes the samples chart settings, the caption model and a per-series system caption,
        /// then delegates to the chart helper with the Line chart type.
        /// </summary>
        private static (ReportChart chart, CurveKeyToLegendKeyMap map) CreateSampleReportChart(KineticsAffinityViewModel kineticsAffinityViewModel, SeriesModel series, IEnumerable<ICurveModel> curveModels)
        {
            var model = kineticsAffinityViewModel.Model;
            var chartSettingsViewModel = kineticsAffinityViewModel.DashboardSensorgramsViewModel.SamplesChartSettingsViewModel;
            var chartCaptionModel = model.SamplesChartCaptionModel;
            var systemCaption = model.CreateSamplesSystemCaption(series);

            var reportChart = ReportExportServiceKineticsAffinityChartHelper.CreateReportChart(kineticsAffinityViewModel, series, curveModels, ReportChartType.Line, chartSettingsViewModel, chartCaptionModel, systemCaption);
            return reportChart;
        }

        private static List<KineticsCurveViewModel> GetKineticsCurveViewModels(SeriesViewModel seriesViewModel, KineticsAffinityModel kineticsAffinityModel)
        {
            // The excluded-data and marker flags come from the model, so the exported curves
            // follow the model's visibility settings.
            var sampleCurves = seriesViewModel.KineticsSampleCurves(kineticsAffinityModel.IsExcludedDataShown, kineticsAffinityModel.IsCurveMarkersShown);
            // The list is materialized because it is enumerated twice: once for the sample curves
            // and once for the fit X values.
            var curveViewModels = sampleCurves.Select(chartCurve => (KineticsCurveViewModel)chartCurve).ToList();
            return curveViewModels;
        }

        private static void AddSampleCurves(List<KineticsCurveViewModel> curveViewModels, SeriesModel series, CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, bool isShownCurveMarkers, ReportChart reportChart)
        {
            // Curves are appended in view-model order, so the report keeps the series' sample
            // curve order.
            foreach (var curveViewModel in curveViewModels)
            {
                var reportCurve = CreateSampleReportCurve(curveViewModel, series, curveKeyToLegendKeyDictionary, variableAndResponseInjectionProvider, isShownCurveMarkers);
                reportChart.Curves.Add(reportCurve);
            }
        }

        private static ReportCurveRun CreateSampleReportCurve(KineticsCurveViewModel curveViewModel, SeriesModel series,
            CurveKeyToLegendKeyMap curveKeyToLegendKeyDictionary,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, bool isShownCurveMarkers)
        {
            var curve = curveViewModel.Curve;
            // The report curve's key is the string form of the curve key, which is the same key
            // used for the legend lookup below.
            var reportCurve = new ReportCurveRun
            {
                CurveKey = curve.CurveKey.AsString(),
            };

            // The helper fills the descriptive metadata, using the injection provider for variable
            // and response information.
            ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, curve, variableAndResponseInjectionProvider);
            reportCurve.CurveColorRgb = curveViewModel.Color.ToString();
            // The helper copies the curve's XY values into the report curve.
            ReportExportServiceCurveHelper.CopyXyValuesToReportCurve(curve.XyValues, reportCurve);

            // Only Affinity and KineticsAffinity series carry affinity ranges; other purposes export the
            // curve without range markers.
            if (series.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                series.KineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
            {
                reportCurve.ReportPoints = CreateAffinityRangeReportPoints(series, curve, variableAndResponseInjectionProvider);
                // Range markers are drawn, but their labels are hidden.
                reportCurve.IsReportPointsVisible = true;
                reportCurve.IsReportPointLabelsVisible = false;
            }

            // The map built with the chart supplies the legend entry that matches this curve.
            reportCurve.LegendKey = curveKeyToLegendKeyDictionary.GetLegendKeyFor(curve.CurveKey);
            return reportCurve;
        }

        private static void AddFitCurves(SeriesViewModel seriesViewModel, List<KineticsCurveViewModel> curveViewModels, ReportChart reportChart)
        {
            // When the series has no valid fit, no fit curves are added.
            if (!seriesViewModel.IsMissingValidFit())
            {
                // Fits are requested on a linear scale, whatever the affinity log-axis setting is.
                var fitCurvesInfo = seriesViewModel.GetFitsAndResidualCurves(isLogarithmicScale: false);
                foreach (var fitCurve in fitCurvesInfo.FitCurves)
                {
                    var reportFit = CreatedFitReportCurve(fitCurve, curveViewModels);
                    reportChart.FittedCurves.Add(reportFit);
                }
            }
        }

        private static ReportCurve CreatedFitReportCurve(ICalculatedCurve fitCurve, List<KineticsCurveViewModel> curveViewModels)
        {
            // The fit's key is its tooltip text, because a calculated curve has no curve key here.
            var reportFit = new ReportCurve
            {
                CurveKey = fitCurve.Tooltip,
            };
            // Every fit curve gets the same fixed fit colour.
            var fitBrush = ChartColors.GetBrushFromColor(PresentationConstants.FitColor);
            reportFit.CurveColorRgb = fitBrush.ToString();

            double minX = fitCurve.CurveDataBounds.MinX;
            double maxX = fitCurve.CurveDataBounds.MaxX;
            // X values come from the first sample curve, kept only where they lie within the fit
            // bounds inclusive. For example, sample X 0, 5, 10, 15 with bounds 4 to 12 gives 5 and
            // 10. With no sample curves, First throws InvalidOperationException, which
            // AddSeriesData catches.
            var xValues = curveViewModels.First().Curve.XyValues.XValues.Where(x => x >= minX && x <= maxX).ToArray();
            // Each X is converted to double because CalculateYValues takes a double array.
            double[] xValuesAsDouble = System.Array.ConvertAll(xValues, Convert.ToDouble);
            // Y is evaluated at exactly these X values, so XValues and YValues pair by index.
            var yValues = fitCurve.CalculateYValues(xValuesAsDouble);

            reportFit.XValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(xValuesAsDouble);
            reportFit.YValues = ReportExportServiceCurveHelper.CopyDoubleArrayToList(yValues);
            return reportFit;
        }

        /// <summary>
        /// Turns each affinity range of the curve into a report point with start, centre and end
        /// coordinates and a colour. No ranges gives an empty list.
        /// </summary>
        private static List<ReportReportPoint> CreateAffinityRangeReportPoints(SeriesModel series, KinCurveModel curve, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var affinityRanges = AffinityRangeViewModel.CreateAffinityRanges(series.AffinityRange, curve, true);
            var reportPoints = new List<ReportReportPoint>();
            foreach (var curveRange in affinityRanges)
            {
                var reportRange = new ReportReportPoint
                {
                    StartPointX = curveRange.StartPoint.X,
                    StartPointY = curveRange.StartPoint.Y,
                    CenterPointX = curveRange.CenterPoint.X,
                    CenterPointY = curveRange.CenterPoint.Y,
                    EndPointX = curveRange.EndPoint.X,
                    EndPointY = curveRange.EndPoint.Y,
                    ColorRgb = curveRange.Color.ToString(),
                };
                reportPoints.Add(reportRange);
            }

            return reportPoints;
        }
    }
}
