/*
 * Writes a two-page PDF through PdfFactory into memory, then checks the raw file for its header,
 * trailer, page and image counts, and the footer text on each page. It also checks that table-cell
 * alignment enums are mapped to other enums by member name, and that mapping fails when the target
 * has no such name.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using PdfExporter.API;
using PdfExporter.Common;
using Xunit;

namespace Solrato.Tests.PdfExporter
{
    /// <summary>
    /// A report exported through PdfFactory as the report tools do. Text paragraphs pass WPF's glyph
    /// lookup, which Mono lacks, so pages are filled with images and the every-page footer.
    /// </summary>
    public class PdfExportTests
    {
        /// <summary>
        /// Each call returns a new stream holding a small 8×4 PNG, rewound to position 0 so it is
        /// read from the start.
        /// </summary>
        static Stream Png()
        {
            var stream = new MemoryStream();
            using (var bitmap = new Bitmap(8, 4))
            {
                bitmap.Save(stream, ImageFormat.Png);
            }
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void ExportWritesPdfWithOnePagePerBreakAndFooterOnEveryPage()
        {
            var target = new MemoryStream();
            // All four margins are 14. The bytes in target are read only after the using block has
            // disposed the document.
            using (IPdfDocument doc = new PdfFactory().Create(target, 14f, 14f, 14f, 14f))
            {
                doc.AppendMetaData("Analyst", "Evaluation report");
                // The footer callback receives the current page and the total, which is why the
                // PDF text contains "Page 1 of 2" and "Page 2 of 2".
                doc.AppendOnEveryPage((page, pageTotal) => new PdfFixedParagraph($"Page {page} of {pageTotal}", 180, 288, "Arial", 8, FontStyle.Regular, Color.Gray));
                doc.Append(new PdfInlineImage(Png(), 182, 100));
                // A second break straight after the first adds no blank page.
                doc.AppendPageBreak();
                doc.AppendPageBreak();
                doc.Append(new PdfEmptyLine());
                doc.Append(new PdfImage(Png(), 0, 40, 58, 58));
                // Two page breaks in a row still leave only two pages.
                Assert.Equal(2, doc.CurrentPage());
            }

            // Code page 28591 (ISO-8859-1) maps every byte to exactly one character, so the binary
            // image data does not disturb the text searches that follow.
            var pdf = Encoding.GetEncoding(28591).GetString(target.ToArray());
            Assert.StartsWith("%PDF-", pdf);
            Assert.EndsWith("%%EOF\n", pdf);
            // The \b keeps the /Type /Pages tree node from being counted as a page.
            Assert.Equal(2, Regex.Matches(pdf, @"/Type /Page\b").Count);
            Assert.Contains("/Count 2", pdf);
            Assert.Equal(2, Regex.Matches(pdf, @"/Subtype /Image").Count);
            Assert.Contains("(Page 1 of 2) Tj", pdf);
            Assert.Contains("(Page 2 of 2) Tj", pdf);
        }

        /// <summary>Table cells hand their alignment on by member name, whatever the values are.</summary>
        public enum Placement
        {
            /// <summary>
            /// The members are declared Bottom, Middle, Top, and each is expected to be found by
            /// its name whatever its position.
            /// </summary>
            Bottom,
            Middle,
            Top
        }

        [Theory]
        [InlineData(TableCellVerticalAlign.Top, Placement.Top)]
        [InlineData(TableCellVerticalAlign.Middle, Placement.Middle)]
        [InlineData(TableCellVerticalAlign.Bottom, Placement.Bottom)]
        public void AlignmentMapsByNameNotValue(TableCellVerticalAlign align, Placement expected)
        {
            // The fast and the plain mapping must give the same member.
            Assert.Equal(expected, align.MapByNameFast<Placement>());
            Assert.Equal(expected, align.MapByName<Placement>());
        }

        [Fact]
        public void MappingToEnumWithoutThatNameThrows()
        {
            // Middle is expected to have no matching member name in TableCellHorizontalAlign, so
            // the mapping throws.
            Assert.Throws<ArgumentException>(() => TableCellVerticalAlign.Middle.MapByNameFast<TableCellHorizontalAlign>());
        }
    }
}
