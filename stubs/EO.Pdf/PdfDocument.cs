// Stand-in for the unserved EO.Pdf library: a document of pages that saves itself as a PDF 1.4 file.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using EO.Pdf.Contents;
using EO.Pdf.Drawing;

namespace EO.Pdf
{
    public class PdfDocument
    {
        public PdfDocument()
        {
        }

        /// <summary>Opens an existing PDF file, which this stand-in cannot read.</summary>
        public PdfDocument(Stream stream)
        {
            // EO.Pdf's own constructor loads the existing PDF from the stream so its pages can be
            // read or changed; in this stub every call throws instead.
            throw new NotSupportedException("The EO.Pdf stand-in only writes PDF files.");
        }

        /// <summary>Text uses the PDF standard fonts, which are never embedded.</summary>
        public bool EmbedFont { get; set; }

        public PdfDocumentInfo Info { get; } = new PdfDocumentInfo();

        public List<PdfPage> Pages { get; } = new List<PdfPage>();

        /// <summary>Writes the document to the stream and leaves the stream open.</summary>
        public void Save(Stream stream)
        {
            var writer = new PdfFileWriter();
            var kids = string.Join(" ", Pages.Select(p => writer.WritePage(p) + " 0 R"));
            writer.Save(stream, $"<< /Type /Pages /Kids [{kids}] /Count {Pages.Count} >>",
                $"<< /Producer (EO.Pdf stand-in) /Author {PdfFileWriter.Text(Info.Author)} /Title {PdfFileWriter.Text(Info.Title)} >>");
        }
    }

    public class PdfDocumentInfo
    {
        public string Author { get; set; }
        public string Title { get; set; }
    }

    public class PdfPage
    {
        private readonly PdfDocument _doc;

        internal PdfPage(PdfDocument doc, SizeF size)
        {
            _doc = doc;
            Size = size;
        }

        public int Index => _doc.Pages.IndexOf(this);

        /// <summary>Page size in inches.</summary>
        public SizeF Size { get; }

        public List<PdfContent> Contents { get; } = new List<PdfContent>();
    }

    /// <summary>Numbers the objects of one PDF file and writes them with their cross-reference table.</summary>
    internal class PdfFileWriter
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        // Objects 1 (catalog), 2 (page tree) and 3 (info) are filled in by Save.
        private readonly List<byte[]> _objects = new List<byte[]> { null, null, null };
        private readonly Dictionary<string, int> _fonts = new Dictionary<string, int>();
        private readonly SortedSet<int> _pageFonts = new SortedSet<int>();
        private readonly List<int> _pageImages = new List<int>();

        /// <summary>Content stream operators of the page being written.</summary>
        internal StringBuilder Ops;

        internal static string N(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);

        internal static string Rgb(Color c) => $"{N(c.R / 255f)} {N(c.G / 255f)} {N(c.B / 255f)}";

        internal static string Literal(string s) => "(" + s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", "\\r") + ")";

        /// <summary>A text string as UTF-16BE hex, which holds any character.</summary>
        internal static string Text(string s) =>
            "<FEFF" + string.Concat(Encoding.BigEndianUnicode.GetBytes(s ?? "").Select(b => b.ToString("X2"))) + ">";

        private int Add(string dict, byte[] stream = null)
        {
            _objects.Add(Object(dict, stream));
            return _objects.Count;
        }

        /// <summary>A stream object's dictionary is passed without its closing "&gt;&gt;".</summary>
        private static byte[] Object(string dict, byte[] stream)
        {
            if (stream == null)
                return Latin1.GetBytes(dict);
            var ms = new MemoryStream();
            var head = Latin1.GetBytes(dict + $" /Length {stream.Length} >>\nstream\n");
            ms.Write(head, 0, head.Length);
            ms.Write(stream, 0, stream.Length);
            var tail = Latin1.GetBytes("\nendstream");
            ms.Write(tail, 0, tail.Length);
            return ms.ToArray();
        }

        /// <summary>Resource name of a standard font, shared by all pages.</summary>
        internal string Font(PdfFont font)
        {
            if (!_fonts.TryGetValue(font.BaseFont, out var n))
                _fonts[font.BaseFont] = n = Add($"<< /Type /Font /Subtype /Type1 /BaseFont /{font.BaseFont} /Encoding /WinAnsiEncoding >>");
            _pageFonts.Add(n);
            return "/F" + n;
        }

        internal string Image(byte[] jpeg, int width, int height)
        {
            var n = Add($"<< /Type /XObject /Subtype /Image /Width {width} /Height {height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode", jpeg);
            _pageImages.Add(n);
            return "/Im" + n;
        }

        internal int WritePage(PdfPage page)
        {
            Ops = new StringBuilder();
            _pageFonts.Clear();
            _pageImages.Clear();
            foreach (var content in page.Contents)
                content.Write(this);
            var contents = Add("<<", Latin1.GetBytes(Ops.ToString()));
            var fonts = string.Concat(_pageFonts.Select(n => $" /F{n} {n} 0 R"));
            var images = string.Concat(_pageImages.Select(n => $" /Im{n} {n} 0 R"));
            return Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {N(page.Size.Width * 72)} {N(page.Size.Height * 72)}] " +
                       $"/Resources << /Font <<{fonts} >> /XObject <<{images} >> >> /Contents {contents} 0 R >>");
        }

        internal void Save(Stream stream, string pageTree, string info)
        {
            _objects[0] = Latin1.GetBytes("<< /Type /Catalog /Pages 2 0 R >>");
            _objects[1] = Latin1.GetBytes(pageTree);
            _objects[2] = Latin1.GetBytes(info);
            var ms = new MemoryStream();
            void Write(string s) { var b = Latin1.GetBytes(s); ms.Write(b, 0, b.Length); }
            Write("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");
            var xref = new StringBuilder($"xref\n0 {_objects.Count + 1}\n0000000000 65535 f \n");
            for (int i = 0; i < _objects.Count; i++)
            {
                xref.Append(ms.Position.ToString("D10")).Append(" 00000 n \n");
                Write($"{i + 1} 0 obj\n");
                ms.Write(_objects[i], 0, _objects[i].Length);
                Write("\nendobj\n");
            }
            var start = ms.Position;
            Write(xref + $"trailer\n<< /Size {_objects.Count + 1} /Root 1 0 R /Info 3 0 R >>\nstartxref\n{start}\n%%EOF\n");
            ms.WriteTo(stream);
        }
    }
}
