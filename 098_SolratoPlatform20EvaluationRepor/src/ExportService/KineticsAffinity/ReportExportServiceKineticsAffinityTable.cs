/*
 * Builds the result table of a kinetics & affinity report from the on-screen results table: its
 * column groups become report columns and each visible series becomes one row. An optional leading
 * Group column holds 1-based numbers from a group-key map when that map is not null. Rows follow
 * the results table's current sort, and every row also records an acceptance state in a parallel
 * list stored on the table. Failures are reported through the returned ReportDataExportResult
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService.KineticsAffinity
{
    /// <summary>
    ///     Responsible to provide methods to export ReportEvaluationItemKineticsAffinity specific data.
    /// </summary>
    internal class ReportExportServiceKineticsAffinityTable
    {
        #region AddTableToReportData

        //------------------------------------------------------------------------
        /// <summary>
        ///     Add kinetics table to report data and get data as ReportDataExportResult.
        /// </summary>
        /// <param name="viewModel">
        ///     The view model of kinetics.
        /// </param>
        /// <param name="groupKeyToNumberMap">
        ///     Maps the group keys to numbers that will be exported in the Kin/Aff report. Pass null if no numbers shall be exported.
        ///     Usually numbers are exported if we are in a ThumbnailIconToggleMode == ByIndex mode.
        /// </param>
        /// <param name="visibleSortedSeries"> Preselection of series. </param>
        /// <param name="reportEvalItemKineticsAffinity"> report evaluation item kinetics affinity. </param>
        /// <returns>
        ///     The <see cref="ReportDataExportResult" />.
        /// </returns>
        internal static ReportDataExportResult AddTableToReportData(KineticsAffinityViewModel viewModel, Dictionary<string, int> groupKeyToNumberMap, IEnumerable<SeriesModel> visibleSortedSeries, ReportEvaluationItemKineticsAffinity reportEvalItemKineticsAffinity)
        {
            // A null map drops the Group column here and the matching leading cell in GetRows,
            // which keeps cells and columns aligned.
            bool isIndexExported = groupKeyToNumberMap != null;
            ReportDataExportResult reportDataExportResult = new ReportDataExportResult();
            try
            {
                ReportTableKineticsAffinity resultTable = new ReportTableKineticsAffinity("Result table");
                List<ColumnGroup> columnGroups = GetColumnGroups(viewModel);
                List<ReportTableColumn> reportTableColumns = new List<ReportTableColumn>();
                if (isIndexExported)
                {
                    reportTableColumns.Add(new ReportTableColumn(ReportTableColumnType.Number, ReportNumberFormat.NoDecimals, "Group"));
                }

                List<SeriesModel> visSeriesList = visibleSortedSeries.ToList();
                // The first series is used for every column's content type when building the
                // headers; FirstOrDefault yields null for an empty list.
                SeriesModel anySeries = visSeriesList.FirstOrDefault();
                reportTableColumns.AddRange(CreateReportTableColumns(columnGroups, anySeries));

                resultTable.Grid.AddColumns(reportTableColumns);

                List<string> groupKeyList = new List<string>();

                IEnumerable<ReportTableRow> rows = GetRows(viewModel, columnGroups, groupKeyToNumberMap, groupKeyList, visSeriesList, out var acceptanceStates);

                resultTable.Grid.AddRows(rows);
                resultTable.AcceptanceStates = acceptanceStates;

                // The table is added only after all columns and rows were built; an exception
                // before this leaves the report item unchanged.
                reportEvalItemKineticsAffinity.Tables.Add(resultTable);
            }
            catch (Exception ex)
            {
                // Any exception, including a group key missing from the map, is turned into a
                // failed result carrying its message.
                reportDataExportResult.IsSuccess = false;
                reportDataExportResult.ErrorDescription = "Failed to add kinetics & affinity table";
                reportDataExportResult.ErrorDescriptionDetailed = ex.Message;
            }

            return reportDataExportResult;
        }

        private static List<ColumnGroup> GetColumnGroups(KineticsAffinityViewModel viewModel)
        {
            // Copied into a list because the groups are enumerated once for the header and again
            // for every row.
            return viewModel.DashboardResultTableViewModel.ResultTableViewModel.ColumnGroups.ToList();
        }

        private static IEnumerable<ReportTableColumn> CreateReportTableColumns(IEnumerable<ColumnGroup> columnGroups, SeriesModel anySeriesModel)
        {
            // Only the first sub-column of each group carries the group's top title; e.g. a group
            // T with sub-columns X and Y yields (T, X) and (null, Y).
            foreach (var columnGroup in columnGroups)
            {
                var isFirstColumn = true;
                foreach (ResultTableColumnViewModel columnViewModel in columnGroup.SubColumns)
                {
                    yield return CreateReportTableColumn(isFirstColumn ? (string)columnGroup.TopColumn : null, columnViewModel, anySeriesModel);
                    isFirstColumn = false;
                }
            }
        }

        private static ReportTableColumn CreateReportTableColumn(string topColumnName, ResultTableColumnViewModel columnViewModel, SeriesModel anySeriesModel)
        {
            // Column type and number format come from the content type the column reports for the
            // given series.
            ReportTableColumnSettings reportTableColumnSettings = ReportTableColumnSettingsConverter.ToReportDataColumnSettings(columnViewModel.Column.ContentType(anySeriesModel));

            // The column view model's Name becomes the sub-column title.
            return new ReportTableColumn(reportTableColumnSettings.ColumnType, reportTableColumnSettings.NumberFormat, topColumnName, columnViewModel.Name);
        }

        private static IEnumerable<ReportTableRow> GetRows(
            KineticsAffinityViewModel viewModel,
            List<ColumnGroup> columnGroups,
            Dictionary<string, int> groupKeyToNumberMap,
            List<string> groupKeyList,
            IEnumerable<SeriesModel> visibleSeries,
            out List<DataTransferObjects.AcceptanceState> acceptanceStatesPerRow)
        {
            bool isIndexExported = groupKeyToNumberMap != null;

            List<ReportTableRow> rows = new List<ReportTableRow>();
            acceptanceStatesPerRow = new List<DataTransferObjects.AcceptanceState>();

            // Rows are ordered with the results table's TableColumnSorters comparer, so the report
            // repeats the on-screen sort rather than the incoming group order.
            foreach (SeriesModel series in visibleSeries.OrderBy(
                         s => s,
                         viewModel.DashboardResultTableViewModel.ResultTableViewModel.TableColumnSorters)
                     .ToList())
            {
                groupKeyList.Add(series.GroupKey);
                // The group key doubles as the row Id.
                ReportTableRow row = new ReportTableRow { Id = series.GroupKey };

                if (isIndexExported)
                {
                    // The indexer throws KeyNotFoundException for a group key missing from the
                    // map; AddTableToReportData catches it.
                    row.AddCell(ReportExportServiceTableHelper.CreateCellValue(groupKeyToNumberMap[series.GroupKey], ValueFormatType.NoDecimals));
                }

                // One acceptance state per row, mapped by enum member name, at the same index as
                // the row in rows.
                acceptanceStatesPerRow.Add(series.AcceptanceState.MapByName<DataTransferObjects.AcceptanceState>());

                foreach (var colGroup in columnGroups)
                {
                    foreach (ResultTableColumnViewModel colVM in colGroup.SubColumns)
                    {
                        // A failing column only spoils its own cell: the exception message is
                        // written as text and logged, so each row still has one cell per column.
                        try
                        {
                            IComparable value = colVM.Column.GetValue(series);
                            ValueFormatType valueFormatType = colVM.Column.ContentType(series);
                            ReportTableCellValue cellValue =
                                ReportExportServiceTableHelper.CreateCellValue(value, valueFormatType);
                            row.AddCell(cellValue);
                        }
                        catch (Exception ex)
                        {
                            row.AddCell(ReportExportServiceTableHelper.CreateCellValue(ex.Message, ValueFormatType.Text));
                            ExceptionManager.Instance.LogException(ex);
                        }
                    }
                }

                rows.Add(row);
            }

            return rows;
        }
        #endregion
    }
}
