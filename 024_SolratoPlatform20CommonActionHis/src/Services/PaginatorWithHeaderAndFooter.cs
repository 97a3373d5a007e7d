/*
 * Prints an action-history view model as a paginated FlowDocument with a footer on every page and
 * a redrawn table header. One Print overload turns a landscape flag into page sizes and 1–1.3 cm
 * margins. The other builds the document, lets the view model fill it and return a HeaderInfo,
 * optionally renders it off screen, shows a PrintDialog and prints through
 * PaginatorWithFooterAndRepeatingTableHeader. That paginator wraps the document's own paginator
 * and limits it to the chosen page range. To each page it adds a title, the print time, a page
 * counter, and on pages after the first a header drawn from HeaderInfo's columns, padding and
 * brushes.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using Solrato.Platform20.Common.Print;

namespace Solrato.Platform20.Common.ActionHistory.Services
{
    public class ColumnHeaderInfo
    {
        public double Width { get; set; }
        public string Title { get; set; }
    }

    public class HeaderInfo
    {
        public HeaderInfo()
        {
            ColumnHeaders = new System.Collections.Generic.List<ColumnHeaderInfo>();
        }

        public System.Collections.Generic.List<ColumnHeaderInfo> ColumnHeaders { get; }

        public Thickness PagePadding { get; set; }

        public Thickness CellPadding { get; set; }

        public Brush Background { get; set; }

        public Brush BorderBrush { get; set; }
    }

    public static class ActionHistoryPrintFactory
    {
        public static void Print(ViewModels.ActionHistoryViewModel objectToPrint,
            string title,
            double pageWidth,
            double pageHeight,
            Thickness padding)
        {
            // Setting ColumnWidth to the page width with no gap keeps the flow document to a
            // single column per page.
            var doc = new FlowDocument
            {
                PageWidth = pageWidth,
                PageHeight = pageHeight,
                PagePadding = padding,
                ColumnWidth = pageWidth,
                ColumnGap = 0
            };
            // The view model fills the document and returns the header layout that the paginator
            // repeats.
            var headerInfo = objectToPrint.AddFlowDocumentBlock(doc);

            if (objectToPrint.IsRenderBeforePrintNeeded)
            {
                PrintFactory.RenderFlowDocOffScreen(doc);
            }

            // Orientation follows only the passed dimensions: wider than tall means landscape.
            var orientation = pageWidth > pageHeight ? System.Printing.PageOrientation.Landscape : System.Printing.PageOrientation.Portrait;
            var printDialog = new PrintDialog()
            {
                PrintTicket = {PageOrientation = orientation},
                UserPageRangeEnabled = true,
                CurrentPageEnabled = false,
                SelectedPagesEnabled = false,
            };
            var dialogResult = printDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so both cancel (false) and null end the call
            // without printing.
            if (dialogResult != true)
            {
                return;
            }

            try
            {
                // A page range is passed only when the user picked specific pages. Otherwise the
                // paginator prints every page.
                var paginator = new PaginatorWithFooterAndRepeatingTableHeader(doc, title, headerInfo,
                    printDialog.PageRangeSelection == PageRangeSelection.UserPages
                        ? printDialog.PageRange
                        : null);
                printDialog.PrintDocument(paginator, string.Empty);
            }
            catch (Exception e)
            {
                // Any failure while paginating or printing is rethrown as a PrintFactoryException
                // that wraps the original.
                throw new Resources.Exceptions.PrintFactoryException(e, "Failed to print file. It could be that the file is open.");
            }
        }

        /// <summary>
        /// The two sizes are swapped on the way to the other overload. With landscape true, width
        /// is 20.7 cm and height is 29.7 cm, so pageWidth becomes 29.7 cm and the page prints
        /// landscape. With landscape false, pageWidth becomes 20.7 cm and the page prints portrait.
        /// </summary>
        public static void Print(ViewModels.ActionHistoryViewModel objectToPrint,
            string title, bool landscape)
        {
            Common.Services.BusyMouseCursor.Show();

            double width = 0.0;
            double height = 0.0;

            var lengthConverter = new LengthConverter();
            // LengthConverter turns centimetre strings into WPF device-independent units of 1/96
            // inch, about 37.8 per cm. The result is boxed as object, hence the casts.
            var top = lengthConverter.ConvertFromInvariantString("1.3cm");
            var left = lengthConverter.ConvertFromInvariantString("1cm");
            var right = lengthConverter.ConvertFromInvariantString("1cm");
            var bottom = lengthConverter.ConvertFromInvariantString("1cm");
            var padding = new Thickness((double) left, (double) top, (double) right, (double) bottom);

            var landScapeWith = lengthConverter.ConvertFromInvariantString("20.7cm");
            var landScapeHeight = lengthConverter.ConvertFromInvariantString("29.7cm");

            if (landScapeWith != null && landScapeHeight != null)
            {
                width = landscape ? (double) landScapeWith : (double) landScapeHeight;
            }

            if (landScapeHeight != null && landScapeWith != null)
            {
                height = landscape ? (double) landScapeHeight : (double) landScapeWith;
            }

            Print(objectToPrint, title, height, width, padding);
        }
    }

    class PaginatorWithFooterAndRepeatingTableHeader : DocumentPaginator
    {
        private readonly DocumentPaginator _paginator;
        private readonly string _title;
        private readonly HeaderInfo _headerInfo;
        private readonly PageRange? _pageRange;
        /// <summary>
        /// The time is captured once at construction, so every page shows the same print time.
        /// </summary>
        private readonly string _dateTime;

        public PaginatorWithFooterAndRepeatingTableHeader(FlowDocument document, string title, HeaderInfo headerInfo,
            PageRange? pageRange = null)
        {
            _paginator = ((IDocumentPaginatorSource) document).DocumentPaginator;
            _title = title;
            _headerInfo = headerInfo;
            _pageRange = pageRange;
            _dateTime = System.DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);

        }

        public override bool IsPageCountValid => _paginator.IsPageCountValid;

        /// <summary>
        /// Worked example: for a range of 3–10 on a 6-page document, the count is min(10,6) − 3 + 1
        /// = 4. A range starting at page 8, or a reversed range, gives 0.
        /// </summary>
        public override int PageCount
        {
            get
            {
                if (!_pageRange.HasValue)
                    return _paginator.PageCount;

                if (_pageRange.Value.PageFrom > _paginator.PageCount)
                    return 0;

                if (_pageRange.Value.PageFrom > _pageRange.Value.PageTo)
                    return 0;

                return (Math.Min(_pageRange.Value.PageTo, _paginator.PageCount) - _pageRange.Value.PageFrom) + 1;
            }
        }


        public override Size PageSize
        {
            get => _paginator.PageSize;
            set => _paginator.PageSize = value;
        }

        public override IDocumentPaginatorSource Source => _paginator.Source;

        /// <summary>
        /// Maps the printed-page index to a document page by adding PageFrom − 1. For example, with
        /// a range starting at 3, printed index 0 becomes document index 2.
        /// </summary>
        public override DocumentPage GetPage(int pageIndexAmongPrintedPages)
        {
            var pageIndex = pageIndexAmongPrintedPages +
                            (_pageRange.HasValue ? _pageRange.Value.PageFrom - 1 : 0);

            var page = _paginator.GetPage(pageIndex);

            var container = new ContainerVisual();
            container.Children.Add(page.Visual);

            var typeface = new Typeface("#Mimera Aktiv");
            const double fontSize = 12.0;

            var footer = new DrawingVisual();
            using (var context = footer.RenderOpen())
            {
                var pixelsPerDip = VisualTreeHelper.GetDpi(footer).PixelsPerDip;
                var formattedText = new FormattedText(
                    _title,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    fontSize,
                    Brushes.Black,
                    pixelsPerDip);

                // The title is drawn 55 units above the page bottom at x 60, and the print time 40
                // units above the bottom.
                context.DrawText(formattedText, new Point(60, page.Size.Height - 55));

                formattedText = new FormattedText(
                    "Printed: " + _dateTime,
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    fontSize,
                    Brushes.Black,
                    pixelsPerDip);

                context.DrawText(formattedText, new Point(60, page.Size.Height - 40));
            }

            container.Children.Add(footer);
            // The header is skipped only for document page 0, which holds the table's own header.
            // When a range starts later, its first printed page does get the drawn header.
            if (pageIndex != 0)
            {
                GetTableHeader(container, page);
            }
            var footer2 = new DrawingVisual();
            // Forces full pagination so PageCount is valid. The "Page X of Y" text uses document
            // page numbers and the document total, not the selected range.
            _paginator.ComputePageCount();
            using (var context = footer2.RenderOpen())
            {
                var pixelsPerDip = VisualTreeHelper.GetDpi(footer2).PixelsPerDip;
                var formattedText = new FormattedText(
                    $"Page {pageIndex+1} of {_paginator.PageCount}",
                    CultureInfo.CurrentCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    fontSize,
                    Brushes.Black,
                    pixelsPerDip);

                context.DrawText(formattedText, new Point(page.Size.Width - 130, page.Size.Height - 40));
            }

            container.Children.Add(footer2);
            
            // The new page keeps the original size, with both the bleed box and the content box
            // set to the full page.
            return new DocumentPage(
                container,
                page.Size,
                new Rect(new Point(0, 0), page.Size), 
                new Rect(new Point(0, 0), page.Size));
        }

        /// <summary>
        /// Draws one bordered, shaded rectangle 35 units high per column starting at y 35, with a
        /// bold 10-point title at y 40. The x position starts 11 units left of the content box plus
        /// page padding and advances by each column's width.
        /// </summary>
        private void GetTableHeader(ContainerVisual visualCollection, DocumentPage page)
        {
            var typeFace = new Typeface(PrintFactory.FontFamily,
                FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
            var drawingVisual = new DrawingVisual();
            using (var context = drawingVisual.RenderOpen())
            {
                var pixelsPerDip = VisualTreeHelper.GetDpi(drawingVisual).PixelsPerDip;
                var rowHeight = 35.0;
                var columnSpace = 11;
                double fontSize = 10;

                var left = page.ContentBox.Left + _headerInfo.PagePadding.Left - columnSpace;
                var top = 35;
                foreach (var col in _headerInfo.ColumnHeaders)
                {
                    var formattedText = new FormattedText(
                        col.Title,
                        System.Threading.Thread.CurrentThread.CurrentCulture,
                        FlowDirection.LeftToRight,
                        typeFace,
                        fontSize,
                        Brushes.Black,
                        pixelsPerDip);

                    var colWidth = col.Width;
                    if (col == _headerInfo.ColumnHeaders.Last())
                    {
                        // The last cell stretches to the content edge. For example, with left at
                        // 400 and a content width of 700, it is 311 wide.
                        colWidth = page.ContentBox.Width - left + columnSpace;
                    }

                    context.DrawRectangle(_headerInfo.Background,
                        new Pen(_headerInfo.BorderBrush, 0.5),
                        new Rect(left,
                            top,
                            colWidth,
                            rowHeight));

                    context.DrawText(formattedText, new Point(left + _headerInfo.CellPadding.Left, 40));

                    // Skipping NaN widths keeps one undefined width from turning every later x
                    // position into NaN.
                    if (!double.IsNaN(col.Width))
                        left += col.Width;
                }
            }

            visualCollection.Children.Add(drawingVisual);
        }
    }
}
