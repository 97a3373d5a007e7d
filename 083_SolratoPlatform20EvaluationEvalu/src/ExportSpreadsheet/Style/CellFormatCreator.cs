/*
 * Builds a cell format that applies the given number format and points to the given font index. It
 * always uses fill 0, border 0 and format 0, which match the single fill and border entries that
 * FillsCreator and BordersCreator create.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    internal static class CellFormatCreator
    {
        public static CellFormat Create(UInt32Value numberFormatId, uint fontId, bool wrapText)
        {
            var cellFormat = new CellFormat
            {
                // Index to font record
                FontId = fontId,
                // Index to fill record
                FillId = 0,
                // Index to border record
                BorderId = 0,
                // Index to format record
                FormatId = 0,
                NumberFormatId = numberFormatId,
                ApplyNumberFormat = BooleanValue.FromBoolean(true),
                ApplyFont = BooleanValue.FromBoolean(false)
            };

            // With wrapText set, text wraps inside the cell and is aligned to the top of the cell;
            // otherwise no alignment element is written.
            if (wrapText)
            {
                cellFormat.Alignment = new Alignment
                {
                    Vertical = VerticalAlignmentValues.Top,
                    WrapText = true
                };
            }

            return cellFormat;
        }
    }
}
