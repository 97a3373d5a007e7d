/*
 * Lets plot adjustment export keep a row and column anchor, move it by offsets, and add rows,
 * optionally with left and right text on a worksheet.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    internal interface IEvaluationExportServicePlotAdjustmentsCallback
    {
        int CurrentRowAnchorIndex { get; set; }
        int CurrentColumnAnchorIndex { get; }

        void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText);
        void AddRow();
        void AddCurrentAnchorIndex(int offsetRow, int offsetColumn);
    }
}
