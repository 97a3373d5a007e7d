/*
 * Builds WPF flow-document pieces for printed reports and prints them. Small factories return new
 * sections, paragraphs, tables and cells with a common font, padding and grey borders.
 * BuildRunInformationBlock and BuildImmobilizationResultBlock combine these factories to turn the
 * two data types into page-breaking sections holding a table. GetPictureBlock snapshots an element
 * found in the main window into an image block. Print places an IPrintable's block in a
 * FlowDocument sized 21 by 27.9 cm, optionally lays it out in a hidden window first, asks for a
 * printer and page range, and prints through PaginatorWithFooter, which adds the title, print time
 * and page numbers to each page.
 */
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.Services;
using System;
using System.IO;
using System.Printing;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml;

namespace Solrato.Platform20.Common.Print
{
    /// <summary>
    /// PrintFactories is used to make FlowDocuments, print them and create printticket.
    /// </summary>
    public static partial class PrintFactory
    {
        /// <summary>
        /// A window whose only content is a FlowDocumentScrollViewer. RenderFlowDocOffScreen finds
        /// the viewer by the name fdsv, so the name here and the lookup there must stay the same.
        /// </summary>
        private const string FlowDocWindowXaml =
            @"<Window xmlns=""http://schemas.microsoft.com/netfx/2007/xaml/presentation"">
            <FlowDocumentScrollViewer Name=""fdsv""/></Window>";

        /// <summary>
        /// New section for export
        /// </summary>
        public static Section NewSection => new Section
        {
            Margin = new Thickness(00, 0, 0, 0),
            FontFamily = new FontFamily("#Mimera Aktiv"),
            BreakPageBefore = true
        };

        /// <summary>
        /// Gets a new paragraph for display in the application
        /// </summary>
        /// <returns>A new Paragraph for use in the application</returns>
        public static Paragraph GetNewParagraph()
        {
            // KeepTogether true keeps the paragraph from being split across two pages.
            // KeepWithNext false lets a page break fall after it.
            return new Paragraph
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(8, 8, 8, 8),
                FontFamily = new FontFamily("#Mimera Aktiv"),
                KeepTogether = true,
                KeepWithNext = false
            };
        }

        /// <summary>
        /// Gets a new paragraph for display in the application
        /// </summary>
        /// <param name="keepTogether">Keep together the paragraph with the block elements</param>
        /// <param name="keepWithNext">Keep with next the paragraph with the block elements</param>
        /// <returns>A new Paragraph for use in the application</returns>
        public static Paragraph GetNewParagraph(bool keepTogether, bool keepWithNext)
        {
            // The cell factories below use this overload with (true, true), so cell text is
            // neither split nor parted from the next block.
            return new Paragraph
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(8, 8, 8, 8),
                FontFamily = new FontFamily("#Mimera Aktiv"),
                KeepTogether = keepTogether,
                KeepWithNext = keepWithNext
            };
        }

        /// <summary>
        /// NewEmptyTable for export
        /// </summary>
        public static Table NewEmptyTable => new Table
        {
            CellSpacing = 0,
            Padding = new Thickness(0, 0, 0, 0),
            Margin = new Thickness(0, 0, 0, 10)
        };

        /// <summary>
        /// New cell for export without border
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <returns>New cell</returns>
        public static TableCell GetNewCellWithoutBorder(string text, double fontSize)
        {
            // Same paragraph and font as GetNewCell, but the cell gets no border. The
            // run-information rows use this layout.
            var paragraph = GetNewParagraph(true, true);
            paragraph.Inlines.Add(text);

            // Zero cell padding; the 8-unit padding around the text comes from the paragraph.
            return new TableCell(paragraph)
            {
                FontSize = fontSize,
                Padding = new Thickness(0),
                TextAlignment = TextAlignment.Left,
            };
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <returns>New cell</returns>
        public static TableCell GetNewCell(string text)
        {
            // The default size for a bordered, left-aligned cell is 14.
            return GetNewCell(text, 14);
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <returns>New cell</returns>
        public static TableCell GetNewCell(string text, double fontSize)
        {
            // Adds left alignment and sends the call to the overload that draws the border.
            return GetNewCell(text, fontSize, TextAlignment.Left);
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="textAlignment">Text alignment</param>
        /// <returns>New cell</returns>
        public static TableCell GetNewCell(string text, double fontSize, TextAlignment textAlignment)
        {
            // The text is added as a single inline run.
            var paragraph = GetNewParagraph(true, true);
            paragraph.Inlines.Add(text);

            // Every bordered cell gets a new light-grey brush of 0.5 units, converted from the hex
            // string each time.
            return new TableCell(paragraph)
            {
                FontSize = fontSize,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0.5),
                BorderBrush = (Brush)new BrushConverter().ConvertFrom("#DCDCDC"),
                TextAlignment = textAlignment
            };
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="fontWeight">Font weight</param>
        /// <param name="textAlignment">Text alignment</param>
        /// <param name="rightPadding">Right padding</param>
        /// <param name="columnSpan">Column span</param>
        /// <returns>New Cell</returns>
        public static TableCell GetNewCell(string text, double fontSize, FontWeight fontWeight, TextAlignment textAlignment, int rightPadding, int columnSpan)
        {
            // The font-weight overloads all end here. These cells have no border, and their only
            // padding is on the right.
            var paragraph = GetNewParagraph(true, true);
            paragraph.Inlines.Add(text);

            // ColumnSpan lets a cell fill several table columns. With the default of 1 it fills
            // one.
            return new TableCell(paragraph)
            {
                FontSize = fontSize,
                FontWeight = fontWeight,
                Padding = new Thickness(0, 0, rightPadding, 0),
                TextAlignment = textAlignment,
                ColumnSpan = columnSpan
            };
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="fontWeight">Font weight</param>
        /// <param name="textAlignment">Text alignment</param>
        /// <param name="rightPadding">Right padding</param>
        /// <returns>New Cell</returns>
        public static TableCell GetNewCell(string text, double fontSize, FontWeight fontWeight, TextAlignment textAlignment, int rightPadding)
        {
            // Defaults the column span to 1.
            return GetNewCell(text, fontSize, fontWeight, textAlignment, rightPadding, 1);
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="fontWeight">Font weight</param>
        /// <param name="textAlignment">Text alignment</param>
        /// <returns>New Cell</returns>
        public static TableCell GetNewCell(string text, double fontSize, FontWeight fontWeight, TextAlignment textAlignment)
        {
            // Defaults the right padding to 0.
            return GetNewCell(text, fontSize, fontWeight, textAlignment, 0);
        }

        /// <summary>
        /// New cell for export
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="fontWeight">Font weight</param>
        /// <returns>New Cell</returns>
        public static TableCell GetNewCell(string text, double fontSize, FontWeight fontWeight)
        {
            // Defaults the alignment to left. This chain ends in a borderless cell, unlike
            // GetNewCell(text, fontSize).
            return GetNewCell(text, fontSize, fontWeight, TextAlignment.Left);
        }

        /// <summary>
        /// New cell for export with a colored position marker in front of the text
        /// </summary>
        /// <param name="text">Value to be showed</param>
        /// <param name="fontSize">Font size</param>
        /// <param name="fillBrush">Fill brush</param>
        /// <returns>New TableCell</returns>
        public static TableCell GetNewPositionCell(string text, double fontSize, Brush fillBrush)
        {
            // A filled circle as wide and tall as the font size. For 12-point text it is 12 by 12
            // with a 2-unit margin, and it is centred vertically next to the text.
            var ellipse = new Ellipse
            {
                Margin = new Thickness(02),
                VerticalAlignment = System.Windows.VerticalAlignment.Center,
                Height = fontSize,
                Width = fontSize,
                Fill = fillBrush,
                Stroke = (Brush)new BrushConverter().ConvertFrom("#595959"),
                StrokeThickness = 1,
            };

            // An inner two-column table without borders. The circle goes in the first column and
            // the text in the second, so they share one row inside the outer cell.
            var table = new Table
            {
                CellSpacing = 0,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                BorderThickness = new Thickness(0),
                BorderBrush = null,
                Columns = { new TableColumn(), new TableColumn() }
            };
            // Inside a TableRowGroup, which is how a FlowDocument Table holds its rows.
            var row = new TableRow();
            var rowGroup = new TableRowGroup();
            rowGroup.Rows.Add(row);

            // A BlockUIContainer is needed to place a UIElement such as the Ellipse in flow
            // content.
            var blockUiContainer = new BlockUIContainer
            {
                Child = ellipse,
                Padding = new Thickness(0, 0, 0, 0)
            };

            // The top padding of 6 moves the circle down to line up with the text in the next
            // cell.
            var tableCell = new TableCell(blockUiContainer)
            {
                FontSize = fontSize,
                Padding = new Thickness(0, 06, 0, 0),
                BorderThickness = new Thickness(0.5),
                TextAlignment = TextAlignment.Center
            };
            // The circle cell must be added first so that it falls in the column given the 18-unit
            // width below.
            row.Cells.Add(tableCell);

            // The text cell is built with the normal bordered factory. Its border is then set to
            // zero, so only the outer cell shows the grey frame.
            var innerTextCell = GetNewCell(text, fontSize);
            innerTextCell.BorderThickness = new Thickness(0);
            row.Cells.Add(innerTextCell);

            table.RowGroups.Add(rowGroup);

            // The outer cell that the caller receives. It has the same light-grey 0.5 border as
            // GetNewCell, so position cells match the other cells in a row.
            var cell = new TableCell(table)
            {
                FontSize = fontSize,
                Padding = new Thickness(0),
                BorderThickness = new Thickness(0.5),
                BorderBrush = (Brush)new BrushConverter().ConvertFrom("#DCDCDC")
            };

            // The string 18 becomes a fixed GridLength of 18 units. That is wide enough for the
            // circle of an 18-point font with no margin, while the text column keeps the rest.
            var widthConverter = new GridLengthConverter();
            var widthConverted = widthConverter.ConvertFromString("18");
            if (widthConverted != null && table.Columns.Count > 0)
            {
                table.Columns[0].Width = (GridLength)widthConverted;
            }

            return cell;
        }

        /// <summary>
        /// Get picture as block
        /// </summary>
        /// <typeparam name="T">Find the child with this type</typeparam>
        /// <param name="margins">Margins</param>
        /// <returns>Block</returns>
        public static Block GetPictureBlock<T>(Thickness margins) where T : DependencyObject
        {
            // A rotation of 0 leaves the snapshot as it is.
            return GetPictureBlock<T>(margins, 0);
        }

        /// <summary>
        /// Get picture as block
        /// </summary>
        /// <typeparam name="T">Find the child with this type</typeparam>
        /// <param name="margins">Margins</param>
        /// <param name="rotateAngle">Rotate angle</param>
        /// <returns>Block</returns>
        public static Block GetPictureBlock<T>(Thickness margins, int rotateAngle) where T : DependencyObject
        {
            // Returns null when there is no application or main window, so callers must allow for
            // a null block.
            var mainWindow = System.Windows.Application.Current?.MainWindow;
            if (mainWindow == null) // mostly in non-UI unit tests
            {
                return null;
            }
            // PrintHelper.FindChild searches the main window's tree for an element of type T. The
            // double cast throws InvalidCastException if the match is not a FrameworkElement.
            FrameworkElement resultDataGrid = (FrameworkElement)(object)PrintHelper.FindChild<T>(mainWindow);
            if (resultDataGrid == null)
            {
                // When nothing matches, an empty container is returned in place of null, so the
                // report still gets a block.
                return new BlockUIContainer();
            }
            // The bitmap size comes from the element's descendant bounds, cut to whole numbers.
            // Bounds of 300.7 by 200.2 give a 300 by 200 bitmap.
            var sourceSize = System.Windows.Media.VisualTreeHelper.GetDescendantBounds(resultDataGrid);
            // Force the resulting image to be 96 DPI.
            var dest = new System.Windows.Media.Imaging.RenderTargetBitmap((int)sourceSize.Width, (int)sourceSize.Height, 96d, 96d, System.Windows.Media.PixelFormats.Default);

            // Drawing through a DrawingVisual lets a white background go under the element, so
            // transparent areas come out white and not black in the bitmap.
            var viz = new DrawingVisual();
            using (var drawingContext = viz.RenderOpen())
            {
                // A VisualBrush paints the live element. It is not copied into the tree, so the
                // element stays in the window.
                var vb = new VisualBrush(resultDataGrid);
                var trimmingRectSize = sourceSize.Size;
                // Fill the background with white
                drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Colors.White), null, new Rect(trimmingRectSize));


                // The brush is drawn into a rectangle 2 units smaller in each direction. A 300 by
                // 200 snapshot fills 298 by 198 and leaves a white strip on the right and bottom.
                trimmingRectSize.Height -= 2;
                trimmingRectSize.Width -= 2;
                // Draw the image
                drawingContext.DrawRectangle(vb, null, new Rect(trimmingRectSize));
            }

            // Rasterises the visual into the 96 DPI target, so one pixel equals one
            // device-independent unit.
            dest.Render(viz);

            // Create a bitmap to store the visual.
            var myImage = new Image();
            // Encoding to BMP and decoding again gives a BitmapImage that is separate from the
            // render target.
            var bmpEncoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
            using (var memoryStream = new MemoryStream())
            {
                bmpEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(dest));
                // The encoder writes one BMP frame into the memory stream.
                bmpEncoder.Save(memoryStream);

                // The bytes are copied out so a new stream can feed the decoder after memoryStream
                // is disposed.
                var bi = memoryStream.ToArray();

                // Convert the byte array back into an image
                var bms = new MemoryStream(bi);
                // The BitmapImage reads from bms, a stream not tied to the using block.
                var bi3 = new System.Windows.Media.Imaging.BitmapImage();
                bi3.BeginInit();
                bi3.StreamSource = bms;
                bi3.EndInit();
                System.Windows.Media.ImageSource bitmapImage = bi3;
                // Rotation happens only when an angle is given. TransformedBitmap accepts only
                // rotations that are multiples of 90 degrees.
                if (rotateAngle != 0)
                {
                    // The rotated bitmap wraps bi3, and it replaces bi3 as the image source.
                    var rotatedBitmap = new System.Windows.Media.Imaging.TransformedBitmap();
                    rotatedBitmap.BeginInit();
                    rotatedBitmap.Source = bi3;
                    var transform = new System.Windows.Media.RotateTransform(rotateAngle);
                    rotatedBitmap.Transform = transform;
                    rotatedBitmap.EndInit();
                    bitmapImage = rotatedBitmap;
                }
                // The image gets the rotated or unrotated source.
                myImage.Source = bitmapImage;
            }

            // The margins apply to the container around the image, not to the image.
            return new BlockUIContainer { Margin = margins, Child = myImage };
        }

        /// <summary>
        /// Prints the specified optional IPrintable.
        /// </summary>
        /// <param name="objectToPrint">The IPrintable to print.</param>
        /// <param name="title">Document title</param>
        public static void Print(IPrintable objectToPrint, string title)
        {
            // Defaults to portrait.
            Print(objectToPrint, title, false);
        }

        /// <summary>
        /// Prints the specified optional IPrintable.
        /// </summary>
        /// <param name="objectToPrint">The IPrintable to print.</param>
        /// <param name="title">Document title</param>
        /// <param name="landscape">Is document landscape</param>
        public static void Print(IPrintable objectToPrint, string title, bool landscape)
        {
            // Shows the busy cursor while the document is built and the dialog is open.
            BusyMouseCursor.Show();
            double printWidth = 0;
            double printHeight = 0;

            // LengthConverter turns cm strings into device-independent units (1/96 inch). 1cm
            // becomes about 37.8, and this value is used for all four page margins.
            double pageMargin = 0;
            var lengthConvert = new LengthConverter();
            var lengthValue = lengthConvert.ConvertFromInvariantString("1cm");
            if (lengthValue != null)
            {
                pageMargin = (double)lengthValue;
            }

            // 21cm is about 793.7 units and 27.9cm about 1054.5.
            var fromInvariantString1 = lengthConvert.ConvertFromInvariantString("21cm");
            var fromInvariantString2 = lengthConvert.ConvertFromInvariantString("27.9cm");

            // For landscape, printWidth is 21cm. Otherwise printWidth is 27.9cm.
            if (fromInvariantString1 != null && fromInvariantString2 != null)
            {
                printWidth = landscape ? (double)fromInvariantString1 : (double)fromInvariantString2;
            }

            // printHeight takes the other length, so for landscape it is 27.9cm and for portrait
            // 21cm.
            if (fromInvariantString2 != null && fromInvariantString1 != null)
            {
                printHeight = landscape ? (double)fromInvariantString2 : (double)fromInvariantString1;
            }

            // Page width is set from printHeight and page height from printWidth. Landscape
            // therefore gives a page 27.9 wide by 21 high, and portrait 21 by 27.9.
            var flowDocument = new FlowDocument
            {
                PageWidth = printHeight,
                PageHeight = printWidth,
                PagePadding = new Thickness(pageMargin, pageMargin, pageMargin, pageMargin),
                ColumnWidth = printHeight,
                ColumnGap = 0
            };
            // The printable object supplies all the document content as a single block.
            flowDocument.Blocks.Add(objectToPrint.ToFlowDocumentBlock());

            // Some content must be laid out in a live visual tree before it paginates correctly.
            // RenderFlowDocOffScreen does that in a hidden window.
            if (objectToPrint.IsRenderBeforePrintNeeded)
            {
                RenderFlowDocOffScreen(flowDocument);
            }

            // Landscape gives printHeight 27.9 > printWidth 21, so Landscape. Portrait gives 21 <
            // 27.9, so Portrait. This keeps the ticket in line with the page size set above.
            var orientation = printHeight > printWidth ? PageOrientation.Landscape : PageOrientation.Portrait;

            // Only a user page range can be chosen, not the current page or a selection. That
            // matches the one kind of range that PaginatorWithFooter handles.
            var printDlg = new PrintDialog
            {
                PrintTicket = { PageOrientation = orientation },
                UserPageRangeEnabled = true,
                CurrentPageEnabled = false,
                SelectedPagesEnabled = false
            };

            // Returns when the dialog is cancelled or closed.
            if (printDlg.ShowDialog() != true) return;
            try
            {
                // The range is passed only when the user chose pages. For pages 3 to 5,
                // PaginatorWithFooter reports 3 pages and maps printed index 0 to document page 3.
                // Footer numbers still count against the full document.
                var paginatorWithFooter = new PaginatorWithFooter(flowDocument, title, printDlg.PageRangeSelection == PageRangeSelection.UserPages ? printDlg.PageRange : null);
                // The job is sent with an empty description.
                printDlg.PrintDocument(paginatorWithFooter, string.Empty);
            }
            catch (System.Runtime.CompilerServices.RuntimeWrappedException ex)
            {
                // RuntimeWrappedException is turned into PrintFactoryException, so callers catch
                // one known type. Other exceptions pass up as they are.
                throw new PrintFactoryException(ex, "Failed to print file. It could be that the file is open.");
            }
        }

        /// <summary>
        /// Lays out a FlowDocument by putting it for a moment in a hidden window. If the XAML does
        /// not load as a Window or the viewer is not found, it returns without doing anything.
        /// </summary>
        public static void RenderFlowDocOffScreen(FlowDocument doc)
        {
            using (var stringReader = new StringReader(FlowDocWindowXaml))
            using (var reader = new XmlTextReader(stringReader))
            {
                // The window is built from the XAML constant on each call.
                var window = System.Windows.Markup.XamlReader.Load(reader) as Window;
                if (window == null) return;

                // the xaml for flowDocWindow just hosts a FlowDocumentScrollViewer
                var docScrollViewer = LogicalTreeHelper.FindLogicalNode(window, "fdsv") as FlowDocumentScrollViewer;
                // The name fdsv must match the Name in FlowDocWindowXaml.
                if (docScrollViewer == null) return;

                // put the window offscreen
                docScrollViewer.Document = doc;
                // The window is left out of the taskbar and placed at int.MaxValue in both
                // directions. Manual startup location makes Top and Left take effect, so the
                // window never shows on screen.
                window.ShowInTaskbar = false;
                window.Top = int.MaxValue;
                window.Left = int.MaxValue;
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Show puts the window and document into a live visual tree. Without it no layout
                // would take place.
                window.Show();

                // Invoking an empty delegate at Loaded priority blocks until queued work of higher
                // priority, such as layout and render, has run. The document is laid out before it
                // is detached.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Loaded,
                    new Action(
                        delegate ()
                        {
                        }
                        ));

                // The document is detached before closing. A FlowDocument can belong to only one
                // host, and it must be free for the paginator.
                docScrollViewer.Document = null;
                window.Close();
            }
        }

        /// <summary>
        /// Builds a new page-starting section holding a two-column table with a heading row and one
        /// row per run field. Without error rows and unpublished, it has 1 + 3 + 6 + 1 + 2 = 13
        /// rows.
        /// </summary>
        public static Block BuildRunInformationBlock(RunInformationData runInformationData)
        {
            // NewSection gives a new instance on each access, so parentSection and docSection are
            // separate objects, each with BreakPageBefore set.
            var parentSection = NewSection;
            var docSection = NewSection;
            var runInfoTable = NewEmptyTable;

            var rowGroup = new TableRowGroup();

            // The heading paragraph has no padding, so it lines up with the table edge.
            var headingRowParagraph = GetNewParagraph(true, true);
            headingRowParagraph.Padding = new Thickness(0, 0, 0, 0);
            headingRowParagraph.Inlines.Add(runInformationData.ReportHeader);
            var headingRow = new TableRow();
            // The heading spans both columns added below.
            var headingCell = new TableCell(headingRowParagraph)
            {
                Padding = new Thickness(0, 0, 0, 0),
                ColumnSpan = 2
            };
            headingRow.Cells.Add(headingCell);
            rowGroup.Rows.Add(headingRow);

            // Column 1 is a fixed 140 pixels for the labels. Column 2 takes the width its values
            // need.
            runInfoTable.Columns.Add(new TableColumn { Width = new GridLength(140, GridUnitType.Pixel) });
            runInfoTable.Columns.Add(new TableColumn { Width = GridLength.Auto });

            // Each row is a label and its value, in two borderless 14-point cells.
            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunNameHeader, runInformationData.RunName));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunPathHeader, runInformationData.RunPath));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunStateHeader, runInformationData.RunState));

            // Exit code and error description rows are added only when an error is flagged. They
            // come right after the run state.
            if (runInformationData.ErrorExists)
            {
                rowGroup.Rows.Add(CreateTableRow(runInformationData.ExitCodeHeader, runInformationData.ExitCode));
                rowGroup.Rows.Add(CreateTableRow(runInformationData.ErrorDescriptionHeader, runInformationData.ErrorDescription));
            }

            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunStartDateHeader, runInformationData.RunStartDate));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunStopDateHeader, runInformationData.RunStopDate));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunByUserNameHeader, runInformationData.RunByUserName));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.RunByUserIdHeader, runInformationData.RunByUserId));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.InstrumentIdHeader, runInformationData.InstrumentId));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.ChipNameHeader, runInformationData.ChipName));

            // Unpublished runs show one method-name row. Published runs show the published name
            // and version in its place.
            if (!runInformationData.IsPublished)
            {
                rowGroup.Rows.Add(CreateTableRow(runInformationData.MethodNameHeader, runInformationData.MethodName));
            }
            else
            {
                rowGroup.Rows.Add(CreateTableRow(runInformationData.PublishedNameHeader, runInformationData.PublishedName));
                rowGroup.Rows.Add(CreateTableRow(runInformationData.PublishedVersionHeader, runInformationData.PublishedVersion));
            }
            // Product name and software version always end the table.
            rowGroup.Rows.Add(CreateTableRow(runInformationData.ProductNameHeader, runInformationData.ProductName));
            rowGroup.Rows.Add(CreateTableRow(runInformationData.SoftwareVersionHeader, runInformationData.SoftwareVersion));

            // The table is put in docSection, and docSection in parentSection. The caller receives
            // the outer section.
            runInfoTable.RowGroups.Add(rowGroup);

            docSection.Blocks.Add(runInfoTable);
            parentSection.Blocks.Add(docSection);
            return parentSection;
        }

        /// <summary>
        /// Both cells come from GetNewCellWithoutBorder at size 14, so label and value look the
        /// same apart from their column.
        /// </summary>
        private static TableRow CreateTableRow(string rowHeader, string rowValue)
        {
            var tableRow = new TableRow();
            tableRow.Cells.Add(GetNewCellWithoutBorder(rowHeader, 14));
            tableRow.Cells.Add(GetNewCellWithoutBorder(rowValue, 14));
            return tableRow;
        }

        /// <summary>
        /// Builds a new page-starting section with a table of immobilization results. It has 8
        /// columns, or 9 when molecular weight is shown, a grey header row, and one row per entry
        /// in ResultRowDatas.
        /// </summary>
        public static Block BuildImmobilizationResultBlock(ImmobilizationResultData immobilizationResultData)
        {
            var parentSection = NewSection;
            var docSection = NewSection;
            var immobilizationTable = NewEmptyTable;

            var rowGroup = new TableRowGroup();

            var headingRowParagraph = GetNewParagraph(true, true);
            headingRowParagraph.Padding = new Thickness(0, 0, 0, 0);
            headingRowParagraph.Inlines.Add(immobilizationResultData.ReportHeader);
            var headingRow = new TableRow();
            // The heading must span every column. Its 9 or 8 must follow the same
            // IsMolecularWeightVisible test as the columns and cells below.
            var headingCell = new TableCell(headingRowParagraph)
            {
                Padding = new Thickness(0, 0, 0, 10),
                ColumnSpan = immobilizationResultData.IsMolecularWeightVisible ? 9 : 8
            };
            headingRow.Cells.Add(headingCell);
            rowGroup.Rows.Add(headingRow);

            // The date column takes its width from its content. Channel is a fixed 60 pixels and
            // flow cell 65. The other five columns are automatic.
            immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });
            immobilizationTable.Columns.Add(new TableColumn { Width = new GridLength(60, GridUnitType.Pixel) });
            immobilizationTable.Columns.Add(new TableColumn { Width = new GridLength(65, GridUnitType.Pixel) });
            immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });
            immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });
            immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });
            immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });
            immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });

            // The optional ninth column is added only when molecular weight is shown, to match the
            // header and data cells.
            if (immobilizationResultData.IsMolecularWeightVisible)
            {
                immobilizationTable.Columns.Add(new TableColumn { Width = GridLength.Auto });
            }



            // Light-grey background marks the column header row.
            var tableHeaderRow = new TableRow
            {
                Background = (Brush)new BrushConverter().ConvertFrom("#DCDCDC"),
            };
            // Header cells are bordered, 12 point and left-aligned, added in the same order as the
            // data cells below.
            tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderImmobilizationDate, 12, TextAlignment.Left));
            tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderChannel, 12, TextAlignment.Left));
            tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderFlowCell, 12, TextAlignment.Left));
            tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderCycleType, 12, TextAlignment.Left));
            tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderMethod, 12, TextAlignment.Left));
            tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderLigand, 12, TextAlignment.Left));
            // These two headers are fixed text. The newline puts the unit (RU) on a second line.
            tableHeaderRow.Cells.Add(GetNewCell("Response bound\n(RU)", 12, TextAlignment.Left));
            tableHeaderRow.Cells.Add(GetNewCell("Response final\n(RU)", 12, TextAlignment.Left));

            if (immobilizationResultData.IsMolecularWeightVisible)
            {
                tableHeaderRow.Cells.Add(GetNewCell(immobilizationResultData.HeaderMolecularWeight, 12, TextAlignment.Left));
            }

            rowGroup.Rows.Add(tableHeaderRow);


            // An empty ResultRowDatas gives a table with only the heading and header rows.
            foreach (var resultRowData in immobilizationResultData.ResultRowDatas)
            {
                var row = new TableRow();


                row.Cells.Add(GetNewCell(resultRowData.ImmobilizationDate, 12));
                // Channel and flow cell are formatted with the current culture and right-aligned,
                // as numbers are.
                row.Cells.Add(GetNewCell(resultRowData.Channel.ToString(System.Globalization.CultureInfo.CurrentCulture), 12, TextAlignment.Right));
                row.Cells.Add(GetNewCell(resultRowData.FlowCell.ToString(System.Globalization.CultureInfo.CurrentCulture), 12, TextAlignment.Right));
                row.Cells.Add(GetNewCell(resultRowData.CycleType, 12));
                row.Cells.Add(GetNewCell(resultRowData.Method, 12));
                row.Cells.Add(GetNewCell(resultRowData.Ligand, 12));
                // The response values are already strings and are right-aligned.
                row.Cells.Add(GetNewCell(resultRowData.ResponseBound, 12, TextAlignment.Right));
                row.Cells.Add(GetNewCell(resultRowData.ResponseFinal, 12, TextAlignment.Right));
                if (immobilizationResultData.IsMolecularWeightVisible)
                {
                    // A missing molecular weight gives an empty cell and not a missing one, so the
                    // row still has 9 cells.
                    row.Cells.Add(GetNewCell(resultRowData.MolecularWeight?.ToString(System.Globalization.CultureInfo.CurrentCulture) ?? string.Empty, 12, TextAlignment.Right));
                }

                rowGroup.Rows.Add(row);
            }

            immobilizationTable.RowGroups.Add(rowGroup);
            docSection.Blocks.Add(immobilizationTable);
            parentSection.Blocks.Add(docSection);
            return parentSection;
        }
    }


    /// <summary>
    /// Carries the text for BuildRunInformationBlock. Each Header property is the label for the
    /// value of the same name. ErrorExists decides whether the exit-code and error rows appear.
    /// IsPublished picks the method name or the published name and version.
    /// </summary>
    public struct RunInformationData
    {
        public string ReportHeader { get; set; }

        public string RunNameHeader { get; set; }
        public string RunPathHeader { get; set; }
        public string RunStateHeader { get; set; }
        public string ExitCodeHeader { get; set; }
        public string ErrorDescriptionHeader { get; set; }
        public string RunStartDateHeader { get; set; }
        public string RunStopDateHeader { get; set; }
        public string RunByUserNameHeader { get; set; }
        public string RunByUserIdHeader { get; set; }
        public string InstrumentIdHeader { get; set; }
        public string ChipNameHeader { get; set; }
        public string MethodNameHeader { get; set; }
        public string PublishedNameHeader { get; set; }
        public string PublishedVersionHeader { get; set; }
        public string ProductNameHeader { get; set; }
        public string SoftwareVersionHeader { get; set; }

        /// <summary>
        /// Values are plain strings, dates included. They are printed as given, with no formatting.
        /// </summary>
        public string RunName { get; set; }
        public string RunPath { get; set; }
        public string RunState { get; set; }
        /// <summary>
        /// When false, ExitCode and ErrorDescription are not printed.
        /// </summary>
        public bool ErrorExists { get; set; }
        public string ExitCode { get; set; }
        public string ErrorDescription { get; set; }
        public string RunStartDate { get; set; }
        public string RunStopDate { get; set; }
        public string RunByUserName { get; set; }
        public string RunByUserId { get; set; }
        public string InstrumentId { get; set; }
        public string ChipName { get; set; }

        /// <summary>
        /// When true, MethodName is left out and PublishedName and PublishedVersion are printed.
        /// </summary>
        public bool IsPublished { get; set; }
        public string MethodName { get; set; }
        public string PublishedName { get; set; }
        public string PublishedVersion { get; set; }

        public string ProductName { get; set; }
        public string SoftwareVersion { get; set; }
    }
}
