/*
 * Read-only content descriptions handed to IPdfDocument: paragraphs, fixed-position page text,
 * absolute and inline images, and tables whose cells come from a callback. Lengths are
 * millimetres; the EO backend multiplies them by its inch factor before rendering. Fonts, styles
 * and colors use System.Drawing types.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace PdfExporter.API
{
    using System;


    /// <summary>
    /// Shift in millimetres applied to a paragraph's text as OffsetX and OffsetY when passed to
    /// Append(paragraph, offset).
    /// </summary>
    public class Offset
    {
        public Offset(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }
        public float Y { get; }
    }

    /// <summary>
    /// Carries no data; appending it renders an empty paragraph, which does not mark the page as
    /// holding content, so a later page break on such a page is skipped.
    /// </summary>
    public class PdfEmptyLine
    {
    }

    /// <summary>
    /// Text placed by page coordinates when the document is disposed: X in millimetres from the
    /// left, Y in millimetres measured down from the top, because Y is subtracted from the page
    /// height.
    /// </summary>
    public class PdfFixedParagraph
    {
        public string Text { get; }
        public float X { get; }
        public float Y { get; }
        public string FontName { get; }
        public int FontSize { get; }
        public FontStyle FontStyle { get; internal set; }
        public Color Color { get; }

        public PdfFixedParagraph(string text, float x, float y, string fontName, int fontSize, FontStyle fontStyle, Color color)
        {
            Text = text;
            X = x;
            Y = y;
            FontName = fontName;
            FontSize = fontSize;
            FontStyle = fontStyle;
            Color = color;
        }
    }

    /// <summary>
    /// Absolute position of image
    /// </summary>
    public class PdfImage
    {
        /// <summary>
        /// Read with Image.FromStream during Append; X and Y become the block's left and top, Width
        /// and Height the drawn size, all in millimetres.
        /// </summary>
        public Stream ImageStream { get; }
        public float X { get; }
        public float Y { get; }
        public float Width { get; }
        public float Height { get; }

        public PdfImage(Stream imageStream, float x, float y, float width, float height)
        {
            ImageStream = imageStream;
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Relative position of image
    /// </summary>
    public class PdfInlineImage
    {
        public Stream ImageStream { get; }
        public float Width { get; }
        public float Height { get; }

        /// <summary>
        /// Sized in millimetres and rendered at the renderer's current flow position rather than at
        /// fixed coordinates.
        /// </summary>
        public PdfInlineImage(Stream imageStream, float width, float height)
        {
            ImageStream = imageStream;
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// Flowing text; any character the named font has no glyph for is dropped before rendering.
    /// </summary>
    public class PdfParagraph
    {
        public string Text { get; }
        public string FontName { get; }
        public int FontSize { get; }
        public FontStyle FontStyle { get; internal set; }
        public Color Color { get; }

        public PdfParagraph(string text, string fontName, int fontSize, FontStyle fontStyle, Color color)
        {
            Text = text;
            FontName = fontName;
            FontSize = fontSize;
            FontStyle = fontStyle;
            Color = color;
        }
    }

    // Currently supports table containers filled with text (paragraphs).
    public class PdfTable
    {
        public IEnumerable<PdfTableColumn> Columns { get; }
        public int RowCount { get; }
        /// <summary>
        /// Called with zero-based (row, column) once per cell, rows outer and columns inner; a null
        /// result throws when its Content is read.
        /// </summary>
        public Func<int, int, PdfTableCell> Content { get; }

        public PdfTable(IEnumerable<PdfTableColumn> columns, int rowCount, Func<int, int, PdfTableCell> content)
        {
            Columns = columns;
            RowCount = rowCount;
            Content = content;
        }
    }

    public class PdfTableColumn
    {
        /// <summary>
        /// Column width in millimetres, converted to inches for the table layout.
        /// </summary>
        public float Width { get; }

        public PdfTableColumn(float width)
        {
            Width = width;
        }
    }

    public class PdfTableCell
    {
        public PdfParagraph Content { get; }
        public Color BackgroundColor { get; }
        public TableCellVerticalAlign VerticalAlign { get; }
        public TableCellHorizontalAlign HorizontalAlign { get; }

        public PdfTableCell(string text, string fontName, int fontSize, FontStyle fontStyle, Color textColor, Color backgroundColor, TableCellVerticalAlign verticalAlign = TableCellVerticalAlign.Middle, TableCellHorizontalAlign horizontalAlign = TableCellHorizontalAlign.Left)
        {
            // Null text becomes an empty string so the glyph filter always gets a string to scan.
            Content = new PdfParagraph(text ?? "", fontName, fontSize, fontStyle, textColor);
            BackgroundColor = backgroundColor;
            VerticalAlign = verticalAlign;
            HorizontalAlign = horizontalAlign;
        }
    }

    /// <summary>
    /// Member names must match AcmVerticalAlign, because the backend converts by name with
    /// Enum.Parse and throws ArgumentException on a name that is not found.
    /// </summary>
    public enum TableCellVerticalAlign
    {
        Top,
        Middle,
        Bottom
    }
}
