/*
 * Exports a sensorgram as a report evaluation item that holds a sensorgram table and per-group
 * curve charts. ExportEvaluation reorders the model's subtracted curve groups to match the
 * thumbnail list, registers the new item and records the grouping description. It then passes the
 * same ordered groups to the table and curve exporters and merges their two results. While it
 * runs, the marker model's IsCurveMarkersFromGlobalAssignment flag is true, and the finally block
 * clears it on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Sensorgram;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    internal class ReportExportServiceSensorgram : ReportExportServiceEvaluationItemBase
    {
        internal static ReportDataExportResult ExportEvaluation(string itemName, SensorgramExportDataProvider exportDataProvider,
            ReportEvaluation reportEvaluation)
        {
            try
            {
                // A null evaluation returns a failed result before the flag is set, but the
                // finally block still writes false to it.
                if (reportEvaluation == null)
                {
                    return new ReportDataExportResult() { IsSuccess = false };
                }

                var reportDataExportResults = new List<ReportDataExportResult>();

                var sensorgramModel = exportDataProvider.SensorgramModel;
                sensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;
                // The thumbnail list's group order defines the export order. Each group view model
                // must be a CurveGroupViewModel, or the cast throws.
                var dashboardExportCurveGroupOrder = exportDataProvider.ThumbnailListViewModel.Groups.Select(g => ((CurveGroupViewModel)g).Group.GroupKey)
                    .ToList();

                var sortedCurveGroups = SortCurveGroups(
                    sensorgramModel.SubtractedCurveGroups.ToList(),
                    dashboardExportCurveGroupOrder);
                var reportEvalItem = new ReportEvaluationItemSensorgram(itemName, sensorgramModel.GetType().Name, sensorgramModel.IsGxPPublishedProcedure);

                // The item is added before its content, so if the table or curve step records a
                // failure, the item stays in the evaluation with whatever it received.
                reportEvaluation.AddEvalItem(reportEvalItem);

                AddGroupingInformation(exportDataProvider, reportEvalItem);

                ReportDataExportResult reportDataExportResult =
                    ReportExportServiceSensorgramTable.AddTableToReportData(reportEvalItem, exportDataProvider, sortedCurveGroups);
                reportDataExportResults.Add(reportDataExportResult);

                reportDataExportResult = ReportExportServiceSensorgramCurve.AddCurveDataToReportData(reportEvalItem, exportDataProvider, sortedCurveGroups);
                reportDataExportResults.Add(reportDataExportResult);

                return ReportDataExportResult.CombineResults(reportDataExportResults, itemName);
            }
            finally
            {
                exportDataProvider.SensorgramModel.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
        }

        /// <summary>
        /// Returns, for each key in order, the first group with an equal GroupKey. For example,
        /// keys ["B","A"] over groups A, B and C yield [B, A] and drop C. A key with no matching
        /// group makes First throw InvalidOperationException, which ExportEvaluation does not
        /// catch, and a repeated key repeats its group.
        /// </summary>
        protected static List<CurveGroupModel> SortCurveGroups(List<CurveGroupModel> curveGroupModels, IEnumerable<string> groupKeysInSortOrder)
        {
            var groupedSortedCurves = new List<CurveGroupModel>();
            foreach (var groupKey in groupKeysInSortOrder)
            {
                groupedSortedCurves.Add(curveGroupModels.First(s => s.GroupKey.Equals(groupKey)));
            }

            return groupedSortedCurves;
        }

        private static void AddGroupingInformation(SensorgramExportDataProvider exportDataProvider, ReportEvaluationItemBase reportEvalItem)
        {
            // Only the Custom mode appends the choices after a colon, so mode text "Custom" with
            // choices "Buffer" gives "Custom: Buffer".
            reportEvalItem.DataGrouping = exportDataProvider.GroupingModeDisplayString;
            if (exportDataProvider.GroupingMode == SensorgramCurveGroupingMode.Custom)
            {
                reportEvalItem.DataGrouping += ": " + exportDataProvider.GroupingChoicesDisplayString;
            }
        }
    }
}
