using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet
{
    /// <summary>Converter to convert to and from different units used in a spreadsheet.</summary>
    public static class SpreadsheetUnitConverter
    {
        // See https://github.com/OfficeDev/Open-XML-SDK/blob/023fd3d7839d88da0306b01c1e315737fc355855/DocumentFormat.OpenXml/Spreadsheet/Row.cs#L132
        // which has a comment 'Row height measured in point size. Default is 15.0.'.
        private const int DefaultRowHeightPoints = 15;

        // A point in the Office OpenXML world is a DrawingML point,
        // which has the dimensions 1/72nd by 1/72nd of an inch. DrawingML is the markup
        // language used for vector graphics in Word and other applications in the
        // Office family. Because it uses vector graphics, it can be scaled and therefore
        // does not have fixed dimensions in fixed units, but only nominal dimensions.
        // https://docs.microsoft.com/de-de/dotnet/api/documentformat.openxml.drawing.lengthtypevalues?view=openxml-2.8.1
        private const int EmusPerPoint = 12700;

        /// <summary>
        /// 15 pt * 12700 = 190500 EMU per default-height row, which is 20 px at 96 DPI.
        /// </summary>
        private const int EmusPerRow = DefaultRowHeightPoints * EmusPerPoint;

        /// <summary>Converts a height in pixels into number of rows.</summary>
        public static int ConvertYPixelsToRows(int rowPixels)
        {
            if (rowPixels < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(rowPixels), "Value is negative.");
            }

            return DivideAndRoundUp(
                SpreadsheetEmusConverter.ConvertPixelsToEmus(rowPixels),
                EmusPerRow);
        }

        /// <summary>Converts a number of rows into a height in pixels.</summary>
        public static int ConvertRowsToYPixels(int rows)
        {
            if (rows < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(rows), "Value is negative.");
            }

            // Multiplying int by int can overflow for row counts above about 11,000, because
            // EmusPerRow is 190500.
            return SpreadsheetEmusConverter.ConvertEmusToPixels(EmusPerRow * rows);
        }

        /// <summary>Converts a height in pixels into a height in points.</summary>
        public static int ConvertYPixelsToPoints(int rowPixels)
        {
            if (rowPixels < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(rowPixels), "Value is negative.");
            }

            return DivideAndRoundUp(
                SpreadsheetEmusConverter.ConvertPixelsToEmus(rowPixels),
                EmusPerPoint);
        }

        private static int DivideAndRoundUp(int dividend, int divisor)
        {
            // Ceiling division for a non-negative dividend and a positive divisor; 190501 / 190500
            // gives 2.
            return (dividend + divisor - 1) / divisor;
        }
    }
}
