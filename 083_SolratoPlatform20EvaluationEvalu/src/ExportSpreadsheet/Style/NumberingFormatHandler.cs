/*
 * Returns cell format indexes for a combination of number format, font and wrap setting, reusing a
 * matching format when one exists. A custom format code is first mapped to a number format id,
 * either found or appended with the next free id. The cell format list is then searched by
 * position, and a new entry is appended only when no match exists. The stylesheet passed in must
 * already contain NumberingFormats and CellFormats elements.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Style
{
    /// <summary>
    /// Hands out cell format (style) indexes for a built-in or custom number format, font and wrap
    /// setting, adding custom number formats and cell formats to the stylesheet once each.
    /// </summary>
    internal class NumberingFormatHandler
    {
        // Ids below 164 are reserved for the built-in number formats.
        private const uint FirstCustomNumberFormatId = 164U;

        private readonly Stylesheet _stylesheet;

        public NumberingFormatHandler(Stylesheet stylesheet)
        {
            _stylesheet = stylesheet;
        }

        public uint CreateStyle(int? builtInFormat, string customFormat, uint fontId = 0U, bool wrapText = false)
        {
            // A custom code takes precedence; when it is null, a null builtInFormat falls back to
            // id 0.
            var numberFormatId = customFormat == null ? (uint)builtInFormat.GetValueOrDefault() : GetOrAddNumberingFormat(customFormat);

            var cellFormats = _stylesheet.CellFormats;
            // A cell format's style index is its position in the list, so the search keeps each
            // element's index.
            var existing = cellFormats.Elements<CellFormat>()
                .Select((format, index) => new { format, index })
                .FirstOrDefault(f => f.format.NumberFormatId?.Value == numberFormatId
                                     && f.format.FontId?.Value == fontId
                                     && (f.format.Alignment?.WrapText?.Value ?? false) == wrapText);
            if (existing != null)
            {
                return (uint)existing.index;
            }

            // After Initialize has created formats 0 and 1, the first new combination gets index
            // 2.
            cellFormats.AppendChild(CellFormatCreator.Create(numberFormatId, fontId, wrapText));
            cellFormats.Count = (uint)cellFormats.ChildElements.Count;
            _stylesheet.Save();
            return cellFormats.Count.Value - 1U;
        }

        private uint GetOrAddNumberingFormat(string format)
        {
            var numberingFormats = _stylesheet.NumberingFormats;
            var existing = numberingFormats.Elements<NumberingFormat>().FirstOrDefault(f => string.Equals(f.FormatCode?.Value, format, StringComparison.Ordinal));
            if (existing != null)
            {
                return existing.NumberFormatId.Value;
            }

            // Ids are assigned in order: the first custom code gets 164 and the second gets 165.
            // The stylesheet is saved by CreateStyle, not here.
            var id = FirstCustomNumberFormatId + (uint)numberingFormats.ChildElements.Count;
            numberingFormats.AppendChild(NumberingFormatCreator.Create(id, format));
            numberingFormats.Count = (uint)numberingFormats.ChildElements.Count;
            return id;
        }
    }
}
