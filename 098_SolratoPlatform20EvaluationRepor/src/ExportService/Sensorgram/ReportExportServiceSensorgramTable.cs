/*
 * Adds a single "Sensorgram table" to a report evaluation item, with one row per exported curve
 * and one column per current column of the sensorgram table model. AddTableToReportData gathers
 * the curves from the sorted groups and derives column display names from their concentration
 * unit. It then orders the rows with the dashboard table's column sorters and builds each row from
 * the same point sources used for the columns. Any exception is caught and reported through the
 * result, and the table is attached only if every step succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Sensorgram
{
    internal static class ReportExportServiceSensorgramTable
    {
        internal static ReportDataExportResult AddTableToReportData(
            ReportEvaluationItemBase reportEvalItem,
            SensorgramExportDataProvider exportDataProvider,
            List<CurveGroupModel> sortedCurveGroups)
        {
            var reportExportResult = new ReportDataExportResult();
            try
            {
                var reportTable = new ReportTable("Sensorgram table");

                var curveModelList = CurvesToExport(
                    exportDataProvider.IsExcludedDataShown,
                    sortedCurveGroups);

                var sensorgramCurvePointSourceDisplayNames = new SensorgramCurvePointSourceDisplayNames(
                    EnumDisplayNames.ConcentrationUnitFor(curveModelList));

                var reportTableColumns = new List<ReportTableColumn>();
                // The sources are materialised once, so columns and row cells come from the same
                // sources in the same order.
                var curvePointSources = GetCurvePointSources(exportDataProvider).ToList();
                reportTableColumns.AddRange(
                    ReportExportServiceTableHelper.CreateReportTableColumns(
                        curvePointSources,
                        sensorgramCurvePointSourceDisplayNames));

                reportTable.Grid.AddColumns(reportTableColumns);
                // OrderBy is deferred and stable. The comparer runs only when the sequence is
                // first enumerated, and curves that compare equal keep their group order.
                var sortedCurveModels = SortCurves(curveModelList, exportDataProvider);
                var reportTableRows = ReportExportServiceTableHelper.GetRows(sortedCurveModels, curvePointSources);
                reportTable.Grid.AddRows(reportTableRows);

                reportEvalItem.Tables.Add(reportTable);
            }
            catch (Exception ex)
            {
                reportExportResult.IsSuccess = false;
                reportExportResult.ErrorDescription = "Failed to add sensorgram table";
                reportExportResult.ErrorDescriptionDetailed = ex.Message;
            }

            return reportExportResult;
        }

        private static IEnumerable<ICurvePointSource> GetCurvePointSources(SensorgramExportDataProvider exportDataProvider)
        {
            var currentColumns = exportDataProvider.SensorgramModel.SensorgramTableModel.CurrentColumns;
            return currentColumns.Select(c => c.Source).AsEnumerable();
        }

        private static IEnumerable<ICurveModel> SortCurves(List<ICurveModel> curveModelList, SensorgramExportDataProvider exportDataProvider)
        {
            // Row order comes from the dashboard table view model's TableColumnSorters, not from
            // the group order.
            var comparerWrapper = new ComparerWrapper<ICurveModel>(
                exportDataProvider.DashboardTableViewModel.SensorgramTableViewModel.TableColumnSorters);
            var sortedCurveModels = curveModelList.OrderBy(c => c, comparerWrapper);
            return sortedCurveModels;
        }

        private static List<ICurveModel> CurvesToExport(
            bool isExcludedDataShown,
            IEnumerable<CurveGroupModel> sortedCurveGroups)
        {
            var curveModelList = new List<ICurveModel>();
            foreach (var sortedCurveGroup in sortedCurveGroups)
            {
                // Curves are concatenated group by group. With excluded data hidden, groups A [a1
                // included, a2 excluded] and B [b1 included] give [a1, b1].
                var includedCurves = isExcludedDataShown
                    ? sortedCurveGroup.Curves
                    : sortedCurveGroup.Curves.Where(c => c.Markers.Included);
                curveModelList.AddRange(includedCurves);
            }

            return curveModelList;
        }
    }
}
