/*
 * Builds the fill list with one entry that has no pattern, which CellFormatCreator refers to as
 * fill 0.
 */
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    internal static class FillsCreator
    {
        public static Fills Create()
        {
            var fills = new Fills { Count = 1 };
            // Default to no fill.
            var fill = new Fill { PatternFill = new PatternFill { PatternType = PatternValues.None } };
            fills.AppendChild(fill);
            return fills;
        }
    }
}
