// Stand-in for the unserved EO.Pdf library: the Acm contents (text, blocks, tables, images, page breaks).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using EO.Pdf.Drawing;

namespace EO.Pdf.Acm
{
    public enum AcmHorizontalAlign
    {
        Left,
        Center,
        Right
    }

    public enum AcmVerticalAlign
    {
        Top,
        Middle,
        Bottom
    }

    /// <summary>Inches.</summary>
    public class AcmPadding
    {
        public AcmPadding(float all) : this(all, all, all, all)
        {
        }

        public AcmPadding(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public float Left { get; }
        public float Top { get; }
        public float Right { get; }
        public float Bottom { get; }
    }

    /// <summary>Lengths in inches, font size in points. An unset HorizontalAlign follows the parent.</summary>
    public class AcmStyle
    {
        public AcmHorizontalAlign? HorizontalAlign { get; set; }
        public AcmVerticalAlign VerticalAlign { get; set; }
        /// <summary>Setting Left or Top positions a block from the top-left of the content area, outside the flow.</summary>
        public float? Left { get; set; }
        public float? Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public AcmPadding Padding { get; set; } = new AcmPadding(0);
        public Color BackgroundColor { get; set; }
        public Color ForegroundColor { get; set; }
        public string FontName { get; set; } = "Times New Roman";
        public float FontSize { get; set; } = 12;
        public FontStyle FontStyle { get; set; }
    }

    public abstract class AcmContent
    {
        public AcmStyle Style { get; } = new AcmStyle();

        /// <summary>Places the content at the render's flow position within x..x+width and moves the flow below it.</summary>
        internal abstract void Place(AcmRender r, float x, float width, AcmHorizontalAlign align);

        internal static float Shift(AcmHorizontalAlign align, float room) =>
            align == AcmHorizontalAlign.Center ? room / 2 : align == AcmHorizontalAlign.Right ? room : 0;
    }

    /// <summary>Text wrapped to the width; OffsetX/OffsetY move where it is drawn, not the flow.</summary>
    public class AcmText : AcmContent
    {
        private readonly string _text;

        public AcmText(string text)
        {
            _text = text ?? "";
        }

        internal override void Place(AcmRender r, float x, float width, AcmHorizontalAlign align)
        {
            var font = new PdfFont(Style.FontName, Style.FontSize, Style.FontStyle);
            var lineHeight = font.Size * 1.2f / 72;
            foreach (var line in font.Wrap(_text, width * 72))
            {
                r.EnsureSpace(lineHeight);
                r.Text(x + Shift(Style.HorizontalAlign ?? align, width - font.Width(line) / 72) + Style.OffsetX,
                    r.Y + font.Size / 72 + Style.OffsetY, font, Style.ForegroundColor, line);
                r.Y += lineHeight;
            }
        }
    }

    /// <summary>An empty paragraph: one blank line.</summary>
    public class AcmParagraph : AcmContent
    {
        internal override void Place(AcmRender r, float x, float width, AcmHorizontalAlign align)
        {
            var height = Style.FontSize * 1.2f / 72;
            r.EnsureSpace(height);
            r.Y += height;
        }
    }

    public class AcmBlock : AcmContent
    {
        public AcmBlock(params AcmContent[] children)
        {
            Children.AddRange(children);
        }

        public List<AcmContent> Children { get; } = new List<AcmContent>();

        internal override void Place(AcmRender r, float x, float width, AcmHorizontalAlign align)
        {
            var a = Style.HorizontalAlign ?? align;
            if (Style.Left == null && Style.Top == null)
            {
                foreach (var child in Children)
                    child.Place(r, x, width, a);
                return;
            }
            r.EnsureSpace(0);
            float left = Style.Left ?? 0, top = Style.Top ?? 0;
            foreach (var child in Children)
                r.Run(child, r.Margins.Left + left, r.Margins.Top + top, width - left, a, false);
        }
    }

    public class AcmPageBreak : AcmContent
    {
        internal override void Place(AcmRender r, float x, float width, AcmHorizontalAlign align) => r.NewPage();
    }

    /// <summary>The image is taken over (as JPEG on white) when created; Style.Width/Height give its size.</summary>
    public class AcmImage : AcmContent
    {
        private readonly byte[] _jpeg;
        private readonly int _pixelWidth, _pixelHeight;

        public AcmImage(Image image)
        {
            _pixelWidth = image.Width;
            _pixelHeight = image.Height;
            using (var bitmap = new Bitmap(_pixelWidth, _pixelHeight))
            {
                using (var g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.DrawImage(image, 0, 0, _pixelWidth, _pixelHeight);
                }
                var ms = new MemoryStream();
                bitmap.Save(ms, ImageFormat.Jpeg);
                _jpeg = ms.ToArray();
            }
        }

        internal override void Place(AcmRender r, float x, float width, AcmHorizontalAlign align)
        {
            r.EnsureSpace(Style.Height);
            r.Box(x + Shift(Style.HorizontalAlign ?? align, width - Style.Width), r.Y, Style.Width, Style.Height, Color.Empty, _jpeg, _pixelWidth, _pixelHeight);
            r.Y += Style.Height;
        }
    }

    /// <summary>Rows are as high as their tallest cell (at least the cell's Style.Height) and never split across pages.</summary>
    public class AcmTable : AcmContent
    {
        private readonly float[] _columnWidths;

        public AcmTable(params float[] columnWidths)
        {
            _columnWidths = columnWidths;
        }

        public List<AcmTableRow> Rows { get; } = new List<AcmTableRow>();

        internal override void Place(AcmRender r, float x, float width, AcmHorizontalAlign align)
        {
            foreach (var row in Rows)
            {
                var inner = new float[row.Cells.Count];
                float height = 0;
                for (int i = 0; i < inner.Length; i++)
                {
                    var s = row.Cells[i].Style;
                    inner[i] = r.Run(row.Cells[i], 0, 0, _columnWidths[i] - s.Padding.Left - s.Padding.Right, align, true);
                    height = Math.Max(height, Math.Max(s.Height, inner[i] + s.Padding.Top + s.Padding.Bottom));
                }
                r.EnsureSpace(height);
                var cellX = x;
                for (int i = 0; i < inner.Length; i++)
                {
                    var s = row.Cells[i].Style;
                    r.Box(cellX, r.Y, _columnWidths[i], height, s.BackgroundColor);
                    var room = height - s.Padding.Top - s.Padding.Bottom - inner[i];
                    var dy = s.Padding.Top + (s.VerticalAlign == AcmVerticalAlign.Middle ? room / 2 : s.VerticalAlign == AcmVerticalAlign.Bottom ? room : 0);
                    r.Run(row.Cells[i], cellX + s.Padding.Left, r.Y + dy, _columnWidths[i] - s.Padding.Left - s.Padding.Right, align, false);
                    cellX += _columnWidths[i];
                }
                r.Y += height;
            }
        }
    }

    public class AcmTableRow
    {
        public List<AcmTableCell> Cells { get; } = new List<AcmTableCell>();
    }

    public class AcmTableCell : AcmBlock
    {
        public AcmTableCell(AcmContent content) : base(content)
        {
        }
    }
}
