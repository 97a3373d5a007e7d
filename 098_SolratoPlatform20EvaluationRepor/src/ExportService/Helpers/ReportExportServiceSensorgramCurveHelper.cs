/*
 * Turns a group of sensorgram curve models into a ReportChart whose curves carry points, color,
 * report points and injection markers. CreateReportChartWithCurves first has
 * ReportExportServiceSensorgramChart build the chart frame from the caption model, group key, view
 * model and thumbnails. It then appends one ReportCurveRunSensorgram per curve model, in list
 * order. Each curve gets metadata and XY values from shared helpers, a color from the
 * ICurveColorProvider, report points and injections placed on the curve, and a legend key from the
 * view model's map. Visibility flags for report points and injections are copied from the chart's
 * settings model onto every curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers
{
    /// <summary>
    /// Holds the sensorgram-specific logic for creating report charts with curves.
    ///
    /// <seealso cref="ReportExportServiceHelper" />
    /// </summary>
    internal class ReportExportServiceSensorgramCurveHelper
    {
        #region Methods

        /// <summary>
        /// The chart is created before any curves are added, because AddCurves appends to
        /// reportChart.Curves.
        /// </summary>
        public static ReportChart CreateReportChartWithCurves(ICurveColorProvider curveColorProvider, CurveGroupModel group, SensorgramChartModel sensorgramChartModel, List<ICurveModel> curveModels, SensorgramChartViewModel sensorgramChartViewModel, string systemChartCaption, SingleChartThumbnailListViewModel thumbnailListViewModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider)
        {
            var reportChart = CreateReportChart(thumbnailListViewModel, group, sensorgramChartModel, curveModels, sensorgramChartViewModel, systemChartCaption);

            AddCurves(curveColorProvider, sensorgramChartViewModel, curveModels, sensorgramChartModel, variableAndResponseInjectionProvider, reportChart);

            return reportChart;
        }

        /// <summary>
        /// Only the group's key is passed on to the chart factory; nothing else from the group
        /// model is used.
        /// </summary>
        private static ReportChart CreateReportChart(SingleChartThumbnailListViewModel thumbnailListViewModel, CurveGroupModel group, SensorgramChartModel sensorgramChartModel, List<ICurveModel> curveModels, SensorgramChartViewModel sensorgramChartViewModel, string chartSystemCaption)
        {
            var groupKey = group.GroupKey;

            return ReportExportServiceSensorgramChart.CreateReportChart(
                sensorgramChartModel.SensorgramChartSettingsModel.ChartCaptionModel, 
                curveModels, groupKey, 
                chartSystemCaption, 
                sensorgramChartViewModel,
                thumbnailListViewModel);
        }

        /// <summary>
        /// The legend key map is read once and reused for every curve; an empty curve list leaves
        /// Curves unchanged.
        /// </summary>
        private static void AddCurves(ICurveColorProvider curveColorProvider, SensorgramChartViewModel sensorgramChartViewModel, List<ICurveModel> curveModels, SensorgramChartModel sensorgramChartModel, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, ReportChart reportChart)
        {
            var curveKeyToLegendKeyMap = sensorgramChartViewModel.CurveKeyToLegendKeyMap;
            
            foreach (var curve in curveModels)
            {
                var reportCurve = CreateCurve(curveColorProvider, sensorgramChartModel, curveKeyToLegendKeyMap, variableAndResponseInjectionProvider, curve);

                reportChart.Curves.Add(reportCurve);
            }
        }

        /// <summary>
        /// Fills a new report curve step by step. XY values are copied into the report curve, but
        /// the report-point and injection steps read the curve model's own XyValues rather than
        /// that copy.
        /// </summary>
        private static ReportCurveRunSensorgram CreateCurve(ICurveColorProvider curveColorProvider, SensorgramChartModel sensorgramChartModel, CurveKeyToLegendKeyMap curveKeyToLegendKeyMap, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, ICurveModel curve)
        {
            var reportCurve = new ReportCurveRunSensorgram {CurveKey = curve.CurveKey.AsString()};

            ReportExportServiceCurveHelper.SetCurveMetadata(reportCurve, curve, variableAndResponseInjectionProvider);
            SetCurveColor(reportCurve, curveColorProvider, curve);
            ReportExportServiceCurveHelper.CopyXyValuesToReportCurve(curve.XyValues, reportCurve);
            SetCurveReportPoints(reportCurve, curve, sensorgramChartModel);
            SetCurveInjections(reportCurve, curve, sensorgramChartModel);
            reportCurve.LegendKey = (curveKeyToLegendKeyMap.GetLegendKeyFor(curve.CurveKey));

            return reportCurve;
        }

        private static void SetCurveReportPoints(ReportCurveRunSensorgram reportCurve, ICurveModel curve, SensorgramChartModel sensorgramChartModel)
        {
            reportCurve.ReportPoints = CreateReportReportPoints(curve);
            reportCurve.IsReportPointsVisible = sensorgramChartModel.SensorgramChartSettingsModel.ShowReportPointChoicesModel.IsReportPointsShown;
            reportCurve.IsReportPointLabelsVisible = sensorgramChartModel.SensorgramChartSettingsModel.ShowReportPointChoicesModel.IsReportPointLabelShown;
        }

        /// <summary>
        /// Exports a report point only when it has an absolute response and its location on the
        /// curve can be computed from its time and window; any other point is dropped without
        /// notice. Each exported point carries its label, absolute and relative response, a fixed
        /// RU unit, a dark gray color, and the left, center and right curve points of its window.
        /// If nothing qualifies, the method returns an empty list.
        /// </summary>
        public static List<ReportReportPoint> CreateReportReportPoints(ICurveModel curve)
        {
            const string ruUnit = "RU";
            var reportPointColor = ChartColors.GetBrushFromColor(ChartColor.DarkGray);
            var reportPoints = new List<ReportReportPoint>();
            foreach (var reportPointKey in curve.ReportPoints.Keys.Where(r => curve.ReportPoints.AbsoluteResponse(r).HasValue))
            {
                var time = (float) curve.ReportPoints.Time(reportPointKey);
                var window = curve.ReportPoints.Window(reportPointKey);
                var reportPointLocation = curve.XyValues.CalculateReportPointLocation(time, window);
                
                // A null location means the point cannot be placed on this curve, so it is skipped
                // rather than exported without coordinates.
                if (reportPointLocation != null)
                {
                    var curveReportPoint = curve.ReportPoints.GetReportPoint(reportPointKey);
                    var reportPoint = new ReportReportPoint
                    {
                        Label = reportPointKey.Name,
                        AbsoluteResponse = curveReportPoint.AbsoluteResponse,
                        RelativeResponse = curveReportPoint.RelativeResponse,
                        Unit = ruUnit,
                        StartPointX = reportPointLocation.LeftPoint.X,
                        StartPointY = reportPointLocation.LeftPoint.Y,
                        CenterPointX = reportPointLocation.CenterPoint.X,
                        CenterPointY = reportPointLocation.CenterPoint.Y,
                        EndPointX = reportPointLocation.RightPoint.X,
                        EndPointY = reportPointLocation.RightPoint.Y,
                        ColorRgb = reportPointColor.ToString()
                    };
                    reportPoints.Add(reportPoint);
                }
            }
            return reportPoints;
        }

        /// <summary>
        /// The provider's chart color is converted to a brush, and the brush's ToString text is
        /// stored as the curve's RGB string.
        /// </summary>
        private static void SetCurveColor(ReportCurve reportCurve, ICurveColorProvider curveColorProvider, ICurveModel curve)
        {
            var color = ChartColors.GetBrushFromColor(curveColorProvider.GetColorForCurve(curve));
            reportCurve.CurveColorRgb = color.ToString();
        }

        /// <summary>
        /// The lazy injection sequence is materialized with ToList, so the curve holds a fixed list
        /// instead of a deferred query.
        /// </summary>
        private static void SetCurveInjections(ReportCurveRunSensorgram reportCurve, ICurveModel curve, SensorgramChartModel sensorgramChartModel)
        {
            reportCurve.Injections = CreateReportInjections(curve).ToList();
            reportCurve.IsInjectionsVisible = sensorgramChartModel.SensorgramChartSettingsModel.IsInjectionsShown;
        }

        /// <summary>
        /// Yields up to three markers per injection, in the order start, end, dissociation end. An
        /// event with no time, or with no interpolated Y on the curve, is left out. Example: an
        /// injection with start and end times but no dissociation end time yields two markers.
        /// </summary>
        private static IEnumerable<ReportInjection> CreateReportInjections(ICurveModel curveModel)
        {
            var xyValues = curveModel.XyValues;
            var injectionModels = curveModel.Injections.InjectionTypeAndIndexAndSubIndexModels;

            foreach (var injectionType in injectionModels)
            {
                var start = CreateReportInjection(InjectionEvent.Start, curveModel, injectionType, xyValues);
                if (start != null)
                    yield return start;

                var stop = CreateReportInjection(InjectionEvent.End, curveModel, injectionType, xyValues);
                if (stop != null)
                    yield return stop;

                var dissociationEnd = CreateReportInjection(InjectionEvent.DissociationEnd, curveModel, injectionType, xyValues);
                if (dissociationEnd != null)
                    yield return dissociationEnd;
            }
        }

        /// <summary>
        /// Returns null when the event has no time or when interpolating Y at that time gives NaN;
        /// the caller drops nulls.
        /// </summary>
        private static ReportInjection CreateReportInjection(InjectionEvent eventType, ICurveModel curveModel, InjectionTypeAndIndexAndSubIndexModel injectionType, XyValues xyValues)
        {
            const ChartColor injectionColor = ChartColor.DarkGray;

            var injectionColorBrush = ChartColors.GetBrushFromColor(injectionColor);

            var eventTimeNullable = EventTime(eventType, injectionType, curveModel.Injections);
            if (!eventTimeNullable.HasValue) return null;

            // Y is interpolated at the event time so the marker sits on the curve, while X keeps
            // the original double time.
            var interpolatedY = xyValues.CalculateInterpolatedY((float)eventTimeNullable.Value);
            if (double.IsNaN(interpolatedY)) return null;

            return new ReportInjection
            {
                X = eventTimeNullable.Value,
                Y = interpolatedY,
                ColorRgb = injectionColorBrush.ToString(),
                Tooltip = CreateInjectionTooltip(injectionType, eventType)
            };
        }

        /// <summary>
        /// Maps each event kind to its time lookup on the injections model. An unlisted event kind
        /// gives null, which suppresses the marker.
        /// </summary>
        private static double? EventTime(InjectionEvent eventType, InjectionTypeAndIndexAndSubIndexModel injectionType, InjectionsModel injections)
        {
            switch (eventType)
            {
                case InjectionEvent.Start:
                    return injections.InjectionStartTime(injectionType);
                case InjectionEvent.End:
                    return injections.InjectionStopTime(injectionType);
                case InjectionEvent.DissociationEnd:
                    return injections.InjectionDissociationEndTime(injectionType);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The tooltip combines the injection type, event kind, injection index, sub-injection
        /// index and whether there are several sub-injections.
        /// </summary>
        private static string CreateInjectionTooltip(InjectionTypeAndIndexAndSubIndexModel injectionType, InjectionEvent eventType)
        {
            return InjectionDisplayName.Create(
                injectionType.InjectionType,
                eventType,
                injectionType.InjectionTypeAndIndexModel.Index,
                injectionType.SubInjectionIndex,
                injectionType.HasMultipleSubInjections);
        }

        #endregion
    }
}
