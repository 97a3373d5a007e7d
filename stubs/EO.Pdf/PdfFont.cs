// Stand-in for the unserved EO.Pdf library: fonts mapped onto the PDF standard Type 1 fonts.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;

namespace EO.Pdf.Drawing
{
    /// <summary>
    /// Courier-like names map to Courier, Times/serif names to Times, all others (Arial, ...) to Helvetica.
    /// Text is written in WinAnsi encoding; characters it lacks become '?'.
    /// </summary>
    public class PdfFont
    {
        private static readonly Encoding WinAnsi = Encoding.GetEncoding(1252);

        // Advance widths (1/1000 em) of characters 32..126 in Helvetica and Helvetica-Bold; Times is measured
        // with them too (it is narrower, so lines never overflow), other characters count as 556.
        private static readonly short[] Regular =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278, 556, 556, 556, 556,
            556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556, 1015, 667, 667, 722, 722, 667, 611, 778,
            722, 278, 500, 667, 556, 833, 722, 778, 667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278,
            278, 278, 469, 556, 333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };

        private static readonly short[] Bold =
        {
            278, 333, 474, 556, 556, 889, 722, 238, 333, 333, 389, 584, 278, 333, 278, 278, 556, 556, 556, 556,
            556, 556, 556, 556, 556, 556, 333, 333, 584, 584, 584, 611, 975, 722, 722, 722, 722, 667, 611, 778,
            722, 278, 556, 722, 611, 833, 722, 778, 667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 333,
            278, 333, 584, 556, 333, 556, 611, 556, 611, 556, 333, 611, 611, 278, 278, 556, 278, 889, 611, 611,
            611, 611, 389, 556, 333, 611, 556, 778, 556, 556, 500, 389, 280, 389, 584
        };

        private readonly short[] _widths;

        public PdfFont(string name, float size, FontStyle style)
        {
            Size = size;
            bool bold = (style & FontStyle.Bold) != 0, italic = (style & FontStyle.Italic) != 0;
            var n = (name ?? "").ToLowerInvariant();
            _widths = bold ? Bold : Regular;
            if (n.Contains("courier") || n.Contains("mono") || n.Contains("consol"))
            {
                _widths = null;
                BaseFont = "Courier" + (bold ? italic ? "-BoldOblique" : "-Bold" : italic ? "-Oblique" : "");
            }
            else if (n.Contains("times") || n.Contains("serif") && !n.Contains("sans"))
                BaseFont = bold ? italic ? "Times-BoldItalic" : "Times-Bold" : italic ? "Times-Italic" : "Times-Roman";
            else
                BaseFont = "Helvetica" + (bold ? italic ? "-BoldOblique" : "-Bold" : italic ? "-Oblique" : "");
        }

        /// <summary>Size in points.</summary>
        internal float Size { get; }

        internal string BaseFont { get; }

        /// <summary>The text as WinAnsi codes, one char per byte.</summary>
        internal string Encode(string text) => new string(WinAnsi.GetBytes(text).Select(b => (char)b).ToArray());

        /// <summary>Width of the text in points.</summary>
        internal float Width(string text) =>
            Encode(text).Sum(c => _widths == null ? 600 : c >= 32 && c <= 126 ? _widths[c - 32] : 556) * Size / 1000f;

        /// <summary>Breaks the text into lines at its line breaks and between words so each fits the width (points);
        /// a word wider than the width stands alone on its line.</summary>
        internal IEnumerable<string> Wrap(string text, float width)
        {
            foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    var next = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Width(next) > width)
                    {
                        yield return line;
                        next = word;
                    }
                    line = next;
                }
                yield return line;
            }
        }
    }
}
