/*
 * Adds one ReportCurveGroup per curve group to a report evaluation item, each holding a single
 * chart of that group's curves. Groups are processed in the order given, so the report follows the
 * caller's sorting. Any exception stops the loop and becomes a failed result instead of
 * propagating.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Sensorgram
{
    internal static class ReportExportServiceSensorgramCurve
    {
        internal static ReportDataExportResult AddCurveDataToReportData(
            ReportEvaluationItemBase reportEvalItem,
            SensorgramExportDataProvider exportDataProvider,
            System.Collections.Generic.List<EvaluationManagement.CurveGrouping.Models.CurveGroupModel> sortedCurveGroups)
        {
            var reportDataExportResult = new ReportDataExportResult();
            var sensorgramModel = exportDataProvider.SensorgramModel;
            try
            {
                foreach (var curveGroup in sortedCurveGroups)
                {
                    var reportCurveGroup = new ReportCurveGroup { GroupKey = curveGroup.GroupKey };
                    // Excluded curves are dropped unless the model's GUI state shows them. The
                    // flag is read from sensorgramModel.GuiState here, whereas the table export
                    // reads it from the export data provider.
                    var curves = sensorgramModel.GuiState.IsExcludedDataShown
                        ? curveGroup.Curves.ToList()
                        : curveGroup.Curves.Where(c => c.Markers.Included).ToList();

                    var chartViewModel = exportDataProvider.SensorgramChartViewModel;
                    // The caption provider is built from the filtered curves rather than the whole
                    // group, and it is invoked once per group.
                    var systemCaptionProvider = CurveGroupNameSystemCaptionProvider.SystemCaptionProvider(curves, sensorgramModel.GroupingModel);
                    var systemCaption = systemCaptionProvider.Invoke();
                    ReportChart reportChart = ReportExportServiceSensorgramCurveHelper.CreateReportChartWithCurves(exportDataProvider,
                        curveGroup,
                        sensorgramModel.SensorgramChartModel,
                        curves,
                        chartViewModel,
                        systemCaption,
                        exportDataProvider.ThumbnailListViewModel,
                        sensorgramModel.VariableAndResponseInjectionProvider);
                    reportCurveGroup.Charts.Add(reportChart);
                    // A group is attached only after its chart is built. On failure, the groups
                    // finished earlier stay on the item and the failing group is left out.
                    reportEvalItem.CurveGroups.Add(reportCurveGroup);
                }
            }
            catch (Exception ex)
            {
                reportDataExportResult.IsSuccess = false;
                // Only the exception message is kept as detail; the exception type and stack trace
                // are not recorded.
                reportDataExportResult.ErrorDescription = "Failed to add sensorgram curve data.";
                reportDataExportResult.ErrorDescriptionDetailed = ex.Message;
            }

            return reportDataExportResult;
        }
    }
}
