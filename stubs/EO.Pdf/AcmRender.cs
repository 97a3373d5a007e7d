// Stand-in for the unserved EO.Pdf library: flows Acm contents down the pages of a document.
using System.Drawing;
using EO.Pdf.Contents;
using EO.Pdf.Drawing;

namespace EO.Pdf.Acm
{
    /// <summary>Page size and margins in inches.</summary>
    public class AcmPageLayout
    {
        public AcmPageLayout(SizeF pageSize, AcmPadding defaultMargins)
        {
            PageSize = pageSize;
            DefaultMargins = defaultMargins;
        }

        public SizeF PageSize { get; }
        public AcmPadding DefaultMargins { get; }
    }

    /// <summary>
    /// Lays contents out one below the other inside the margins, starting a new page when the next piece
    /// does not fit. Each Render call continues where the previous one ended.
    /// </summary>
    public class AcmRender
    {
        private readonly PdfDocument _doc;
        private readonly AcmPageLayout _layout;
        private PdfPage _page;
        // Fixed: placed at a given position, no page breaks. Measuring: nothing is drawn.
        private bool _fixed, _measuring;

        /// <summary>The flow position in inches from the top of the current page.</summary>
        internal float Y;

        public AcmRender(PdfDocument doc) : this(doc, new AcmPageLayout(new SizeF(8.5f, 11f), new AcmPadding(1f)))
        {
        }

        public AcmRender(PdfDocument doc, AcmPageLayout layout)
        {
            _doc = doc;
            _layout = layout;
        }

        internal AcmPadding Margins => _layout.DefaultMargins;

        public void Render(params AcmContent[] contents)
        {
            foreach (var content in contents)
                content.Place(this, Margins.Left, _layout.PageSize.Width - Margins.Left - Margins.Right, AcmHorizontalAlign.Left);
        }

        internal void NewPage()
        {
            _page = new PdfPage(_doc, _layout.PageSize);
            _doc.Pages.Add(_page);
            Y = Margins.Top;
        }

        /// <summary>Moves to a new page when the next height does not fit below the flow position,
        /// unless the page is still empty.</summary>
        internal void EnsureSpace(float height)
        {
            if (!_fixed && (_page == null || Y + height > _layout.PageSize.Height - Margins.Bottom && Y > Margins.Top))
                NewPage();
        }

        /// <summary>Places the content with its top at the given position, outside the flow; returns its height.</summary>
        internal float Run(AcmContent content, float x, float top, float width, AcmHorizontalAlign align, bool measure)
        {
            float y = Y;
            bool wasFixed = _fixed, wasMeasuring = _measuring;
            Y = top;
            _fixed = true;
            _measuring |= measure;
            content.Place(this, x, width, align);
            var height = Y - top;
            Y = y;
            _fixed = wasFixed;
            _measuring = wasMeasuring;
            return height;
        }

        internal void Text(float x, float baseline, PdfFont font, Color color, string text)
        {
            if (!_measuring)
                _page.Contents.Add(new PdfTextLayer { Font = font, NonStrokingColor = color, Contents = { new PdfTextContent(text) { Offset = Point(x, baseline) } } });
        }

        /// <summary>A rectangle (inches from the page's top-left) filled with a colour or a JPEG image.</summary>
        internal void Box(float x, float top, float width, float height, Color fill, byte[] jpeg = null, int pixelWidth = 0, int pixelHeight = 0)
        {
            if (!_measuring && (jpeg != null || fill.A != 0))
                _page.Contents.Add(new PdfBoxContent(new RectangleF(Point(x, top + height), new SizeF(width * 72, height * 72)), fill, jpeg, pixelWidth, pixelHeight));
        }

        private PointF Point(float x, float y) => new PointF(x * 72, (_layout.PageSize.Height - y) * 72);
    }
}
