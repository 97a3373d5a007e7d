/*
 * Writes an evaluation item's audit trail onto its own worksheet, or does nothing when the creator
 * reports no audit trail. It adds a worksheet named after the item, puts the item name in the
 * top-left cell, leaves one blank row, then appends a six-column text table filled from the audit
 * trail view model. A row/column anchor kept in two fields marks where the next content goes, and
 * each helper writes at the anchor and then moves it down. The view model is created and disposed
 * inside the export call.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    public class EvaluationExportServiceAuditTrail
    {
        /// <summary>
        /// Cursor shared by every helper; ExportEvaluation resets it to (0, 0), so a reused
        /// instance still starts each worksheet at the top-left cell.
        /// </summary>
        private int _currentRowAnchorIndex;
        private int _currentColumnAnchorIndex;

        public void ExportEvaluation(string itemName, EvaluationExportAuditTrailCreator auditTrailCreator, SpreadsheetWorkbook workbook)
        {
            if (!auditTrailCreator.IsAuditTrailAvailable)
            {
                return;
            }

            var worksheet = workbook.AddWorksheet(itemName);

            // Must run before any writing, because the anchor still holds the end position of the
            // previous export.
            SetCurrentAnchorIndex(0, 0);
            AddRow(worksheet, itemName);
            // Blank separator row, so the table starts at row 2 below the title in row 0.
            AddRow();

            // The view model is disposed once the table has been written.
            using (var auditTrailViewModel = auditTrailCreator.Create())
            {
                AddAuditTrailTableToWorksheet(auditTrailViewModel, worksheet);
            }
        }

        private void AddAuditTrailTableToWorksheet(AuditTrailViewModel auditTrailViewModel, SpreadsheetWorksheet worksheet)
        {
            var table = new SpreadsheetDataTable();

            table.AddColumns(
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Version", SpreadsheetBuiltInFormat.Text, true),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Date", SpreadsheetBuiltInFormat.Text, true),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Name", SpreadsheetBuiltInFormat.Text, true),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "User id", SpreadsheetBuiltInFormat.Text, true),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Change", SpreadsheetBuiltInFormat.Text, true),
                new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Comment", SpreadsheetBuiltInFormat.Text, true));

            foreach (var auditTrailRow in auditTrailViewModel.Rows)
            {
                // Argument order must follow the column order above: UserName fills "User id" and
                // Action fills "Change".
                table.AddRow(auditTrailRow.Version, auditTrailRow.Date, auditTrailRow.Name, auditTrailRow.UserName, auditTrailRow.Action, auditTrailRow.Comment);
            }

            AddTableToWorksheet(worksheet, table);
            // Moves the anchor down by the data row count plus three, so a 5-row trail moves it 8
            // rows.
            AddCurrentAnchorIndex(3 + table.Rows.Count, 0);
        }

        private void AddTableToWorksheet(SpreadsheetWorksheet worksheet, SpreadsheetDataTable table)
        {
            // The table's top-left corner goes at the anchor, and the widths are fitted from the
            // anchor column onward.
            worksheet.AppendTable(_currentRowAnchorIndex, _currentColumnAnchorIndex, table);
            worksheet.AutoFitColumnWidths(_currentColumnAnchorIndex, table);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string cellText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellText);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow()
        {
            AddCurrentAnchorIndex(1, 0);
        }

        private void SetCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex = offsetRow;
            _currentColumnAnchorIndex = offsetColumn;
        }

        private void AddCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex += offsetRow;
            _currentColumnAnchorIndex += offsetColumn;
        }
    }
}
