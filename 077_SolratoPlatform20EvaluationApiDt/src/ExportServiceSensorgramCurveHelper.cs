/*
 * Builds an export API chart for one curve group and fills it with sensorgram curves converted
 * from the curve models. CreateChartWithCurves first creates the chart from the group key, caption
 * settings and view models, then converts each curve model in list order and appends it to
 * chart.Curves. Each converted curve gets metadata, a color, its XY values, report points,
 * injection events and a legend key taken from the view model's curve-to-legend map. Report points
 * and injection events whose position on the curve cannot be computed are dropped, so the exported
 * lists can be shorter than the source collections. Numeric output values are wrapped through
 * DoubleBase64Factory.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Alignments = Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using CurveType = Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves.CurveType;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    /// <summary>
    /// Helper class for creating the Export Service Api Sensorgram Curve
    /// </summary>
    internal class ExportServiceSensorgramCurveHelper
    {
        /// <summary>
        /// Entry point: the chart must exist before AddCurves runs, because AddCurves appends into
        /// the returned chart's Curves collection rather than building its own.
        /// </summary>
        public static Chart CreateChartWithCurves(
            ICurveColorProvider curveColorProvider,
            CurveGroupModel group,
            SensorgramChartModel sensorgramChartModel,
            List<ICurveModel> curveModels,
            SensorgramChartViewModel sensorgramChartViewModel,
            string systemChartCaption, SingleChartThumbnailListViewModel thumbnailListViewModel,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            IMarkerProvider markerProvider)
        {
            var chart = CreateChart(thumbnailListViewModel, group, sensorgramChartModel, curveModels,
                sensorgramChartViewModel, systemChartCaption);

            // Curves are added in the order of curveModels, so the exported curve order matches
            // the caller's list.
            AddCurves(curveColorProvider, sensorgramChartViewModel, curveModels, variableAndResponseInjectionProvider, markerProvider, chart);
            return chart;
        }

        private static Chart CreateChart(SingleChartThumbnailListViewModel thumbnailListViewModel,
            CurveGroupModel group, SensorgramChartModel sensorgramChartModel, List<ICurveModel> curveModels,
            SensorgramChartViewModel sensorgramChartViewModel, string chartSystemCaption)
        {
            // Only the group key and the caption model are picked out here; the other arguments
            // are passed straight through to the chart factory.
            var groupKey = group.GroupKey;
            return ExportServiceSensorgramChart.CreateChart(
                sensorgramChartModel.SensorgramChartSettingsModel.ChartCaptionModel, 
                curveModels, 
                groupKey, 
                chartSystemCaption, 
                sensorgramChartModel, 
                sensorgramChartViewModel, 
                thumbnailListViewModel);
        }

        private static void AddCurves(
            ICurveColorProvider curveColorProvider, 
            SensorgramChartViewModel sensorgramChartViewModel, 
            List<ICurveModel> curveModels,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, 
            IMarkerProvider markerProvider,
            Chart chart)
        {
            // The legend map is read once from the view model and shared by every curve created in
            // the loop.
            var curveKeyToLegendKeyMap = sensorgramChartViewModel.CurveKeyToLegendKeyMap;
            foreach (var curve in curveModels)
            {
                var apiCurve = CreateCurve(curveColorProvider, curveKeyToLegendKeyMap, variableAndResponseInjectionProvider, curve, markerProvider);
                chart.Curves.Add(apiCurve);
            }
        }

        private static Curve CreateCurve(
            ICurveColorProvider curveColorProvider, 
            CurveKeyToLegendKeyMap curveKeyToLegendKeyMap,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider, 
            ICurveModel curve,
            IMarkerProvider markerProvider)
        {
            // The API curve is identified by the curve key's string form, and its type is fixed to
            // Sensorgram for every curve made here.
            var apiCurve = CurveFactory.CreateCurve(CurveType.Sensorgram, curve.CurveKey.AsString());
            ExportServiceCurveHelper.SetCurveMetadata(apiCurve, curve, variableAndResponseInjectionProvider, markerProvider);
            SetCurveColor(apiCurve, curveColorProvider, curve);
            ExportServiceCurveHelper.CopyXyValuesToApiCurve(curve.XyValues, apiCurve);
            // Report points and injection events are computed from the source curve's XyValues,
            // not from the values just copied into apiCurve.
            apiCurve.SensorgramProperties.ReportPoints = CreateReportPoints(curve);
            // CreateInjections is a lazy iterator; ToList runs it once now so the stored list does
            // not re-run the interpolation each time it is enumerated.
            apiCurve.SensorgramProperties.InjectionEvents = CreateInjections(curve).ToList();
            apiCurve.DisplayProperties.LegendKey = curveKeyToLegendKeyMap.GetLegendKeyFor(curve.CurveKey);
            return apiCurve;
        }

        /// <summary>
        /// Converts a curve's report points into API report points with response statistics and the
        /// left, center and right positions of the report window on the curve.
        /// </summary>
        public static List<ReportPoint> CreateReportPoints(ICurveModel curve)
        {
            // Every report point gets the same fixed unit label.
            const string unit = "RU";
            // The report point color is resolved once and shared by all points of this curve.
            var reportPointColor = ChartColors.GetBrushFromColor(ChartColor.ReportPointColor).ToString();
            var apiReportPoints = new List<ReportPoint>();
            // Keys whose absolute response is null are filtered out before any location work is
            // done.
            foreach (var point in curve.ReportPoints.Keys.Where(r => curve.ReportPoints.AbsoluteResponse(r) != null))
            {
                // The time is cast to float before the location calculation, so it loses double
                // precision.
                var rpAbsoluteTime = (float)curve.ReportPoints.Time(point);
                var rpWindow = curve.ReportPoints.Window(point);
                ReportPointLocation reportPointLocation = curve.XyValues.CalculateReportPointLocation(rpAbsoluteTime, rpWindow);

                // A null location means the window could not be placed on the curve; the point is
                // skipped, so a key with a response but no location produces no output entry.
                if (reportPointLocation == null) continue;

                var currentReportPoint = curve.ReportPoints.GetReportPoint(point);
                // Response statistics may be null and use the nullable factory, while the location
                // coordinates always exist at this point and use the non-nullable one.
                apiReportPoints.Add(new ReportPoint
                {
                    Label = point.Name,
                    Unit = unit,
                    AbsoluteResponse = DoubleBase64Factory.CreateNullableDoubleBase64(currentReportPoint.AbsoluteResponse),
                    RelativeResponse = DoubleBase64Factory.CreateNullableDoubleBase64(currentReportPoint.RelativeResponse),
                    LinearRegressionStandardDeviation = DoubleBase64Factory.CreateNullableDoubleBase64(currentReportPoint.LinearRegressionStandardDeviation),
                    StandardDeviation = DoubleBase64Factory.CreateNullableDoubleBase64(currentReportPoint.StandardDeviation),
                    Slope = DoubleBase64Factory.CreateNullableDoubleBase64(currentReportPoint.Slope),
                    IsBaseline = currentReportPoint.IsBaseline,
                    StartPointX = DoubleBase64Factory.CreateDoubleBase64(reportPointLocation.LeftPoint.X),
                    StartPointY = DoubleBase64Factory.CreateDoubleBase64(reportPointLocation.LeftPoint.Y),
                    CenterPointX = DoubleBase64Factory.CreateDoubleBase64(reportPointLocation.CenterPoint.X),
                    CenterPointY = DoubleBase64Factory.CreateDoubleBase64(reportPointLocation.CenterPoint.Y),
                    EndPointX = DoubleBase64Factory.CreateDoubleBase64(reportPointLocation.RightPoint.X),
                    EndPointY = DoubleBase64Factory.CreateDoubleBase64(reportPointLocation.RightPoint.Y),
                    ColorRgb = reportPointColor
                });
            }
            return apiReportPoints;
        }

        /// <summary>
        /// The provider chooses a color per curve, and the brush's string form becomes the exported
        /// RGB value.
        /// </summary>
        private static void SetCurveColor(Curve apiCurve, ICurveColorProvider curveColorProvider, ICurveModel curve)
        {
            var apiColor = ChartColors.GetBrushFromColor(curveColorProvider.GetColorForCurve(curve));
            apiCurve.DisplayProperties.CurveColorRgb = apiColor.ToString();
        }

        /// <summary>
        /// Lazily yields up to three events per injection, in the order Start, End,
        /// DissociationEnd; each event that CreateInjection rejects is skipped. For example, an
        /// injection with start and stop times but no dissociation end time yields two events.
        /// </summary>
        private static IEnumerable<InjectionEvent> CreateInjections(ICurveModel curveModel)
        {
            XyValues curveXyValues = curveModel.XyValues;
            foreach (
                InjectionTypeAndIndexAndSubIndexModel injectionType in
                    curveModel.Injections.InjectionTypeAndIndexAndSubIndexModels)
            {
                var injectionStart = CreateInjection(Alignments.InjectionEvent.Start, curveModel, injectionType, curveXyValues);
                if (injectionStart != null)
                    yield return injectionStart;

                var injectionEnd = CreateInjection(Alignments.InjectionEvent.End, curveModel, injectionType, curveXyValues);
                if (injectionEnd != null)
                    yield return injectionEnd;

                var injectionDissociationEnd = CreateInjection(Alignments.InjectionEvent.DissociationEnd, curveModel, injectionType, curveXyValues);
                if (injectionDissociationEnd != null)
                    yield return injectionDissociationEnd;
            }
        }

        /// <summary>
        /// Returns null when the event has no time or the curve gives no usable Y value at that
        /// time; both cases drop the event in CreateInjections.
        /// </summary>
        private static InjectionEvent CreateInjection(Alignments.InjectionEvent eventType,
            ICurveModel curveModel, InjectionTypeAndIndexAndSubIndexModel injectionType, XyValues curveXyValues)
        {
            var x = EventTime(eventType, injectionType, curveModel.Injections);
            if (!x.HasValue)
                return null;

            // X is cast to float only for interpolation; the exported X keeps the full double
            // value.
            var y = curveXyValues.CalculateInterpolatedY((float)x.Value);
            // A NaN interpolation result is treated as "no point on the curve" and the event is
            // not exported.
            if (double.IsNaN(y))
                return null;

            // Injection type and event type are converted to the API enums by matching names, so
            // the domain and API enum names must stay in step.
            return new InjectionEvent
            {
                InjectionName = injectionType.InjectionTypeAndIndexModel.ToString(),
                DisplayName = CreateInjectionTooltip(injectionType, eventType),
                InjectionType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<Insight.Api.Current.Evaluation.DataTransferObjects.InjectionDataModelType>(injectionType.InjectionType)),
                Index = injectionType.InjectionIndex,
                SubInjectionIndex = injectionType.SubInjectionIndex,
                InjectionEventType = EnumDataConverter.ToEnumData(EnumHelper.MapByName<Insight.Api.Current.Evaluation.DataTransferObjects.Curves.InjectionEventType>(eventType)),
                X = DoubleBase64Factory.CreateDoubleBase64(x.Value),
                Y = DoubleBase64Factory.CreateDoubleBase64(y)
            };
        }

        /// <summary>
        /// Maps the event kind to the matching time from the injections model; an unknown kind
        /// gives null, which CreateInjection turns into a skipped event.
        /// </summary>
        private static double? EventTime(Alignments.InjectionEvent eventType, InjectionTypeAndIndexAndSubIndexModel injectionType, InjectionsModel injections)
        {
            switch (eventType)
            {
                case Alignments.InjectionEvent.Start:
                    return injections.InjectionStartTime(injectionType);
                case Alignments.InjectionEvent.End:
                    return injections.InjectionStopTime(injectionType);
                case Alignments.InjectionEvent.DissociationEnd:
                    return injections.InjectionDissociationEndTime(injectionType);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates a string for display in tooltips: InjectType Index.SubIndex EventType
        /// </summary>
        private static string CreateInjectionTooltip(InjectionTypeAndIndexAndSubIndexModel injectionType, Alignments.InjectionEvent eventType)
        {
            // The index comes from InjectionTypeAndIndexModel.Index rather than InjectionIndex,
            // and the multiple-sub-injections flag is passed on so the display name can depend on
            // it.
            return Alignments.InjectionDisplayName.Create(
                injectionType.InjectionType, 
                eventType, 
                injectionType.InjectionTypeAndIndexModel.Index,
                injectionType.SubInjectionIndex, 
                injectionType.HasMultipleSubInjections);
        }
    }
}
