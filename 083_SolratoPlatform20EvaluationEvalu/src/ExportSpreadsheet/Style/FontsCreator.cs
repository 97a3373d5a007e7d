/*
 * Builds the font list with two 11-point Calibri fonts, index 0 regular and index 1 bold. Both use
 * family numbering 2 and the minor scheme. CellFormatCreator receives one of these indexes as its
 * fontId.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    internal static class FontsCreator
    {
        public const string FontName = "Calibri";

        public const int FontSize = 11;

        public static Fonts Create()
        {
            var fonts = new Fonts { Count = 2 };

            var fontRegular = new Font
            {
                FontSize = new FontSize { Val = FontSize },
                FontName = new FontName { Val = FontName },
                FontFamilyNumbering = new FontFamilyNumbering { Val = 2 },
                FontScheme = new FontScheme { Val = FontSchemeValues.Minor }
            };

            var fontBold = new Font
            {
                // Mark header text as bold.
                Bold = new Bold(),
                FontSize = new FontSize { Val = FontSize },
                FontName = new FontName { Val = FontName },
                FontFamilyNumbering = new FontFamilyNumbering { Val = 2 },
                FontScheme = new FontScheme { Val = FontSchemeValues.Minor }
            };

            // The append order fixes the indexes 0 and 1, so Count must stay equal to the number
            // of fonts appended here.
            fonts.Append(fontRegular, fontBold);
            return fonts;
        }
    }
}
