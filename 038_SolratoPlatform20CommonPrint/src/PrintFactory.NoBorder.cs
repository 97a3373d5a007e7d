using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Print
{
    /// <summary>
    /// Sections and cells the method builder and immobilization printouts use.
    /// </summary>
    public static partial class PrintFactory
    {
        /// <summary>
        /// New section that continues on the current page.
        /// </summary>
        public static Section NewSectionNoPageBreak => new Section
        {
            Margin = new Thickness(0),
            FontFamily = new FontFamily("#Mimera Aktiv"),
            BreakPageBefore = false
        };

        public static TableCell GetNewCellNoBorder(string text, double fontSize, FontWeight fontWeight)
        {
            return GetNewCellNoBorder(text, fontSize, fontWeight, TextAlignment.Left, 0, 1);
        }

        public static TableCell GetNewCellNoBorder(string text, double fontSize, FontWeight fontWeight, TextAlignment textAlignment, int rightPadding, int columnSpan)
        {
            TableCell cell = GetNewCell(text, fontSize, fontWeight, textAlignment, rightPadding, columnSpan);
            cell.BorderThickness = new Thickness(0);
            return cell;
        }

        /// <summary>
        /// Bordered cell spanning the given number of columns.
        /// </summary>
        public static TableCell GetNewCell(string text, double fontSize, int columnSpan)
        {
            TableCell cell = GetNewCell(text, fontSize);
            cell.ColumnSpan = columnSpan;
            return cell;
        }

        /// <summary>
        /// Position cell whose marker is dashed for mix positions.
        /// </summary>
        public static TableCell GetNewPositionCell(string text, double fontSize, Brush fillBrush, bool isMixPosition)
        {
            TableCell cell = GetNewPositionCell(text, fontSize, fillBrush);
            if (isMixPosition)
            {
                var table = (Table)cell.Blocks.FirstBlock;
                var marker = (System.Windows.Shapes.Ellipse)((BlockUIContainer)table.RowGroups[0].Rows[0].Cells[0].Blocks.FirstBlock).Child;
                marker.StrokeDashArray = new DoubleCollection { 2, 1 };
            }

            return cell;
        }

        /// <summary>
        /// Well cell of a single-needle plate table: the content, with its position marker and
        /// volume when these are shown.
        /// </summary>
        public static TableCell GetNewSolrato1SeriesCell(string volume, string content, double fontSize, Brush fillBrush, bool isMixPosition,
                                                         bool isWellIndicatorVisible, bool isVolumeVisible)
        {
            string text = isVolumeVisible && !string.IsNullOrEmpty(volume) ? content + " " + volume : content;
            return isWellIndicatorVisible ? GetNewPositionCell(text, fontSize, fillBrush, isMixPosition) : GetNewCell(text, fontSize);
        }
    }
}
