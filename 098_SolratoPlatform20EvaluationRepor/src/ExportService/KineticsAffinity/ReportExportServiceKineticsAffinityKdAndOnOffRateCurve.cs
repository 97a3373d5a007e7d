/*
 * Exports the on/off rate map and the KD plot of a kinetics/affinity evaluation into the report
 * item, each as a curve group holding one scatter chart. Each public method reads its chart's view
 * model and caption model and keeps only the visible points. It then passes them with fixed tick
 * label formats to a shared builder. The builder sets axes, captions and legend, then turns every
 * point into its own one-point curve. Any exception on either path is caught and reported through
 * the returned ReportDataExportResult rather than thrown.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    internal static class ReportExportServiceKineticsAffinityKdAndOnOffRateCurve
    {
        /// <summary>
        /// On/off rate chart, with scientific tick labels on both axes. A failure sets IsSuccess to
        /// false with a fixed description and the exception message; on success the result is
        /// returned as constructed.
        /// </summary>
        internal static ReportDataExportResult AddOnOffRateCurveDataToReportData(KineticsAffinityViewModel kineticsAffinityViewModel, ReportEvaluationItemKineticsAffinity reportEvalItem)
        {
            var reportDataExportResult = new ReportDataExportResult();
            try
            {
                KineticOnOffRateViewModel kineticOnOffRateViewModel = kineticsAffinityViewModel.DashboardOnOffRateChartViewModel.KineticOnOffRateViewModel;
                var chartCaptionModel = kineticsAffinityViewModel.Model.OnOffRateModel.KineticChartCaptionModel;
                // Hidden points are left out. If none are visible, the builder returns null and
                // OnOffRateCurveGroup is set to null.
                var points = kineticOnOffRateViewModel.Points.Where(p => p.Visible).ToList();
                var onOffRateCurveGroup = CreateOnOffRateOrKdPlotReportCurveGroup("OnOffRate",
                    kineticOnOffRateViewModel.ChartSettings, chartCaptionModel,
                    OnOffRateModel.OnOffRateChartSystemCaption(),
                    points, ReportAxisTickLabelFormat.Scientific, ReportAxisTickLabelFormat.Scientific,
                    kineticOnOffRateViewModel.Legend, kineticOnOffRateViewModel.GroupKeyToLegendKeyMap, kineticOnOffRateViewModel.IsCurveMarkersShown);
                
                reportEvalItem.OnOffRateCurveGroup = onOffRateCurveGroup;
            }
            catch (Exception ex)
            {
                reportDataExportResult.IsSuccess = false;
                reportDataExportResult.ErrorDescription = "Failed to add on off rate curve data.";
                reportDataExportResult.ErrorDescriptionDetailed = ex.Message;
            }
            return reportDataExportResult;

        }

        /// <summary>
        /// KD chart, with integer tick labels on X and scientific ones on Y; the flow and error
        /// handling are otherwise the same as for the on/off rate export.
        /// </summary>
        internal static ReportDataExportResult AddKdPlotCurveDataToReportData(KineticsAffinityViewModel kineticsAffinityViewModel, ReportEvaluationItemKineticsAffinity reportEvalItem)
        {
            var reportDataExportResult = new ReportDataExportResult();
            try
            {
                AffinityOnOffRateViewModel affinityOnOffRateViewModel = kineticsAffinityViewModel.DashboardKDChartViewModel.AffinityOnOffRateViewModel;
                var chartCaptionModel = kineticsAffinityViewModel.Model.OnOffRateModel.AffinityChartCaptionModel;
                var points = affinityOnOffRateViewModel.Points.Where(p => p.Visible).ToList();
                var kdCurveGroup = CreateOnOffRateOrKdPlotReportCurveGroup("KD", 
                    affinityOnOffRateViewModel.ChartSettings, chartCaptionModel,
                    OnOffRateModel.KdChartSystemCaption(),
                    points, ReportAxisTickLabelFormat.Integer, ReportAxisTickLabelFormat.Scientific,
                    affinityOnOffRateViewModel.Legend, affinityOnOffRateViewModel.GroupKeyToLegendKeyMap, affinityOnOffRateViewModel.IsCurveMarkersShown);

                reportEvalItem.KdCurveGroup = kdCurveGroup;
            }
            catch (Exception ex)
            {
                reportDataExportResult.IsSuccess = false;
                reportDataExportResult.ErrorDescription = "Failed to add KD chart curve data.";
                reportDataExportResult.ErrorDescriptionDetailed = ex.Message;
            }
            return reportDataExportResult;
        }

        /// <summary>
        /// Returns null for an empty point list, so no empty group or chart reaches the report.
        /// Otherwise GroupKey is the given name ("OnOffRate" or "KD") and GroupNumber is -1.
        /// </summary>
        private static ReportCurveGroup CreateOnOffRateOrKdPlotReportCurveGroup(string kdOrOnOffGroupName, ChartSettingsViewModel chartSettingsViewModel, ChartCaptionModel chartCaptionModel, string chartSystemCaption, System.Collections.Generic.List <Common.JalviRo.Api.IChartPoint> chartPoints, ReportAxisTickLabelFormat xAxisTickLabelFormat, ReportAxisTickLabelFormat yAxisTickLabelFormat, LegendViewModel legends, CurveKeyToLegendKeyMap groupKeyToLegendKeyMap, bool isCurveMarkersShown)
        {
            if (!chartPoints.Any()) { return null; }

            var curveGroup = new ReportCurveGroup { GroupKey = kdOrOnOffGroupName, GroupNumber = -1};
            var chart = new ReportChart { ChartType = ReportChartType.Scatter };
            curveGroup.Charts.Add(chart);

            ReportExportServiceChartHelper.SetAxisSettings(chartSettingsViewModel, chart);
            // These lines read XAxisSetting and YAxisSetting, so they rely on both being set once
            // SetAxisSettings has run; the fixed formats are applied after it.
            chart.XAxisSetting.TickLabelFormat = xAxisTickLabelFormat;
            chart.YAxisSetting.TickLabelFormat = yAxisTickLabelFormat;
            ReportExportServiceChartHelper.SetChartCaptions(chartCaptionModel, chartSystemCaption, chart);
            // Legend placement here follows the chart settings, converted by name into the report
            // enum, unlike the fixed bottom placement of the samples and affinity charts.
            ReportLegendBoxPlacement reportPlacement = EnumHelper.MapByName<ReportLegendBoxPlacement>(chartSettingsViewModel.LegendPlacement);
            ReportExportServiceChartHelper.SetLegendBox(legends, reportPlacement, chart);

            // Each point becomes a separate curve with exactly one X value and one Y value. For
            // example, three visible points in group "A" give three curves, all with CurveKey "A"
            // and all looked up in the legend map with the same StringKey.
            foreach (var chartPoint in chartPoints)
            {
                var reportCurve = new ReportCurveKdOnOffRate();

                string groupKeyOfPoint = OnOffRateViewModelBase.GroupKeyOfChartPoint(chartPoint);
                reportCurve.CurveKey = groupKeyOfPoint;
                var series = OnOffRateViewModelBase.SeriesOfChartPoint(chartPoint);
                // Markers are null, never an empty list, when markers are hidden or when the
                // point's series has no markers assigned.
                var markers = isCurveMarkersShown && series.AssignedCurveMarkerNames.Any()
                                ? series.AssignedCurveMarkerNames.ToList()
                                : null;
                reportCurve.Markers = markers;
                // A hidden label is exported as null rather than as its text.
                reportCurve.DataLabel = chartPoint.Label.Visible ? chartPoint.Label.Text : null;
                reportCurve.CurveColorRgb = chartPoint.Color.ToString();
                reportCurve.XValues.Add(chartPoint.Point.X);
                reportCurve.YValues.Add(chartPoint.Point.Y);
                // The legend key is looked up with the same group key string that was used as
                // CurveKey, wrapped in a StringKey.
                reportCurve.LegendKey = groupKeyToLegendKeyMap.GetLegendKeyFor(new StringKey(groupKeyOfPoint));
                reportCurve.AcceptanceState = EnumHelper.MapByName<ReportAcceptanceState>(series.AcceptanceState);

                chart.Curves.Add(reportCurve);
            }

            return curveGroup;
        }
    }
}
