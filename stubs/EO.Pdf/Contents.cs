// Stand-in for the unserved EO.Pdf library: page contents written as PDF content stream operators.
using System.Collections.Generic;
using System.Drawing;
using EO.Pdf.Drawing;
using static EO.Pdf.PdfFileWriter;

namespace EO.Pdf.Contents
{
    public abstract class PdfContent
    {
        internal abstract void Write(PdfFileWriter w);
    }

    public enum PdfTextPositionMode
    {
        FromTextStart
    }

    /// <summary>Text lines of one font and colour.</summary>
    public class PdfTextLayer : PdfContent
    {
        public Color NonStrokingColor { get; set; }
        public PdfFont Font { get; set; }
        public List<PdfTextContent> Contents { get; } = new List<PdfTextContent>();

        internal override void Write(PdfFileWriter w)
        {
            w.Ops.Append($"BT {w.Font(Font)} {N(Font.Size)} Tf {Rgb(NonStrokingColor)} rg\n");
            foreach (var text in Contents)
                w.Ops.Append($"1 0 0 1 {N(text.Offset.X)} {N(text.Offset.Y)} Tm {Literal(Font.Encode(text.Text))} Tj\n");
            w.Ops.Append("ET\n");
        }
    }

    public class PdfTextContent
    {
        public PdfTextContent(string text)
        {
            Text = text ?? "";
        }

        public string Text { get; }
        public PdfTextPositionMode PositionMode { get; set; }

        /// <summary>Start of the baseline in points from the bottom-left corner of the page.</summary>
        public PointF Offset { get; set; }
    }

    /// <summary>A filled rectangle, or a JPEG image drawn into the rectangle (points, bottom-left origin).</summary>
    internal class PdfBoxContent : PdfContent
    {
        private readonly RectangleF _box;
        private readonly Color _fill;
        private readonly byte[] _jpeg;
        private readonly int _pixelWidth, _pixelHeight;

        internal PdfBoxContent(RectangleF box, Color fill, byte[] jpeg, int pixelWidth, int pixelHeight)
        {
            _box = box;
            _fill = fill;
            _jpeg = jpeg;
            _pixelWidth = pixelWidth;
            _pixelHeight = pixelHeight;
        }

        internal override void Write(PdfFileWriter w)
        {
            var rect = $"{N(_box.X)} {N(_box.Y)} {N(_box.Width)} {N(_box.Height)}";
            w.Ops.Append(_jpeg == null
                ? $"q {Rgb(_fill)} rg {rect} re f Q\n"
                : $"q {N(_box.Width)} 0 0 {N(_box.Height)} {N(_box.X)} {N(_box.Y)} cm {w.Image(_jpeg, _pixelWidth, _pixelHeight)} Do Q\n");
        }
    }
}
