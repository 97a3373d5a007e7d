/*
 * Builds the kinetics and affinity result table with one row per series, using the result-table
 * view model's column groups. It adds the table to the evaluation item, followed by the
 * fit-details sample table. A non-null group-key-to-number map switches on ML mode. ML mode adds a
 * leading "Group" header column and a matching numeric cell at the start of every row. Errors
 * while building either table are caught and reported through the returned EvaluationExportResult.
 * An error reading one cell only replaces that cell with the exception message.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity;

internal class ExportServiceKineticsAffinityResultTable
{
    internal const string KinAffResultTableName = "Result table";

    internal static EvaluationExportResult AddTables(KineticsAffinityViewModel viewModel, Dictionary<string, int> groupKeyToNumberMap, IEnumerable<SeriesModel> sortedSeries,
        EvaluationItem evalItem, IConcentrationUnitProvider concentrationUnitProvider)
    {
        // ML mode is detected only by the map being present; GetRows uses the same test, so the
        // extra header and the extra cell stay in step.
        var isMlMode = groupKeyToNumberMap != null;
        var evaluationExportResult = new EvaluationExportResult();
        try
        {
            // The display-name provider is only needed for the fit-details sample table.
            var concentrationUnitDisplayNameProvider = new ConcentrationUnitDisplayNameProvider(concentrationUnitProvider);
            var table = new Table(KinAffResultTableName);

            var columnGroups = GetColumnGroups(viewModel);
            var tableColumns = new List<TableColumn>();

            if (isMlMode)
            {
                tableColumns.Add(new TableColumn(TableColumnType.String, NumberFormat.NotANumber, "Group"));
            }

            // The sequence is materialized once because it is read three times: for the first
            // element, for the rows and for the sample table.
            var sortedSeriesList = sortedSeries.ToList();
            // The first series, or null when there are none, decides each column's content type
            // and therefore its header format.
            var anySeriesModel = sortedSeriesList.FirstOrDefault();

            tableColumns.AddRange(CreateTableColumns(columnGroups, anySeriesModel));

            table.Grid.AddColumns(tableColumns);

            var sortedGroupKeys = new List<string>();
            var tableRows = GetRows(columnGroups, groupKeyToNumberMap, sortedGroupKeys, sortedSeriesList);
            table.Grid.AddRows(tableRows);

            // The result table is added before the sample table is built, so if the sample table
            // fails, the item already holds the result table while the returned result reports
            // failure.
            evalItem.Tables.Add(table);

            var fitDetailsSampleTable =
                ExportServiceKineticsAffinitySampleTable.GetFitDetailsSampleTable(viewModel, sortedSeriesList, concentrationUnitDisplayNameProvider);
            evalItem.Tables.Add(fitDetailsSampleTable);
        }
        catch (Exception e)
        {
            // Only the exception message is kept; the error is turned into a result value and not
            // rethrown.
            evaluationExportResult.IsSuccess = false;
            evaluationExportResult.ErrorDescription = "Failed to add kinetics & affinity table";
            evaluationExportResult.ErrorDescriptionDetailed = e.Message;
        }

        return evaluationExportResult;
    }

    private static List<ColumnGroup> GetColumnGroups(KineticsAffinityViewModel viewModel)
    {
        return viewModel.DashboardResultTableViewModel.ResultTableViewModel.ColumnGroups.ToList();
    }

    /// <param name="anySeriesModel">It is important that we use a real identifier instead of relying on a dummy always being present.</param>
    private static IEnumerable<TableColumn> CreateTableColumns(IEnumerable<ColumnGroup> columnGroups, SeriesModel anySeriesModel)
    {
        // Only the first sub-column of each group carries the group's top name, e.g. a group "Fit"
        // with sub-columns A, B, C gives headers (Fit, A), (null, B), (null, C).
        foreach (var columnGroup in columnGroups)
        {
            var isFirstColumn = true;
            foreach (ResultTableColumnViewModel column in columnGroup.SubColumns)
            {
                yield return CreateTableColumn(isFirstColumn ? (string)columnGroup.TopColumn : null, column, anySeriesModel);
                isFirstColumn = false;
            }
        }
    }

    /// <param name="anySeriesModel">The value being used here could matter in the future, e.g. for change color (if GUI colors are ever exported).</param>
    private static TableColumn CreateTableColumn(string topColumnName, ResultTableColumnViewModel columnViewModel, SeriesModel anySeriesModel)
    {
        // The content type is resolved for the sample series and converted into the column type
        // and number format.
        var tableColumnSettings = TableColumnSettingsConverter.ToTableColumnSettings(columnViewModel.Column.ContentType(anySeriesModel));
        return new TableColumn(tableColumnSettings.ColumnType, tableColumnSettings.NumberFormat, topColumnName, columnViewModel.Name);
    }

    /// <param name="groupKeyToNumberMap">May be null.</param>
    /// <param name="groupKeyList">On the provided list.</param>
    private static IEnumerable<TableRow> GetRows(List<ColumnGroup> columnGroups, Dictionary<string, int> groupKeyToNumberMap, List<string> groupKeyList,
        IEnumerable<SeriesModel> sortedSeries)
    {
        var isMlMode = groupKeyToNumberMap != null;
        var tableRows = new List<TableRow>();
        foreach (var curveSeries in sortedSeries)
        {
            // Group keys are appended in series order, one per row.
            groupKeyList.Add(curveSeries.GroupKey);

            var tableRow = new TableRow
            {
                Id = curveSeries.GroupKey,
                GroupKey = curveSeries.GroupKey
            };

            if (isMlMode)
            {
                // The indexer throws KeyNotFoundException if a series' group key is missing from
                // the map. That call sits outside the per-cell try, so the error reaches
                // AddTables' catch and fails the whole export.
                tableRow.AddCell(ExportServiceTableHelper.CreateCellValue(groupKeyToNumberMap[curveSeries.GroupKey], ValueFormatType.NoDecimals));
            }

            foreach (var columnGroup in columnGroups)
            {
                foreach (ResultTableColumnViewModel column in columnGroup.SubColumns)
                {
                    try
                    {
                        // The format type is resolved per series, so the same column can format
                        // differently from row to row.
                        IComparable value = column.Column.GetValue(curveSeries);
                        var valueFormatType = column.Column.ContentType(curveSeries);
                        var cellValue = ExportServiceTableHelper.CreateCellValue(value, valueFormatType);

                        tableRow.AddCell(cellValue);
                    }
                    catch (Exception inner)
                    {
                        // A failing cell still adds a text cell holding the message, so every row
                        // keeps one cell per column. The exception is logged, and the remaining
                        // columns are still processed.
                        tableRow.AddCell(ExportServiceTableHelper.CreateCellValue(inner.Message, ValueFormatType.Text));
                        ExceptionManager.Instance.LogException(inner);
                    }
                }
            }

            tableRows.Add(tableRow);
        }

        return tableRows;
    }
}
