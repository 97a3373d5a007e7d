/*
 * Adds one curve group per given group to an epitope binning evaluation item and, unless chart
 * data is excluded, a sensorgram chart for each. Curves are filtered by the marker model unless
 * excluded data is shown, and the chart comes from the shared sensorgram helper. Boundary lines
 * and one measurement range per curve with a report point are then added to it. Any exception ends
 * the loop and is returned as a failed result carrying the exception message instead of being
 * thrown, and groups added before the failure remain on the item.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Charts;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Curves;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.EpitopeBinning
{
    internal static class ExportServiceEpitopeSensorgramCurve
    {
        internal static EvaluationExportResult AddCurveData(EvaluationItem evalItem, EpitopeBinningViewModel epitopeBinningViewModel,
            List<CurveGroupModel> sortedCurveGroups, bool isExcludeChartData)
        {
            var evaluationExportResult = new EvaluationExportResult();
            try
            {
                var epitopeBinningModel = epitopeBinningViewModel.Model;
                // Groups are processed, and appended to evalItem.CurveGroups, in the order of
                // sortedCurveGroups.
                foreach (var curveGroup in sortedCurveGroups)
                {
                    var apiCurveGroup = new CurveGroup()
                    {
                        GroupKey = curveGroup.GroupKey
                    };

                    // When excluded data is hidden, only curves the marker provider reports as
                    // included are kept. This filtered list drives both the caption and the
                    // chart's curves.
                    List<ICurveModel> curveModels = epitopeBinningModel.GuiState.IsExcludedDataShown
                        ? curveGroup.Curves.ToList()
                        : curveGroup.Curves.Where(c => new MarkerProvider(epitopeBinningModel.MarkerModel).Included(c)).ToList();

                    SensorgramChartViewModel sensorgramChartViewModel = epitopeBinningViewModel.DashboardSensorgramsViewModel.SensorgramChartViewModel;
                    var injectionProvider = new VariableAndResponseInjectionProvider(null);
                    SensorgramChartModel sensorgramChartModel = epitopeBinningModel.EpitopeBinningSensorgramModel.SensorgramChartModel;
                    // The caption provider is invoked immediately, so the caption is computed from
                    // the filtered curves even when chart data is excluded.
                    string systemProvidedCaption = CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(curveModels, epitopeBinningModel.GroupingModel).Invoke();
                    // With chart data excluded, the group is still added but has no charts.
                    if (!isExcludeChartData)
                    {
                        // The cast throws InvalidCastException if the thumbnail list is not a
                        // SingleChartThumbnailListViewModel. That exception is caught below like
                        // any other failure.
                        Chart chart = ExportServiceSensorgramCurveHelper.CreateChartWithCurves(epitopeBinningViewModel.ColorByViewModel,
                        curveGroup, sensorgramChartModel, curveModels, sensorgramChartViewModel,
                        systemProvidedCaption, (EvaluationManagement.Thumbnails.ViewModels.SingleChartThumbnailListViewModel)epitopeBinningViewModel.ThumbnailListViewModel, injectionProvider,
                        new MarkerProvider(epitopeBinningViewModel.Model.MarkerModel));

                        // Boundaries come from the dashboard's active boundaries for this group
                        // and are cast to IChartBoundary for the DTO conversion.
                        AddBoundaries(epitopeBinningViewModel.DashboardSensorgramsViewModel.ActiveBoundariesForExport(curveGroup).
                                      Cast<IChartBoundary>(), chart);
                        // Runs after the chart exists because report points are attached to the
                        // chart's already-created curves.
                        AddEpitopeBinningReportPoints(epitopeBinningViewModel, chart, curveGroup);
                        apiCurveGroup.Charts.Add(chart);
                    }
                    // The group is appended only after its chart is complete, so a failure while
                    // building this group's chart leaves the group off the item.
                    evalItem.CurveGroups.Add(apiCurveGroup);
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception type and stack trace are not part of the
                // result.
                evaluationExportResult.IsSuccess = false;
                evaluationExportResult.ErrorDescription = "Failed to add epitope binning sensorgram curve data.";
                evaluationExportResult.ErrorDescriptionDetailed = ex.Message;
            }

            return evaluationExportResult;
        }

        private static void AddEpitopeBinningReportPoints(EpitopeBinningViewModel epitopeBinningViewModel, Chart chart,
       CurveGroupModel group)
        {
            // Each DTO curve is matched to a model curve in group.AllCurves, not in the filtered
            // list, by comparing the model's CurveKey text with the DTO's CurveKey. With no match,
            // null is passed on as the model curve.
            chart.Curves.ForEach(c =>
                               AddEpitopeBinningMeasurementRange(c, group.AllCurves.FirstOrDefault(mc => mc.CurveKey.ToString().Equals(c.CurveKey)),
                                                                 epitopeBinningViewModel.DashboardSensorgramsViewModel));
        }

        private static void AddEpitopeBinningMeasurementRange(Curve apiCurve, ICurveModel curve,
           DashboardSensorgramsViewModel dashboardSensorgrams)
        {
            // When the dashboard returns no report point for the curve, MeasurementRangeProperties
            // is left unset.
            EpitopeBinningReportPoint reportPoint = dashboardSensorgrams.EpitopeBinningReportPoint(curve);
            if (reportPoint != null)
            {
                // Exports a single range whose centre, start and end coordinates are each encoded
                // with DoubleBase64Factory.
                apiCurve.SensorgramProperties.MeasurementRangeProperties = new MeasurementRangeProperties();
                apiCurve.SensorgramProperties.MeasurementRangeProperties.MeasurementRanges =
                    new List<MeasurementRange>()
                    {
                        new MeasurementRange()
                        {
                            CenterPointX = DoubleBase64Factory.CreateDoubleBase64(reportPoint.CenterPoint.X),
                            CenterPointY = DoubleBase64Factory.CreateDoubleBase64(reportPoint.CenterPoint.Y),
                            StartPointX = DoubleBase64Factory.CreateDoubleBase64(reportPoint.StartPoint.X),
                            StartPointY = DoubleBase64Factory.CreateDoubleBase64(reportPoint.StartPoint.Y),
                            EndPointX = DoubleBase64Factory.CreateDoubleBase64(reportPoint.EndPoint.X),
                            EndPointY = DoubleBase64Factory.CreateDoubleBase64(reportPoint.EndPoint.Y)
                        }
                    };
            }
        }

        private static void AddBoundaries(IEnumerable<IChartBoundary> boundaryLines, Chart chart)
        {
            foreach (var boundary in boundaryLines)
            {
                // The colour is stored as its ToString text, and the position is Base64-encoded
                // like the other doubles.
                var chartBoundary = new ChartBoundary()
                {
                    ColorRgb = boundary.Color.ToString(),
                    Horizontal = boundary.Horizontal,
                    Position = DoubleBase64Factory.CreateDoubleBase64(boundary.Position),
                    Tooltip = boundary.Tooltip
                };
                chart.BoundaryLines.Add(chartBoundary);
            }
        }
    }
}
