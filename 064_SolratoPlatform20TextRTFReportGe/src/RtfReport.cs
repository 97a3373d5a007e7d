using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solrato.Platform20.Common.Expressions;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
    /// <summary>
    /// Summary description for RtfReport.
    /// </summary>
    public class RtfReport : IDisposable
    {
        /// <summary>
        /// This RTF group is inserted in place of each page marker, so the shown document gets a
        /// hard page break.
        /// </summary>
        public static readonly string PageBreakString = @"{\rtf1\par\page}";

        /// <summary>
        /// FixBuggyRtf trims trailing NUL, CR and LF characters only.
        /// </summary>
        private static readonly char[] TrimStringSt = { '\0', '\r', '\n' };

        /// <summary>
        /// The dialog is static, so every report shares it. It stays bound to the PrintDocument of
        /// the first report that created it, and disposing any report disposes it for all.
        /// </summary>
        private static PrintDialog _printDialog;

        private string _title;
        private readonly BatchEvaluator _batchEvaluator;
        private RichTextBox _richTextBox = new RichTextBox();
        private RichTextBox _printRichTextBox = new RichTextBox();
        /// <summary>
        /// These tables are keyed by variable name, case-insensitive and invariant, and map to the
        /// character offset where the name was last seen.
        /// </summary>
        private readonly Hashtable _usedVaraibles = new Hashtable(CaseInsensitiveHashCodeProvider.DefaultInvariant, CaseInsensitiveComparer.DefaultInvariant);
        private readonly Hashtable _missingVaraibles = new Hashtable(CaseInsensitiveHashCodeProvider.DefaultInvariant, CaseInsensitiveComparer.DefaultInvariant);
        private PrintDocument _printDocument;
        private readonly List<string> _rtfPages = new List<string>();
        private int _printPageNumber;
        private int _printFromPage = AllPages;
        private int _printToPage = AllPages;
        private StringCollection _printPages;
        /// <summary>
        /// The values are in hundredths of an inch, so left 100 is 1 inch and the others are 0.4
        /// and 0.8 inch.
        /// </summary>
        private Margins _printingMargins = new Margins(100, 40, 80, 80);
        private int _hardMarginX;
        private int _hardMarginY;
        /// <summary>
        /// -1 stands for no page limit in _printFromPage and _printToPage.
        /// </summary>
        private const int AllPages = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfReport"/> class.
        /// The RTF file is loaded and then and the variables evaluated.
        /// </summary>
        /// <remarks>
        /// At first the RTF file is loaded, and then if the report definition and result files are supplied the
        /// variables are evaluated.
        /// </remarks>
        /// <param name="definitionFileName">Name of the report definition file.</param>
        /// <param name="resultFileName">Name of the result file.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IHashCodeProvider,System.Collections.IComparer)")]
        public RtfReport(string definitionFileName, string resultFileName)
        {
            // The template has the same directory and base name as the definition file, with a
            // .brt extension. "C:\R\a.def" gives "C:\R\a.brt".
            string rtfFilePath = Path.Combine(Path.GetDirectoryName(definitionFileName), Path.GetFileNameWithoutExtension(definitionFileName)) + ".brt";
            
            _richTextBox.LoadFile(rtfFilePath);
            // This page list is replaced by InsertPageBreaks when PrepareReport runs.
            _rtfPages.Add(FixBuggyRtf(_richTextBox.Rtf));

            _title = Path.GetFileNameWithoutExtension(resultFileName);

            var resultFile = new ResultFile(resultFileName);
            _batchEvaluator = new BatchEvaluator(definitionFileName, resultFile);
            _batchEvaluator.Run();

            PrepareReport(_batchEvaluator);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfReport"/> class.
        /// The RTF file is loaded and then and the variables evaluated.
        /// </summary>
        /// <remarks>
        /// At first the RTF file is loaded, and then if the report definition and result files are supplied the
        /// variables are evaluated.
        /// </remarks>
        /// <param name="definitionFileName">Name of the report definition file.</param>
        /// <param name="loadResultFileName">Name of the result file.</param>
        /// <param name="displayResultFileName"></param>
        [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IHashCodeProvider,System.Collections.IComparer)")]
        public RtfReport(string definitionFileName, string loadResultFileName, string displayResultFileName)
        {
            string rtfFilePath = Path.Combine(Path.GetDirectoryName(definitionFileName), Path.GetFileNameWithoutExtension(definitionFileName)) + ".brt";

            _richTextBox.LoadFile(rtfFilePath);
            _rtfPages.Add(FixBuggyRtf(_richTextBox.Rtf));

            _title = Path.GetFileNameWithoutExtension(displayResultFileName);

            var resultFile = new ResultFile(loadResultFileName, displayResultFileName);
            _batchEvaluator = new BatchEvaluator(definitionFileName, resultFile);
            _batchEvaluator.Run();

            PrepareReport(_batchEvaluator);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfReport"/> class.
        /// The RTF file is loaded and the variables are not evaluated.
        /// </summary>
        /// <remarks>
        /// The RTF file is loaded but the variables aren't evaluated because no report definition file and result file are supplied.
        /// </remarks>
        /// <param name="rtfTextOrPath">The RTF text or the path to the RTF file.</param>
        /// <param name="fromFile">if set to <c>true</c> load the RTF text from the file specified by rtfTextOrPath, otherwise use the rtfTextOrPath as the RTF text.</param>
        /// <param name="title">The title.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1309:UseOrdinalStringComparison", MessageId = "System.Collections.Hashtable.#ctor(System.Collections.IHashCodeProvider,System.Collections.IComparer)")]
        public RtfReport(string rtfTextOrPath, bool fromFile, string title)
        {
            _title = title;

            if (fromFile)
            {
                _richTextBox.LoadFile(rtfTextOrPath);
            }
            else
            {
                _richTextBox.Rtf = rtfTextOrPath;
            }

            // With no evaluator, pages are split at the inserted page break markup rather than at
            // "#New Page" text.
            InitializeRtfPages(FixBuggyRtf(_richTextBox.Rtf));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RtfReport"/> class.
        /// The RTF file is loaded and then and the variables evaluated.
        /// </summary>
        /// <param name="rtfTextOrPath">The RTF text or the path to the RTF file.</param>
        /// <param name="fromFile">if set to <c>true</c> load the RTF text from the file specified by rtfTextOrPath, otherwise use the rtfTextOrPath as the RTF text.</param>
        /// <param name="title">The title.</param>
        /// <param name="evaluator">The variable batch evaluator.</param>
        public RtfReport(string rtfTextOrPath, bool fromFile, string title, BatchEvaluator evaluator)
            : this(rtfTextOrPath, fromFile, title)
        {
            PrepareReport(evaluator);
        }

        /// <summary>
        /// Substitutes all variables.
        /// </summary>
        /// <param name="evaluator">The evaluator.</param>
        public void PrepareReport(BatchEvaluator evaluator)
        {
            // Substitution must come first. Page splitting copies the text after the values are in
            // place, and the page markers in the text are rewritten afterwards.
            SubstituteAllVariables(evaluator);
            InsertPageBreaks();
        }

        private void SubstituteAllVariables(BatchEvaluator evaluator)
        {
            // Only the missing variables are cleared. Used variables build up across calls.
            _missingVaraibles.Clear();

            // Each pass replaces the first "$(" left in the box, so the loop ends once none
            // remains. A "$(" with no closing ")" stops it. Replacement text that itself holds
            // "$(...)" would be substituted again.
            while (true)
            {
                // Find start offset of variable.
                int startOff = _richTextBox.Find("$(");
                if (startOff == -1)
                {
                    break;
                }

                // Save font to correctly replace variable.
                Font startFont = _richTextBox.SelectionFont;

                // Find end offset of variable.
                int endOff = _richTextBox.Find(")", startOff, RichTextBoxFinds.None);
                if (endOff == -1)
                {
                    break;
                }

                // Check if next "(" comes before ")" then there is a nested variable usage without fixed format.
                int nestedOff = _richTextBox.Find("(", startOff + 2, RichTextBoxFinds.None);
                if ((nestedOff != -1) && (endOff > nestedOff))
                {
                    // Try to find ")" after the last one.
                    endOff = _richTextBox.Find(")", endOff + 1, RichTextBoxFinds.None);
                    if (endOff == -1)
                    {
                        break;
                    }
                }

                // Selects variable name with $( and ).
                _richTextBox.Select(startOff + 2, endOff - startOff - 2);
                string variableName = _richTextBox.SelectedText;

                // Check to see if we have a variable with this name.
                bool foundVariable = evaluator.FormattedVariableValues.Contains(variableName);

                VariableValue variableValue;
                if (foundVariable)
                {
                    _usedVaraibles[variableName] = startOff;
                    variableValue = evaluator.FormattedVariableValues[variableName];
                }
                else
                {
                    _missingVaraibles[variableName] = startOff;
                    // An unknown variable is shown as "#NA" in the proportional font and recorded
                    // as missing.
                    variableValue = new VariableValue(variableName, "#NA", false);
                }

                // Selects the whole variable reference.
                _richTextBox.Select(startOff, endOff - startOff + 1);

                // Change font to a fixed pitch font to try to get our formatting into place.				
                if (variableValue.UseFixedFont)
                {
                    // Only the style flags are copied from the font at the variable start, so the
                    // fixed font keeps bold, italic and the rest at the same point size.
                    FontStyle fontStyle = FontStyle.Regular;
                    if (startFont.Bold)          fontStyle |= FontStyle.Bold;
                    if (startFont.Italic)        fontStyle |= FontStyle.Italic;
                    if (startFont.Strikeout)     fontStyle |= FontStyle.Strikeout;
                    if (startFont.Underline)     fontStyle |= FontStyle.Underline;

                    Font fixedFont = new Font("Courier New", startFont.SizeInPoints, fontStyle);
                    _richTextBox.SelectionFont = fixedFont;
                }

                // Insert the substituted text.
                _richTextBox.SelectedText = variableValue.Value ?? "#NA";
            }
        }

        /// <summary>
        /// Inserts page breaks for the text "#New Page".
        /// </summary>
        private void InsertPageBreaks()
        {
            // The marker has to start a paragraph, which is why the search includes the preceding
            // "\r". It is found as text and not in the RTF markup.
            const string pageBreak = "\r#New Page";
            Font blueFont = new Font("Courier New", 8, FontStyle.Bold);

            RichTextBox tempRichTextBox = new RichTextBox();
            tempRichTextBox.Rtf = _richTextBox.Rtf;

            _rtfPages.Clear();

            int pagePos = tempRichTextBox.Find(pageBreak);
            while (pagePos >= 0)
            {
                // Find leaves the marker selected, so this deletes it before the text before it is
                // copied out as a page.
                tempRichTextBox.SelectedText = String.Empty;

                tempRichTextBox.Select(0, pagePos);
                _rtfPages.Add(FixBuggyRtf(tempRichTextBox.SelectedRtf));

                // The search jumps to the end of the marker line so the rest of that line is
                // dropped along with the page that came before it.
                int breakPos = tempRichTextBox.Find('\r'.ToString(CultureInfo.InvariantCulture), pagePos, RichTextBoxFinds.None);
                if (breakPos != -1)
                {
                    pagePos = breakPos + 1;
                }

                // This removes the finished page and what is left of its marker line, so the next
                // Find starts on the next page.
                tempRichTextBox.Select(0, pagePos);
                tempRichTextBox.SelectedText = String.Empty;

                pagePos = tempRichTextBox.Find(pageBreak);
            }

            // Whatever follows the last marker, or the whole text if there is none, becomes the
            // final page, so there is always at least one page.
            _rtfPages.Add(FixBuggyRtf(tempRichTextBox.Rtf));

            // The shown box is kept as a single document. Each Find selects a marker, which is
            // then replaced by a gray page break group, so the loop ends once no markers are left.
            pagePos = _richTextBox.Find(pageBreak);
            while (pagePos >= 0)
            {
                _richTextBox.SelectionFont = blueFont;
                _richTextBox.SelectionColor = Color.Gray;
                _richTextBox.SelectedRtf = PageBreakString;

                pagePos = _richTextBox.Find(pageBreak);
            }

            blueFont.Dispose();
        }

        private void InitializeRtfPages(string rtfText)
        {
            // Text that was already prepared holds the inserted page break markup, so its pages
            // are split on that instead of on "#New Page".
            string pageBreak = "\r" + PageBreakString;            

            RichTextBox tempRichTextBox = new RichTextBox();
            tempRichTextBox.Rtf = rtfText;

            _rtfPages.Clear();

            int pagePos = tempRichTextBox.Find(pageBreak);
            while (pagePos >= 0)
            {
                tempRichTextBox.SelectedText = String.Empty;

                tempRichTextBox.Select(0, pagePos);
                _rtfPages.Add(FixBuggyRtf(tempRichTextBox.SelectedRtf));

                // This searches from pagePos + 1, where InsertPageBreaks searches from pagePos, so
                // the line end right at pagePos is skipped.
                int breakPos = tempRichTextBox.Find('\r'.ToString(CultureInfo.InvariantCulture), pagePos + 1, RichTextBoxFinds.None);
                if (breakPos != -1)
                {
                    pagePos = breakPos + 1;
                }

                tempRichTextBox.Select(0, pagePos);
                tempRichTextBox.SelectedText = String.Empty;

                pagePos = tempRichTextBox.Find(pageBreak);
            }

            _rtfPages.Add(FixBuggyRtf(tempRichTextBox.Rtf));
        }

        private void PrintHeader(PrintPageEventArgs e)
        {
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;

            // The header fills the top margin band. The width takes off the hard margin on both
            // sides, so centring still works on printers with unprintable edges.
            RectangleF titleRect = new RectangleF(e.PageBounds.Left, e.PageBounds.Top, e.PageBounds.Width - (_hardMarginX * 2), e.MarginBounds.Top - e.PageBounds.Top);

            Font titleFont = new Font("Times New Roman", 8, FontStyle.Regular);

            e.Graphics.DrawString(_title, titleFont, Brushes.Black, titleRect, fmt);
            titleFont.Dispose();
            fmt.Dispose();
        }

        private void PrintFooter(PrintPageEventArgs e, int pageNumber)
        {
            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.LineAlignment = StringAlignment.Center;

            // The footer band starts at the bottom of the margin bounds. Its height is the bottom
            // margin less the hard margin, and SetupPrintingMargins added that hard margin to the
            // bottom earlier.
            RectangleF footerRect = new RectangleF(e.PageBounds.Left, e.MarginBounds.Bottom, e.PageBounds.Width - (_hardMarginX * 2), e.PageSettings.Margins.Bottom - _hardMarginY);

            Font footerFont = new Font("Times New Roman", 8, FontStyle.Regular);

            // During a print job the total counts printer-sized pages, which can be more than the
            // template pages.
            int count = _printPages != null ? _printPages.Count : _rtfPages.Count;

            e.Graphics.DrawString("Page: " + pageNumber + "(" + count + ")", footerFont, Brushes.Black, footerRect, fmt);
            footerFont.Dispose();
            fmt.Dispose();
        }

        /// <summary>
        /// There is a bug in the RichTextBox control which provokes the insertion of a null character and a CRLF at the end of the resultusing the Rtf or Text properties of the RichTextBox.
        /// In the RTF, this will become a \par keyword which forces a CRLF (a line end) at the end of the visible string. Therefore, we need to remove all the extraneous stuff from the string.
        /// It appears as though this happens to the Rtf more because there is no way to see the null character when the value of RichTextBox.Rtf is toString()'d, but this process actually strips stuff
        /// from the RichTextBox.Text string as well. This whole process may eventually fix itself, and it may take more complex checks than the one presented here, but it seems to work for me at the moment.
        /// </summary>
        /// <param name="rtf">The RTF.</param>
        /// <returns></returns>
        private static string FixBuggyRtf(string rtf)
        {
            // Only trailing characters are removed, so NULs or line breaks inside the RTF are left
            // as they are.
            return rtf.TrimEnd(TrimStringSt);
        }

        /// <summary>
        /// Used to hold the strongly-typed value of <see cref="PrintingMargins"/>.
        /// </summary>
        public Margins PrintingMargins
        {
            get => _printingMargins;
            set => _printingMargins = value;
        }

        private void SetupPrintingMargins(PrintDocument printDocument)
        {
            // Preview has no physical unprintable area, so the hard margins are zero. This makes
            // the preview margins match the configured ones exactly.
            if (printDocument.PrintController.IsPreview)
            {
                _hardMarginX = 0;
                _hardMarginY = 0;
            }
            else
            {
                _hardMarginX = (int)printDocument.DefaultPageSettings.HardMarginX;
                _hardMarginY = (int)printDocument.DefaultPageSettings.HardMarginY;
            }

            // procedure copied from standard .NET PageSetupDialog
            printDocument.DefaultPageSettings.Margins.Left = Math.Max(_printingMargins.Left - _hardMarginX, 0);
            printDocument.DefaultPageSettings.Margins.Right = Math.Max(_printingMargins.Right + _hardMarginX, 0);
            printDocument.DefaultPageSettings.Margins.Top = Math.Max(_printingMargins.Top - _hardMarginY, 0);
            printDocument.DefaultPageSettings.Margins.Bottom = Math.Max(_printingMargins.Bottom + _hardMarginY, 0);
        }

        /// <summary>
        /// This property returns the validated print document property. i.e. only return an instance of PrintDocument, not null.
        /// </summary>		
        public PrintDocument ValidPrintDocument
        {
            get
            {
                // The document is created once. Later title changes reach DocumentName only
                // through ShowPrintDialogAndPrint.
                if (_printDocument == null)
                {
                    _printDocument = new PrintDocument { DocumentName = _title };
                                        
                    // register event handlers
                    _printDocument.BeginPrint += _printDocument_BeginPrint;
                    _printDocument.PrintPage += _printDocument_PrintPage;
                    _printDocument.EndPrint += _printDocument_EndPrint;

                    SetupPrintingMargins(_printDocument);
                }
                return _printDocument;
            }
        }

        /// <summary>
        /// Gets or sets the print title.
        /// </summary>
        /// <value>The print title.</value>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// A property to return the Rtf representation of the current RichTextBox
        /// </summary>
        public string RtfText
        {
            get
            {
                return FixBuggyRtf(_richTextBox.Rtf);
            }
        }

        /// <summary>
        /// Gets the RTF pages.
        /// </summary>
        /// <value>The RTF pages.</value>
        public IEnumerable<string> RtfPages
        {
            get
            {
                return _rtfPages;
            }
        }

        /// <summary>
        /// A property to return the text representation of the current RichTextBox
        /// </summary>
        public string Text
        {
            get
            {
                return FixBuggyRtf(_richTextBox.Text);
            }
        }

        /// <summary>
        /// Gets the batch evaluator.
        /// </summary>
        /// <value>The batch evaluator.</value>
        public BatchEvaluator BatchEvaluator
        {
            get
            {
                return _batchEvaluator;
            }
        }

        public void SaveFile(string fileName)
        {
            _richTextBox.SaveFile(fileName);
        }

        public RtfReport Clone()
        {
            // This is a shallow copy. The clone shares both rich text boxes, the page list, the
            // tables and the print document, so disposing either copy disposes the controls of the
            // other.
            return (RtfReport)MemberwiseClone();
        }

        /// <summary>
        /// Gets the missing variables.
        /// </summary>
        /// <value>The missing variables.</value>
        public string[] GetAllMissingVariables()
        {
            // The missing names are returned sorted in invariant, case-insensitive key order; the
            // Array.Sort uses the default comparer.
            if (_missingVaraibles.Count == 0)
            {
                return new string[0];
            }

            string[] strings = new string[_missingVaraibles.Count];
            _missingVaraibles.Keys.CopyTo(strings, 0);
            Array.Sort(strings);
            return strings;
        }

        /// <summary>
        /// Prints a preview given the page number...
        /// </summary>
        /// <returns>Returns true when the page has been printed.</returns>
        public bool PrintPage(PrintPageEventArgs e, int pageNumber)
        {
            string pageRtf;
            
            // Inside a print job the printer-sized pages are used; otherwise the template pages.
            // Page numbers start at 1.
            if (_printPages != null)
            {
                if (pageNumber < 1 || pageNumber > _printPages.Count)
                {
                    throw new RtfReportException(RtfReportExceptionType.InvalidPageNumber);
                }
                pageRtf = _printPages[pageNumber - 1];
            }
            else
            {
                if (pageNumber < 1 || pageNumber > _rtfPages.Count)
                {
                    throw new RtfReportException(RtfReportExceptionType.InvalidPageNumber);
                }
                pageRtf = _rtfPages[pageNumber - 1];
            }

            PrintHeader(e);

            _printRichTextBox.Rtf = pageRtf;
            // This renders the whole page text in one call. Printer pages were sized to fit, so
            // nothing is meant to flow past the margin.
            FormatRange(_printRichTextBox, true, e, 0, _printRichTextBox.TextLength);
            // The cached layout is released after each render, as EM_FORMATRANGE expects.
            FormatRangeDone(_printRichTextBox);

            PrintFooter(e, pageNumber);

            return true;
        }

        /// <summary>
        /// Prints a certain page.
        /// </summary>
        /// <param name="pageNumber"></param>
        public void PrintPage(int pageNumber)
        {
            _printFromPage = pageNumber;
            _printToPage = pageNumber;

            // The margins are worked out again for each job because the controller can switch
            // between preview and a real printer.
            SetupPrintingMargins(ValidPrintDocument);
            ValidPrintDocument.Print();
        }

        /// <summary>
        /// Prints a subset of pages.
        /// </summary>
        /// <param name="fromPage">From page.</param>
        /// <param name="toPage">To page.</param>
        public void PrintPages(int fromPage, int toPage)
        {
            _printFromPage = fromPage;
            _printToPage = toPage;
            
            SetupPrintingMargins(ValidPrintDocument);
            ValidPrintDocument.Print();
        }

        /// <summary>
        /// Prints a report
        /// </summary>
        public void PrintReport()
        {
            _printFromPage = AllPages;
            _printToPage = AllPages;

            SetupPrintingMargins(ValidPrintDocument);
            ValidPrintDocument.Print();
        }

        /// <summary>
        /// Gets the printer pages.
        /// </summary>
        /// <param name="graphics">
        /// The graphics context.
        /// </param>
        /// <param name="margin">The margin bounds.</param>
        /// <param name="page">The page bounds (including margins).</param>
        /// <returns>A list of RTF pages.</returns>
        public StringCollection GetPrinterPages(Graphics graphics, Rectangle margin, Rectangle page)
        {
            if (graphics == null)
            {
                throw new ArgumentNullException("graphics");
            }

            StringCollection pages = new StringCollection();

            // The HDC must be released in finally. While it is held, the Graphics object can't be
            // used.
            IntPtr hdc = graphics.GetHdc();
            try
            {
                foreach (string rtf in _rtfPages)
                {
                    _printRichTextBox.Rtf = rtf;
                    int offset = 0;
                    int nextOffset;
                    do
                    {
                        // EM_FORMATRANGE returns the index of the first character that did not
                        // fit. Each slice from offset up to that index becomes one printer page. A
                        // result below 1 ends the loop so it can't run forever.
                        nextOffset = FormatRange(_printRichTextBox, false, hdc, margin, page, offset, _printRichTextBox.TextLength);
                        if (nextOffset < 1)
                        {
                            break;
                        }

                        _printRichTextBox.Select(offset, nextOffset - offset);
                        pages.Add(_printRichTextBox.SelectedRtf);
                        offset = nextOffset;
                    } while (nextOffset < _printRichTextBox.TextLength);

                    FormatRangeDone(_printRichTextBox);
                }
            }
            finally
            {
                graphics.ReleaseHdc(hdc);
            }

            return pages;
        }

        public bool ShowPrintDialogAndPrint(IWin32Window parent)
        {
            if (_printDialog == null)
            {
                _printDialog = new PrintDialog
                {
                    Document = ValidPrintDocument,
                    AllowSomePages = true
                };
            }

            return ShowPrintDialogAndPrint(parent, _printDialog);
        }

        public bool ShowPrintDialogAndPrint(IWin32Window parent, PrintDialog printDialog)
        {
            if (printDialog == null)
            {
                throw new ArgumentNullException("printDialog");
            }

            ValidPrintDocument.DocumentName = _title;

            if (printDialog.PrinterSettings == null)
            {
                printDialog.PrinterSettings = new PrinterSettings();
            }

            printDialog.PrinterSettings.MinimumPage = 1;
            // 999 is a fixed upper bound so any page number can be typed in. Requests past the
            // real page count are cut short by the PrintPage handler.
            printDialog.PrinterSettings.MaximumPage = 999;
            printDialog.PrinterSettings.FromPage = printDialog.PrinterSettings.MinimumPage;
            printDialog.PrinterSettings.ToPage = printDialog.PrinterSettings.MaximumPage;
            printDialog.PrinterSettings.PrintRange = PrintRange.AllPages;

            printDialog.Document = ValidPrintDocument;
            // The document and the dialog share one PrinterSettings object, so what the user picks
            // takes effect directly.
            ValidPrintDocument.PrinterSettings = printDialog.PrinterSettings;

            if (printDialog.ShowDialog(parent) == DialogResult.OK)
            {
                // Only SomePages uses the from and to values. Any other choice, such as Selection,
                // prints everything.
                if (printDialog.PrinterSettings.PrintRange == PrintRange.SomePages)
                {
                    PrintPages(printDialog.PrinterSettings.FromPage, printDialog.PrinterSettings.ToPage);
                }
                else
                {
                    PrintReport();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Calculate or render the contents of our RichTextBox for printing
        /// </summary>
        /// <param name="richTextBox">The rich text box to render.</param>
        /// <param name="print">Whether we're rendering or calculating</param>
        /// <param name="e">The print page event data.</param>
        /// <param name="charFrom">First character to be rendered</param>
        /// <param name="charTo">Last character to be rendered</param>
        /// <returns>Returns the number of characters accomodated</returns>
        private static int FormatRange(RichTextBox richTextBox, bool print, PrintPageEventArgs e, int charFrom, int charTo)
        {
            IntPtr hdc = e.Graphics.GetHdc();
            try
            {
                return FormatRange(richTextBox, print, hdc, e.MarginBounds, e.PageBounds, charFrom, charTo);
            }
            finally
            {
                e.Graphics.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Gets the format range.
        /// </summary>
        /// <param name="hdc">The hdc.</param>
        /// <param name="margin">The margin.</param>
        /// <param name="page">The page.</param>
        /// <param name="charFrom">The char from.</param>
        /// <param name="charTo">The char to.</param>
        /// <returns></returns>
        private static int FormatRange(RichTextBox richTextBox, bool print, IntPtr hdc, Rectangle margin, Rectangle page, int charFrom, int charTo)
        {
            // Specify which characters to print
            NativeMethods.STRUCT_CHARRANGE charRange;
            charRange.cpMin = charFrom;
            charRange.cpMax = charTo;
            // Specify the area inside page margins
            NativeMethods.STRUCT_RECT rectMargin;
            // The rectangles are in hundredths of an inch but EM_FORMATRANGE needs twips. 100
            // becomes 1440.
            rectMargin.top = HundredthInchToTwips(margin.Top);
            rectMargin.bottom = HundredthInchToTwips(margin.Bottom);
            rectMargin.left = HundredthInchToTwips(margin.Left);
            rectMargin.right = HundredthInchToTwips(margin.Right);
            // Specify the whole page area
            NativeMethods.STRUCT_RECT rectPage;
            rectPage.top = HundredthInchToTwips(page.Top);
            rectPage.bottom = HundredthInchToTwips(page.Bottom);
            rectPage.left = HundredthInchToTwips(page.Left);
            rectPage.right = HundredthInchToTwips(page.Right);
            // Set up all the fancy structures ready to call the scary wParam and lParam
            NativeMethods.STRUCT_FORMATRANGE fmtRange;
            fmtRange.chrg = charRange; // indicate character from and to
            fmtRange.hdc = hdc; //Use the same DC for measuring and rendering
            fmtRange.hdcTarget = hdc; //Point at printer hDC
            fmtRange.rc = rectMargin; //Indicate size of page
            fmtRange.rcPage = rectPage; //Indicate whole size of page

            // WPARAM: Render or calculate?
            int render = 0;
            // wParam 1 renders to the DC and 0 only measures. GetPrinterPages measures and
            // PrintPage renders.
            if (print) render = 1;

            // LPARAM: Structure
            IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
            Marshal.StructureToPtr(fmtRange, lParam, false);

            // Send it!
            IntPtr res = NativeMethods.SendMessage(richTextBox.Handle, NativeMethods.EM_FORMATRANGE,
                new IntPtr(render), lParam);

            // Free up memory
            Marshal.FreeCoTaskMem(lParam);

            // Return result
            return res.ToInt32();
        }

        /// <summary>
        /// Convert between 1/100 inch (unit of Margins) to Twips (unit of Printing API + RichTextBox)
        /// There are 1440 twips to an inch. Therefore, we multiply by 14.4 to get the equivalent value
        /// in twips.
        /// </summary>
        /// <param name="n">Value to convert</param>
        /// <returns>Number of twips</returns>
        private static int HundredthInchToTwips(int n)
        {
            // 1440 twips per inch divided by 100 gives 14.4 per hundredth. Convert.ToInt32 rounds
            // half to even, so 0.5 rounds to 0.
            return Convert.ToInt32((n * 14.4));
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Solrato.Text.RTFReportGenerator.RtfReport.SendMessage(System.IntPtr,System.Int32,System.Int32,System.IntPtr)")]
        private static void FormatRangeDone(RichTextBox richTextBox)
        {
            // A zero lParam tells the control to free its cached format information.
            IntPtr lParam = new IntPtr(0);
            NativeMethods.SendMessage(richTextBox.Handle, NativeMethods.EM_FORMATRANGE, new IntPtr(0), lParam);		
        }
        /// <summary>
        /// Raises the BeginPrint event. 
        /// </summary>
        /// <param name="sender">An <see cref="Object" /> that represents the sender of the event.</param>
        /// <param name="e">A <see cref="PrintEventArgs" /> that contains the event data.</param>
        void _printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // From page 0 or below isn't checked. PrintPage then throws for page numbers below 1.
            _printPageNumber = (_printFromPage != AllPages) ? _printFromPage : 1; // The first page.
        }

        /// <summary>
        /// Raises the PrintPage event.
        /// </summary>
        /// <param name="sender">An <see cref="Object" /> that represents the sender of the event.</param>
        /// <param name="e">A <see cref="PrintPageEventArgs" /> that contains the event data. </param>
        void _printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // When printing is started the first time, get the printer pages.
            if (_printPages == null)
            {
                // The pages are measured with the first page's printer DC and margins so they
                // match the device the job prints on.
                _printPages = GetPrinterPages(e.Graphics, e.MarginBounds, e.PageBounds);
            }

            // Print
            if (_printPageNumber <= _printPages.Count)
            {
                PrintPage(e, _printPageNumber);
            }

            if (_printToPage != AllPages)
            {
                // The job stops at the requested last page or the last real page, whichever comes
                // first.
                e.HasMorePages = _printToPage > _printPageNumber && _printPages.Count > _printPageNumber;
            }
            else
            {
                e.HasMorePages = _printPages.Count > _printPageNumber;
            }
            _printPageNumber++;
        }

        /// <summary>
        /// Raises the EndPrint event. This is raised after all the pages are printed and the document has been sent to the printer.
        /// </summary>
        /// <param name="sender">An <see cref="Object" /> that represents the sender of the event.</param>
        /// <param name="e">A <see cref="PrintEventArgs" /> that contains the event data.</param>
        void _printDocument_EndPrint(object sender, PrintEventArgs e)
        {
            // The pages are cleared so the next job measures them again, in case the printer or
            // margins have changed.
            _printPages = null;
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // get rid of managed resources
                if (_richTextBox != null)
                {
                    _richTextBox.Dispose();
                    _richTextBox = null;
                }

                if (_printRichTextBox != null)
                {
                    _printRichTextBox.Dispose();
                    _printRichTextBox = null;
                }

                if (_printDialog != null)
                {
                    _printDialog.Dispose();
                    _printDialog = null;
                }

                // The print document isn't disposed here; the reference is only dropped.
                _printDocument = null;
            }
        }

        ~RtfReport()
        {
            Dispose(false);
        }
        #endregion

    }
}
