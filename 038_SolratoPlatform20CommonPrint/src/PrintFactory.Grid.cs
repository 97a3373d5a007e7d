using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Print
{
    /// <summary>
    /// The print font, grid colour and padded paragraphs and cells that gridded print-outs (action
    /// history) are built from.
    /// </summary>
    public static partial class PrintFactory
    {
        public static FontFamily FontFamily => new FontFamily("#Mimera Aktiv");

        /// <summary>
        /// The colour of the cell borders, also used as the header row background.
        /// </summary>
        public static Brush GridBorderBrush => (Brush)new BrushConverter().ConvertFrom("#DCDCDC");

        public static Paragraph GetNewParagraph(bool keepTogether, bool keepWithNext, double padding)
        {
            var paragraph = GetNewParagraph(keepTogether, keepWithNext);
            paragraph.Padding = new Thickness(padding);
            return paragraph;
        }

        /// <summary>
        /// A bordered, left-aligned cell whose text keeps the given padding on every side.
        /// </summary>
        public static TableCell GetNewCell(string text, double fontSize, FontWeight fontWeight, double padding)
        {
            var paragraph = GetNewParagraph(true, true, padding);
            paragraph.Inlines.Add(text);

            return new TableCell(paragraph)
            {
                FontSize = fontSize,
                FontWeight = fontWeight,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0.5),
                BorderBrush = GridBorderBrush,
                TextAlignment = TextAlignment.Left
            };
        }
    }
}
