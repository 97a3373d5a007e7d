using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Print
{
    /// <summary>
    /// Document paginator with footer
    /// </summary>
    internal class PaginatorWithFooter : DocumentPaginator
    {
        readonly DocumentPaginator _paginator;
        readonly string _title;
        readonly PageRange? _pageRange;
        readonly string _dateTime;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaginatorWithFooter"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="title">The document's title.</param>
        /// <param name="pageRange">Optional select pages for print.</param>
        public PaginatorWithFooter(IDocumentPaginatorSource document, string title, PageRange? pageRange = null)
        {
            _paginator = document.DocumentPaginator;
            _title = title;
            _pageRange = pageRange;
            // The print time is captured once here, so every page of one print job shows the same
            // timestamp.
            _dateTime = DateTime.Now.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// When overridden in a derived class, gets a value indicating whether <see cref="P:System.Windows.Documents.DocumentPaginator.PageCount" /> is the total number of pages.
        /// </summary>
        public override bool IsPageCountValid => _paginator.IsPageCountValid;

        /// <summary>
        /// When overridden in a derived class, gets a count of the number of pages that are currently formatted.
        /// </summary>
        public override int PageCount
        {
            get
            {
                if (!_pageRange.HasValue)
                {
                    return _paginator.PageCount;
                }
                else
                {
                    // A range that starts past the last formatted page yields no pages instead of
                    // asking the wrapped paginator for pages it does not have.
                    if (_pageRange.Value.PageFrom > _paginator.PageCount)
                    {
                        return 0;
                    }
                    // An inverted range such as 5 to 3 prints nothing instead of returning a
                    // negative count.
                    if (_pageRange.Value.PageFrom > _pageRange.Value.PageTo)
                    {
                        return 0;
                    }
                    // Both ends are inclusive: 3 to 5 gives 5 - 3 + 1 = 3 pages. PageTo is
                    // clamped to the wrapped page count.
                    return Math.Min(_pageRange.Value.PageTo, _paginator.PageCount) - _pageRange.Value.PageFrom + 1;
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets or sets the suggested width and height of each page.
        /// </summary>
        public override Size PageSize
        {
            get => _paginator.PageSize;
            set => _paginator.PageSize = value;
        }

        /// <summary>
        /// When overridden in a derived class, gets the document content to be paginated.
        /// </summary>
        public override IDocumentPaginatorSource Source => _paginator.Source;

        /// <summary>
        /// When overridden in a derived class, gets the object that contains the document page for the specified page number.
        /// </summary>
        /// <param name="pageIndexAmongPrintedPages">Zero-based index among the printed pages.</param>
        /// <returns>
        /// The object that contains the specified document page.
        /// </returns>
        public override DocumentPage GetPage(int pageIndexAmongPrintedPages)
        {
            // PageRange.PageFrom is one-based and the wrapped paginator is zero-based, so the
            // offset is PageFrom - 1. With a range of 3 to 5, printed index 0 maps to real index
            // 2, which is page 3.
            var realPageIndex = pageIndexAmongPrintedPages + (_pageRange.HasValue ? _pageRange.Value.PageFrom - 1 : 0);
            var page = _paginator.GetPage(realPageIndex);

            ContainerVisual newPage = new ContainerVisual();
            // The original page visual goes in first so the footer visuals added after it are
            // drawn on top.
            newPage.Children.Add(page.Visual);

            var typeface = new Typeface("#Mimera Aktiv");

            DrawingVisual title = new DrawingVisual();
            using (DrawingContext drawingContext = title.RenderOpen())
            {
                var pixelsPerDip = VisualTreeHelper.GetDpi(title).PixelsPerDip;
                var formattedTitleText = new FormattedText(_title, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, 12, Brushes.Black, pixelsPerDip);
                // The footer is placed relative to the page bottom: the title sits 55 units up and
                // the print time 40 units up, both 60 units from the left edge.
                drawingContext.DrawText(formattedTitleText, new Point(60, page.Size.Height - 55));

                formattedTitleText = new FormattedText("Printed: " + _dateTime, CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, 12, Brushes.Black, pixelsPerDip);
                drawingContext.DrawText(formattedTitleText, new Point(60, page.Size.Height - 40));
            }

            newPage.Children.Add(title);

            DrawingVisual number = new DrawingVisual();
            // Forces full pagination so the "of N" total below is the whole document's page count,
            // not just the pages formatted so far.
            _paginator.ComputePageCount();
            using (DrawingContext drawingContext = number.RenderOpen())
            {
                var pixelsPerDip = VisualTreeHelper.GetDpi(number).PixelsPerDip;
                // The page number is the real document page, not the position within the printed
                // range, so printing pages 3 to 5 still shows "Page 3 of N".
                var formattedText = new FormattedText(string.Format(CultureInfo.CurrentCulture, "Page {0} of {1}", realPageIndex + 1, _paginator.PageCount), CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, typeface, 12, Brushes.Black, pixelsPerDip);
                drawingContext.DrawText(formattedText, new Point(page.Size.Width - 130, page.Size.Height - 40));
            }
            newPage.Children.Add(number);

            // Bleed and content boxes are both the full page, so the footer drawn near the bottom
            // edge is not clipped.
            var documentPage = new DocumentPage(newPage, page.Size, new Rect(new Point(0, 0), page.Size), new Rect(new Point(0, 0), page.Size));

            return documentPage;
        }
    }
}
