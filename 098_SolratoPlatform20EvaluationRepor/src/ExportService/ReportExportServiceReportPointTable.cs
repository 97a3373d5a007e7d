/*
 * Converts the point table produced by a ReportPointTableFactory into a ReportTable and stores it
 * on the ReportEvaluation. ExportEvaluation first builds the report columns from the source
 * columns. CreateRows then gives each source row a sequential string ID and passes it to
 * CreateRow, which pairs every cell with the column at the same position to format it. Exceptions
 * from the factory, the row-width check or a cell cast are not caught here, so they reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportDataExport.ExportService.Helpers;

namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    internal class ReportExportServiceReportPointTable : ReportExportServiceEvaluationItemBase
    {
        /// <summary>
        /// The table is assigned to ReportPointTable only after its columns and rows are built, so
        /// a thrown exception leaves the evaluation's previous value in place. The returned result
        /// carries its default values.
        /// </summary>
        public static ReportDataExportResult ExportEvaluation(string itemName, ReportPointTableFactory reportPointTableFactory, ReportEvaluation reportEvaluation)
        {
            var solratoReportPointTable = reportPointTableFactory.CreateTable();

            var reportTable = new ReportTable(itemName);
            reportTable.Grid.AddColumns(solratoReportPointTable.Columns.Select(CreateColumn));
            reportTable.Grid.AddRows(CreateRows(solratoReportPointTable.Columns, solratoReportPointTable.Rows));
            reportEvaluation.ReportPointTable = reportTable;

            return new ReportDataExportResult();
        }

        /// <summary>
        /// The column type and number format both come from the converter's reading of
        /// ValueFormatType, while the header is copied from the source column.
        /// </summary>
        private static ReportTableColumn CreateColumn(ReportPointTableColumn reportPointTableColumn)
        {
            var columnSettings = ReportTableColumnSettingsConverter.ToReportDataColumnSettings(reportPointTableColumn.ValueFormatType);
            return new ReportTableColumn(columnSettings.ColumnType, columnSettings.NumberFormat, string.Empty, reportPointTableColumn.Header);
        }

        private static IEnumerable<ReportTableRow> CreateRows(
            IReadOnlyCollection<ReportPointTableColumn> reportPointTableColumns,
            IReadOnlyCollection<object[]> reportPointTableRows)
        {
            var reportDataRows = new List<ReportTableRow>();
            // IDs start at zero and follow source order, so three rows get "0", "1" and "2".
            var rowId = 0;
            foreach (var reportPointTableRow in reportPointTableRows)
            {
                // ReSharper disable once UseStringInterpolation
                var reportDataRow = CreateRow((rowId++).ToString(), reportPointTableColumns, reportPointTableRow);
                reportDataRows.Add(reportDataRow);
            }

            return reportDataRows;
        }

        private static ReportTableRow CreateRow(string rowId, IReadOnlyCollection<ReportPointTableColumn> reportPointTableColumns, object[] rowCells)
        {
            var reportDataRow = new ReportTableRow { Id = rowId };
            // Every row must have exactly one cell per column. A two-column table with a
            // three-cell row throws here before any of its cells is converted, and because
            // CreateRows builds the whole list first, no rows reach the grid.
            if (reportPointTableColumns.Count != rowCells.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(reportPointTableColumns), "The number of row cells does not correspond to the number of table columns.");
            }

            for (var columnIndex = 0; columnIndex < reportPointTableColumns.Count; columnIndex++)
            {
                // Cells are paired with columns by index, and a non-null cell that is not
                // IComparable makes this cast throw InvalidCastException.
                var value = (IComparable)rowCells[columnIndex];
                var valueFormatType = reportPointTableColumns.ElementAt(columnIndex).ValueFormatType;
                var cellValue = ReportExportServiceTableHelper.CreateCellValue(value, valueFormatType);
                reportDataRow.AddCell(cellValue);
            }

            return reportDataRow;
        }
    }
}
