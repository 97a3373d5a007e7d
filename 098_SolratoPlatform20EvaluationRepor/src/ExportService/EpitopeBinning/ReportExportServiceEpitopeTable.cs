/*
 * Adds one report table per curve group of an epitope binning evaluation. Each table takes its
 * columns from the model's current table columns and its concentration unit from the curves being
 * shown. Rows are ordered with the dashboard table's column sorters, so the export follows the
 * on-screen sort. Any exception is caught and reported as a failed result with the message
 * attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.EpitopeBinning
{
    internal static class ReportExportServiceEpitopeTable
    {
        internal static ReportDataExportResult AddTableToReportData(ReportEvaluationItemBase reportEvalItem,
                                                                     EpitopeBinningPresentation.ViewModel.
                                                                         EpitopeBinningViewModel viewModel)
        {
            var result = new ReportDataExportResult();
            try
            {
                // Groups are taken in model order here, not in the thumbnail order used for curves
                // and images.
                foreach (var curveGroup in viewModel.Model.GroupingModel.CurveGroups.ToList())
                {
                    var groupTable = new ReportTable(curveGroup.GroupKey);
                    // A curve is used when its marker says included, or when excluded data is
                    // shown, in which case every curve is kept.
                    var usedCurves =
                        curveGroup.AllCurves.Where(
                            c => c.Markers.Included || viewModel.IsExcludedDataShown).ToList();
                    var columnDisplayNames = new EpitopeBinningColumnDisplayNames(
                        EnumDisplayNames.ConcentrationUnitFor(usedCurves));

                    var columns = new List<ReportTableColumn>();
                    // The column sources do not depend on the group, so each table gets the same
                    // columns.
                    var curvePointSources = GetCurvePointSources(viewModel).ToList();
                    columns.AddRange(ReportExportServiceTableHelper.CreateReportTableColumns(curvePointSources,
                                                                                             columnDisplayNames));
                    groupTable.Grid.AddColumns(columns);
                    // Rows are built from the sorted curves against the same column sources that
                    // defined the columns, keeping cells aligned.
                    var rows = ReportExportServiceTableHelper.GetRows(
                        SortCurves(usedCurves.Select(c => new EpitopeBinningRowViewModel(c)), viewModel),
                        curvePointSources);
                    groupTable.Grid.AddRows(rows);
                    reportEvalItem.Tables.Add(groupTable);
                }
            }
            catch (Exception ex)
            {
                // Tables already added for earlier groups stay on the item; only the result is
                // marked as failed.
                result.IsSuccess = false;
                result.ErrorDescription = "Failed to add epitope binning table";
                result.ErrorDescriptionDetailed = ex.Message;
            }
            return result;
        }

        private static IEnumerable<ICurvePointSource> GetCurvePointSources(EpitopeBinningPresentation.ViewModel.EpitopeBinningViewModel viewModel)
        {
            return viewModel.Model.TableModel.CurrentColumns.Select(c => c.Source);
        }

        private static IEnumerable<ICurveModel> SortCurves(IEnumerable<EpitopeBinningRowViewModel> curves,
                                                           EpitopeBinningPresentation.ViewModel.
                                                               EpitopeBinningViewModel viewModel)
        {
            // The comparer wraps the dashboard's active column sorters, so rows follow the table
            // sort the user sees.
            var comparer =
                new Common.Collections.ComparerWrapper<EpitopeBinningRowViewModel>(
                    viewModel.DashboardTableViewModel.Table.TableColumnSorters);
            // OrderBy is a stable sort, so rows that compare equal keep their group order; only
            // the underlying curves are returned.
            return curves.OrderBy(c => c, comparer).Select(c => c.Curve);
        }
    }
}
