/*
 * Writes one report point table to a new worksheet named after the item. The factory builds the
 * table model. Its columns become spreadsheet columns with formats from ColumnSettingsConverter,
 * and its rows are added unchanged. The item name goes into the top-left cell as a title, and the
 * table starts two rows below it. Column widths are then fitted to the table's content.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal class EvaluationExportServiceReportPointTable
    {
        public static void ExportEvaluation(string itemName, ReportPointTableFactory reportPointTableFactory, SpreadsheetWorkbook workbook)
        {
            ReportPointTableModel reportPointTableModel = reportPointTableFactory.CreateTable();

            var dataTable = new SpreadsheetDataTable();
            dataTable.AddColumns(reportPointTableModel.Columns.Select(CreateColumn));
            dataTable.AddRows(reportPointTableModel.Rows);

            // Cells are written top to bottom: the title in row 0 first, then the table from row 2
            // on.
            var worksheet = workbook.AddWorksheetAssumeAllCellsAreAddedToNewRowsToImprovePerformance(itemName);
            const int titleRowIndex = 0;
            const int titleColumnIndex = 0;
            
            worksheet.InsertCell(titleRowIndex, titleColumnIndex, itemName);
            const int tableRowIndex = titleRowIndex + 2; // title + blank row
            const int tableColumnIndex = 0;

            worksheet.AppendTable(tableRowIndex, tableColumnIndex, dataTable);
            // Fitting starts at column 0, the same column where the table was placed by
            // tableColumnIndex.
            worksheet.AutoFitColumnWidths(0, dataTable);
        }

        private static SpreadsheetDataColumn CreateColumn(ReportPointTableColumn reportPointTableColumn)
        {
            var columnSettings = ColumnSettingsConverter.ToDataColumnSettings(reportPointTableColumn.ValueFormatType);

            // The converter fills either a custom format string or a built-in format number. A
            // null CustomFormat therefore means the built-in number applies.
            if(columnSettings.CustomFormat == null)
                return new SpreadsheetDataColumn(columnSettings.DataType, reportPointTableColumn.Header, columnSettings.BuiltInFormat);

            return new SpreadsheetDataColumn(columnSettings.DataType, reportPointTableColumn.Header, columnSettings.CustomFormat);
        }
    }
}
