/*
 * Builds the stylesheet's border list with a single entry whose five sides are all empty.
 * CellFormatCreator refers to this entry as border 0 in every cell format it makes.
 */
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    internal static class BordersCreator
    {
        public static Borders Create()
        {
            var borders = new Borders { Count = 1 };
            var border = new Border
            {
                LeftBorder = new LeftBorder(),
                RightBorder = new RightBorder(),
                TopBorder = new TopBorder(),
                BottomBorder = new BottomBorder(),
                DiagonalBorder = new DiagonalBorder()
            };
            borders.AppendChild(border);
            return borders;
        }
    }
}
