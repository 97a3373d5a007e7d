/*
 * Implements IPdfDocument on EO.Pdf: each flowing item is turned into an Acm object and passed to
 * one AcmRender laid out on A4 pages with the margins converted from millimetres to inches. A
 * page-empty flag records whether visible content was rendered since the last break, so repeated
 * breaks add no blank pages. Every-page callbacks are only stored while content is appended;
 * Dispose stamps them on each page once the final page count is known, then saves to the target
 * stream. FontGlyphRemover filters text to the characters a font can show, caching each font's
 * set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfExporter.Common;
using EO.Pdf;
using EO.Pdf.Acm;
using EO.Pdf.Contents;
using EO.Pdf.Drawing;
using PdfExporter.API;
using FontStyle = System.Drawing.FontStyle;

namespace PdfExporter.EOImplementation
{
    internal class EOPdfDocument : IPdfDocument
    {
        /// <summary>
        /// A4 page size in inches, the unit the Acm layout works in.
        /// </summary>
        private static readonly SizeF A4 = new SizeF(8.27f, 11.69f);
        /// <summary>
        /// Millimetre-to-inch factor; a 20 mm margin becomes 20 × 0.03937008 ≈ 0.787 inch.
        /// </summary>
        private const float InchesPerMilimeter = 0.03937008f;
        private readonly PdfDocument _doc;
        private readonly AcmRender _render;
        private readonly Stream _targetStream;
        /// <summary>
        /// True until visible content is rendered after the start or the last page break; empty
        /// lines leave it unchanged.
        /// </summary>
        private bool _pageIsEmpty = true;
        /// <summary>
        /// Stored in call order and applied only in Dispose, so each callback sees the final page
        /// total.
        /// </summary>
        private readonly List<Func<int, int, PdfFixedParagraph>> _everyPageItems = new List<Func<int, int, PdfFixedParagraph>>();

        internal EOPdfDocument(Stream targetStream, float leftMargin, float topMargin, float rightMargin, float bottomMargin)
        {
            _targetStream = targetStream;
            _doc = new PdfDocument();
            _doc.EmbedFont = false; // set to true to enable user of the document to change display of text (e.g. set font size 1pt to copy-past text)
            _render = new AcmRender(_doc, new AcmPageLayout(A4,
                new AcmPadding(leftMargin * InchesPerMilimeter, topMargin * InchesPerMilimeter, rightMargin * InchesPerMilimeter, bottomMargin * InchesPerMilimeter)));
        }

        public int CurrentPage()
        {
            // Counts the pages the document holds at this moment.
            return _doc.Pages.Count;
        }

        public void AppendMetaData(string author, string title)
        {
            _doc.Info.Author = author;
            _doc.Info.Title = title;
        }

        public void Append(PdfParagraph p)
        {
            _render.Render(Convert(p));
            _pageIsEmpty = false;
        }

        public void AppendCentered(PdfParagraph p)
        {
            var block = new AcmBlock(Convert(p)) { Style = { HorizontalAlign = AcmHorizontalAlign.Center }};
            _render.Render(block);
            _pageIsEmpty = false;
        }

        public void Append(PdfParagraph p, Offset offset)
        {
            _render.Render(Convert(p, offset));
            _pageIsEmpty = false;
        }

        public void Append(PdfEmptyLine content)
        {
            // Leaves _pageIsEmpty untouched, so blank lines alone never make a page break
            // necessary.
            _render.Render(new AcmParagraph());
        }
        
        public void Append(PdfTable table, float rowHeight = -1, float padding = -1)
        {
            var rawWidth = new List<float>();
            foreach (PdfTableColumn column in table.Columns)
                rawWidth.Add(column.Width * InchesPerMilimeter);
            AcmTable pdfTable = new AcmTable(rawWidth.ToArray());
            for (int row = 0; row < table.RowCount; row++)
            {
                AcmTableRow tableRow = new AcmTableRow();
                // Columns.Count() is re-evaluated for every cell, so Columns is enumerated again
                // on each pass.
                for (int column = 0; column < table.Columns.Count(); column++)
                {
                    PdfTableCell value = table.Content(row, column);
                    // Both alignments are converted by enum name through the per-thread cache in
                    // MapByNameFast.
                    AcmTableCell acmValue = new AcmTableCell(Convert(value.Content))
                    {
                        Style =
                        {
                            BackgroundColor = value.BackgroundColor,
                            VerticalAlign = value.VerticalAlign.MapByNameFast<AcmVerticalAlign>(),
                            HorizontalAlign = value.HorizontalAlign.MapByNameFast<AcmHorizontalAlign>()
                        }
                    };
                    // The default -1 skips this, leaving the renderer's own row height.
                    if (rowHeight > 0)
                        acmValue.Style.Height = rowHeight * InchesPerMilimeter;
                    if (padding > 0)
                        acmValue.Style.Padding = new AcmPadding(padding * InchesPerMilimeter);
                    tableRow.Cells.Add(acmValue);
                }
                pdfTable.Rows.Add(tableRow);
            }
            _render.Render(pdfTable);
            _pageIsEmpty = false;
        }

        public void Append(PdfImage image)
        {
            // The decoded image is disposed after rendering; the caller's stream is not disposed
            // here.
            using (var img = Image.FromStream(image.ImageStream))
            {
                var acminage = new AcmImage(img)
                {
                    Style =
                    {
                        Width = image.Width * InchesPerMilimeter,
                        Height = image.Height * InchesPerMilimeter
                    }
                };
                // Left and Top give the absolute position in inches; the positioned block is then
                // wrapped in two outer blocks before rendering.
                var block = new AcmBlock(acminage)
                {
                    Style =
                    {
                        Left = image.X * InchesPerMilimeter,
                        Top = image.Y * InchesPerMilimeter
                    }
                };
                var block2 = new AcmBlock();
                var block3 = new AcmBlock();
                block3.Children.Add(block);
                block2.Children.Add(block3);
                _render.Render(block2);
            }

            _pageIsEmpty = false;
        }

        public void Append(PdfInlineImage image)
        {
            using (var img = Image.FromStream(image.ImageStream))
            {
                var acminage = new AcmImage(img)
                {
                    Style =
                    {
                        Width = image.Width * InchesPerMilimeter,
                        Height = image.Height * InchesPerMilimeter
                    }
                };
                _render.Render(acminage);
            }

            _pageIsEmpty = false;
        }
        
        private AcmContent Convert(PdfParagraph p, Offset offset = null)
        {
            // Characters without a glyph in p.FontName are removed before the text is styled.
            var content = new AcmText(FontGlyphRemover.StripUnsupportedCharacters(p.Text, p.FontName))
            {
                Style = { FontName = p.FontName, FontSize = p.FontSize, FontStyle = p.FontStyle, ForegroundColor =  p.Color}
            };
            // Without an offset the text is left where the renderer flows it.
            if (offset != null)
            {
                content.Style.OffsetX = offset.X * InchesPerMilimeter;
                content.Style.OffsetY = offset.Y * InchesPerMilimeter;
            }
            return content;
        }

        public void AppendPageBreak()
        {
            // Breaks only after visible content, so two calls in a row, or a call on a fresh
            // document, add no blank page.
            if (!_pageIsEmpty)
                _render.Render(new AcmPageBreak());
            _pageIsEmpty = true;
        }

        public void AppendOnEveryPage(Func<int, int, PdfFixedParagraph> item)
        {
            _everyPageItems.Add(item);
        }

        public void Dispose()
        {
            var dpi = 2.833333f;
            // Runs after all content so Pages.Count is final; page.Index + 1 gives the 1-based
            // number passed to each callback.
            foreach (PdfPage page in _doc.Pages)
            {
                foreach (var everyPageItem in _everyPageItems)
                {
                    var fixedParagraph = everyPageItem(page.Index + 1, _doc.Pages.Count);
                    var textLayer = new PdfTextLayer()
                    {
                        NonStrokingColor = fixedParagraph.Color,
                        Font = new PdfFont(fixedParagraph.FontName, fixedParagraph.FontSize, fixedParagraph.FontStyle),
                    };
                    var textContent = new PdfTextContent(fixedParagraph.Text)
                    {
                        PositionMode =PdfTextPositionMode.FromTextStart,
                        Offset = new PointF(fixedParagraph.X * dpi, (page.Size.Height / InchesPerMilimeter - fixedParagraph.Y) * dpi),
                    };
                    textLayer.Contents.Add(textContent);
                    page.Contents.Add(textLayer);
                }
            }
            // Saving happens only here, after the every-page text is added; the target stream is
            // left open.
            _doc.Save(_targetStream);
        }
    }


    internal class FontGlyphRemover
    {
        /// <summary>
        /// Static cache keyed by font name, shared by all documents and filled on the first lookup
        /// of each font.
        /// </summary>
        private static readonly Dictionary<string, ICollection<int>> GlyphMapMap = new Dictionary<string, ICollection<int>>();

        private static ICollection<int> GlyphMap(string fontName)
        {
            ICollection<int> collection;
            if (GlyphMapMap.TryGetValue(fontName, out collection))
                return collection;
            // Uses WPF's Typeface to find which characters the installed font maps to glyphs.
            var typeface = new System.Windows.Media.Typeface(fontName);
            // When no glyph typeface is found the set is empty, so all text in that font is
            // stripped.
            collection = typeface.TryGetGlyphTypeface(out var glyphTypeface)
                ? glyphTypeface.CharacterToGlyphMap.Keys
                : (ICollection<int>) Enumerable.Empty<int>();
            GlyphMapMap[fontName] = collection;
            return collection;
        }

        public static string StripUnsupportedCharacters(string text, string fontName)
        {
            var glyphMap = GlyphMap(fontName);
            // Keeps each char whose code is in the font's character map and drops every other.
            return new string(text.ToCharArray().Where(c => glyphMap.Contains(c)).ToArray());
        }
    }
}
