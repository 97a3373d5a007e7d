using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export.Interfaces;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Service for exporting evaluation data audit trail
    /// </summary>
    public class EvaluationExportServiceAuditTrail
    {
        /// <summary>
        /// The anchor is the top-left cell of the next write. It is reset for every export, because
        /// one instance can be reused.
        /// </summary>
        private int _currentRowAnchorIndex;
        private int _currentColumnAnchorIndex;

        /// <summary>
        /// Create data structure export model to spread sheet text
        /// </summary>
        /// <param name="itemName">Name of worksheet for audit trail</param>
        /// <param name="auditTrailCreator">Creator of audit trail</param>
        /// <param name="workbook">Spread sheet file for export</param>
        public void ExportEvaluation(string itemName, IEvaluationExportAuditTrailCreator auditTrailCreator, SpreadsheetWorkbook workbook)
        {
            // The availability check is repeated here, so this method creates no worksheet when
            // there is no audit trail, whoever calls it.
            if (!auditTrailCreator.IsAuditTrailAvailable)
            {
                return;
            }

            // Sheet layout: the title in row 0, an empty row 1, then the table header from row 2.
            var worksheet1 = workbook.AddWorksheet(itemName);
            SetCurrentAnchorIndex(0, 0);
            AddRow(worksheet1, itemName);
            AddRow();

            // The audit trail view model is disposed as soon as its rows have been copied into the
            // table.
            using (var auditTrail = auditTrailCreator.Create())
            {
                AddAuditTrailTableToWorksheet(auditTrail, worksheet1);
            }
        }

        private void AddAuditTrailTableToWorksheet(IAuditTrailViewModel auditTrailViewModel, SpreadsheetWorksheet worksheet)
        {
            // If new version info is added to the AuditTrail model, a new 'Row' and a coresponding 'Column' should be created, with same order.
            var auditTrailTable = new SpreadsheetDataTable();
            // The header order must match the order of values in each row below. The "User id"
            // column takes UserName, and "Changes" takes Action.
            auditTrailTable.AddColumns(new[] { new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Version", 0),
                                                 new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Status", 0),
                                                 new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Date", 0),
                                                 new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Name", 0),
                                                 new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "User id", 0),
                                                 new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Changes", 0),
                                                 new SpreadsheetDataColumn(SpreadsheetDataColumnType.String, "Version comment", 0) });

            foreach (var auditTrailRow in auditTrailViewModel.EnumerableRows)
            {
                auditTrailTable.AddRow(new object[] { auditTrailRow.Version, auditTrailRow.Status, auditTrailRow.Date, auditTrailRow.Name, auditTrailRow.UserName, auditTrailRow.Action, auditTrailRow.Comment });
            }

            AddTableToWorksheet(worksheet, auditTrailTable);
            // The anchor moves past the header row plus the data rows plus a gap. For example,
            // with 5 audit rows it moves from row 2 to row 10. The column anchor stays unchanged.
            AddCurrentAnchorIndex(1 + 2 + auditTrailTable.Rows.Count, 0);
        }

        private void AddTableToWorksheet(SpreadsheetWorksheet worksheet, SpreadsheetDataTable table)
        {
            worksheet.AppendTable(_currentRowAnchorIndex, _currentColumnAnchorIndex, table);
            // Only the columns the table covers, starting at the anchor column, are fitted to
            // their contents.
            worksheet.AutoFitColumnWidths(_currentColumnAnchorIndex, table);
        }

        /// <summary>
        /// Insert one cell with data and move to the next row
        /// </summary>
        /// <param name="worksheet">The spread sheet object</param>
        /// <param name="cellText">the data</param>
        private void AddRow(SpreadsheetWorksheet worksheet, string cellText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellText);
            // The anchor moves down one row. The column stays the same, so following content stays
            // left-aligned.
            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Jump one cell down
        /// </summary>
        private void AddRow()
        {
            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Anchor method used by the export service to point in the spread sheet
        /// </summary>
        /// <param name="offsetRow">Row index</param>
        /// <param name="offsetColumn">Column index</param>
        private void SetCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex = offsetRow;
            _currentColumnAnchorIndex = offsetColumn;
        }

        /// <summary>
        /// Increases the anchor by a specific amount
        /// </summary>
        /// <param name="offsetRow">Row index</param>
        /// <param name="offsetColumn">Column index</param>
        private void AddCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex += offsetRow;
            _currentColumnAnchorIndex += offsetColumn;
        }
    }
}
