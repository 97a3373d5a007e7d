/*
 * Exports a plot evaluation into a ReportEvaluation. It adds a plot item and records the grouping
 * text, then orders the model's curve groups like the thumbnail list. That order is passed to the
 * table and curve exporters, and curve analysis tables and adjustments are added after them.
 * During the export the marker model is switched to global marker assignment, and the finally
 * block switches it back whether the method returns or throws. Only the table and curve steps feed
 * the combined result.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using System.Collections.Generic;
using System.Linq;


namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Plot
{
    internal class ReportExportServicePlot : ReportExportServiceEvaluationItemBase
    {
        /// <summary>
        /// A null reportEvaluation gives a failed result with no description, and the finally block
        /// still resets the marker flag. Exceptions from the export steps are not caught here.
        /// </summary>
        internal static ReportDataExportResult ExportEvaluation(string itemName, PlotViewModel plotViewModel,
            ReportEvaluation reportEvaluation)
        {
            try
            {
                if (reportEvaluation == null)
                {
                    return new ReportDataExportResult { IsSuccess = false };
                }

                // Force marker export.
                plotViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = true;

                var reportDataExportResults = new List<ReportDataExportResult>();

                // Curve grouping
                var groupKeysInSortOrder = plotViewModel.ThumbnailListViewModel.Groups.Select(g => ((CurveGroupViewModel) g).Group.GroupKey).ToList();
                var reportEvaluationItemPlot = new ReportEvaluationItemPlot(itemName, plotViewModel.Model.GetType().Name, plotViewModel.Model.IsGxPPublishedProcedure);
                // The item is added to the evaluation before it is filled, so an exception in a
                // later step leaves a partly filled item in the report.
                reportEvaluation.AddEvalItem(reportEvaluationItemPlot);
                AddGroupingInformation(plotViewModel, reportEvaluationItemPlot);

                var sortedPlotCurveGroups = GetSortedCurveGroups(plotViewModel, groupKeysInSortOrder);

                // Plot results Table
                ReportDataExportResult result = ReportExportServicePlotTable.AddTableToReportData(reportEvaluationItemPlot, plotViewModel, sortedPlotCurveGroups);
                reportDataExportResults.Add(result);

                // Curve data
                result = ReportExportServicePlotCurve.AddCurveDataToReportData(reportEvaluationItemPlot, plotViewModel, sortedPlotCurveGroups);
                reportDataExportResults.Add(result);

                // Curve Analysis data
                ReportExportServicePlotCurveAnalysisTable.AddTables(plotViewModel, reportEvaluationItemPlot);

                // Adjustments data
                ReportExportServicePlotAdjustments.AddAdjustments(plotViewModel, reportEvaluationItemPlot);

                return ReportDataExportResult.CombineResults(reportDataExportResults, itemName);
            }
            finally
            {
                // Stop forcing marker export.
                plotViewModel.Model.MarkerModel.IsCurveMarkersFromGlobalAssignment = false;
            }
         }      
        
        /// <summary>
        /// In Custom mode the chosen grouping values are appended to the mode text, as "mode:
        /// choices"; other modes use the mode text alone.
        /// </summary>
        private static void AddGroupingInformation(PlotViewModel viewModel, ReportEvaluationItemPlot plotReport)
        {
            plotReport.DataGrouping = viewModel.PlotGroupingViewModel.GroupingModeDisplayString;
            if (viewModel.PlotGroupingViewModel.GroupingMode == PlotCurveGroupingMode.Custom)
            {
                plotReport.DataGrouping += ": " + viewModel.PlotGroupingViewModel.GroupingChoicesDisplayString;
            }
        }
        
        private static List<PlotCurveGroupModel> GetSortedCurveGroups(PlotViewModel plotViewModel, List<string> groupKeysInSortOrder)
        {
            return SortCurveGroups(plotViewModel.Model.GroupingModel.PlotCurveGroups.ToList(), groupKeysInSortOrder);
        }

        /// <summary>
        /// Rebuilds the list in key order by taking the first model with each key; for example,
        /// keys ["B","A"] with models A, B and C give [B, A]. Models whose key is not listed are
        /// left out, and a repeated key adds the same model twice. A key that matches no model
        /// makes First throw InvalidOperationException.
        /// </summary>
        private static List<PlotCurveGroupModel> SortCurveGroups(List<PlotCurveGroupModel> plotCurveGroupModels, IEnumerable<string> groupKeysInSortOrder)
        {
            var sortedList = new List<PlotCurveGroupModel>();

            foreach (string groupKey in groupKeysInSortOrder)
            {
                sortedList.Add(plotCurveGroupModels.First(s => s.GroupKey.Equals(groupKey)));
            }

            return sortedList;
        }
    }
}
