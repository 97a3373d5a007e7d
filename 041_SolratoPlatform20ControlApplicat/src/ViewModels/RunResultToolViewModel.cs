/*
 * Shows the result text stored in a run's XML run data. HTML reports go to an embedded browser,
 * and anything else is opened in WordPad as an RTF file. The constructor and UpdateControls pull
 * the "result" element's value into ResultText. Its setter loads HTML into the browser and raises
 * notices for the report-type flags derived from it. A report counts as HTML purely when its text
 * contains "<body>". Browser loading, printing and PDF export are all handed to the same
 * AsyncActionQueue, and zoom changes from the shared zoom control are copied onto the browser
 * until Dispose unhooks the handler.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using LormeLia;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.Masthead;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces.RunResult;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public class RunResultToolViewModel : ValidatingViewModel, IRunResultViewModel, IControlUpdater<Run>
    {
        private Run _run;
        private string _resultText;
        private SaveFileDialog FileDialog { get; }

        private IZoomControl Zoom { get; }

        private WebViewPdfExporter BrowserPdfExporter { get; }

        private WebViewHtmlPrinter BrowserPrinter { get; }

        private ILormeLia WebBrowser { get; }

        private AsyncActionQueue AsyncActionQueue { get; }

        /// <summary>
        /// Reciprocal of the current zoom, e.g. a zoom of 2.0 gives 0.5. A zoom of zero falls back
        /// to 1 so there is no division by zero.
        /// </summary>
        public double InvertedZoomValue => Zoom.CurrentZoomValue != 0
            ? 1 / Zoom.CurrentZoomValue
            : 1;

        public object HtmlView => WebBrowser.BrowserView;

        public RunResultToolViewModel(Run run,
                                      IZoomControl zoomControl,
                                      ILormeLia browser,
                                      IDialogService dialogService)
        {
            _ = new[] { '*', ' ', '\'', ':' };
            _run = run ?? throw new ArgumentNullException(nameof(run));

            Zoom = zoomControl ?? throw new ArgumentNullException(nameof(zoomControl));
            Zoom.ZoomValueChanged += ZoomValueChanged;
            // The suggested file name is the run name with every character from
            // Path.GetInvalidFileNameChars removed, one Replace per character. For example, "A/B"
            // becomes "AB" on Windows. Run.Name must be non-null, because Replace is called on it.
            FileDialog = new SaveFileDialog
            {
                FileName = Path.GetInvalidFileNameChars().Aggregate(_run.Name, (current, c) => current.Replace(c.ToString(CultureInfo.InvariantCulture), "")),
                AddExtension = true,
                DefaultExt = ".pdf", Filter = "Pdf-files|*.pdf"
            };

            // Must exist before UpdateControls runs at the end of the constructor, because setting
            // an HTML ResultText enqueues a browser load on this queue.
            AsyncActionQueue = new AsyncActionQueue();

            WebBrowser = browser ?? throw new ArgumentNullException(nameof(browser));
            BrowserPdfExporter = new WebViewPdfExporter(browser, dialogService);
            BrowserPrinter = new WebViewHtmlPrinter(browser);
            // Starts the browser at the zoom control's current value; later changes arrive through
            // ZoomValueChanged.
            WebBrowser.ZoomLevel = Zoom.CurrentZoomValue;

            // Runs last because it may set ResultText, which needs WebBrowser and AsyncActionQueue
            // to be assigned already.
            UpdateControls(run);
        }

        /// <summary>
        /// Runs as a queued action. It only acts on HTML reports: it asks for a target path,
        /// creates the folder if it is missing, then renders ResultText to PDF. A non-HTML report
        /// or a cancelled dialog ends it without doing anything.
        /// </summary>
        private async Task ExportToPdf()
        {
            if (!IsHtmlReport)
            {
                return;
            }

            if (FileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string filePath = Path.GetFullPath(FileDialog.FileName);
            string directoryName = Path.GetDirectoryName(filePath);
            // GetDirectoryName returns null for a root path, in which case no folder is created.
            if (directoryName != null)
            {
                Directory.CreateDirectory(directoryName);
            }

            await BrowserPdfExporter.ExportHtmlAsPdf(ResultText, filePath);
        }

        /// <summary>
        /// Queued, so the caller returns at once. The printer replaces the browser content with
        /// ResultText, writes it to a temporary PDF, navigates to that file and opens the print
        /// dialog.
        /// </summary>
        private void PrintHtml()
        {
            AsyncActionQueue.EnqueueBackgroundAction(async () =>
            {
                await BrowserPrinter.PrintHtml(ResultText);
            }, false);
        }

        /// <summary>
        /// Keeps the browser zoom in step with the shared control and tells bindings that
        /// InvertedZoomValue has changed.
        /// </summary>
        private void ZoomValueChanged(object sender, ZoomChangedEventArgs args)
        {
            WebBrowser.ZoomLevel = args.NewZoomValue;
            RaisePropertyChanged(() => InvertedZoomValue);
        }

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", MessageId = "0#")]
        public void UpdateControls(Run run)
        {
            // A null run is accepted and shows the no-data text.
            _run = run;
            var noResultDataFoundInRun = "This run does not contain any result data.";
            if (_run?.RunData == null)
            {
                ResultText = noResultDataFoundInRun;
                return;
            }

            // A missing or empty result element also falls back to the no-data message.
            var resultFromXml = GetResultFromXml(_run.RunData);
            ResultText = !string.IsNullOrEmpty(resultFromXml)
                ? resultFromXml
                : noResultDataFoundInRun;
        }

        public string ResultText
        {
            get => _resultText;
            set
            {
                // Equal text returns early, so the browser is not reloaded and no notices are
                // raised.
                if (_resultText == value)
                {
                    return;
                }

                _resultText = value;
                // IsHtmlReport reads _resultText, which already holds the new value, so this check
                // sees the new text.
                if (IsHtmlReport)
                {
                    LoadHtmlIntoBrowser(value);
                }

                // IsHtmlReport, IsRtfReport and CanSaveToPdf are all derived from ResultText, so
                // each one needs its own notice.
                RaisePropertyChanged(() => ResultText);
                RaisePropertyChanged(() => IsHtmlReport);
                RaisePropertyChanged(() => IsRtfReport);
                RaisePropertyChanged(() => CanSaveToPdf);
            }
        }

        private void LoadHtmlIntoBrowser(string value)
        {
            AsyncActionQueue.EnqueueBackgroundAction(async () => await WebBrowser.SetContentAsync(value), false);
        }

        /// <summary>
        /// A plain substring test: a body tag with attributes, e.g. "&lt;body class=x&gt;", does
        /// not match and takes the RTF path. UpdateControls assigns a string on every path during
        /// construction, so the text is non-null here.
        /// </summary>
        public bool IsHtmlReport => ResultText.Contains("<body>");

        public bool IsRtfReport => !IsHtmlReport;

        public bool CanSaveToPdf => IsHtmlReport;

        public bool CanPrint => true;

        public bool CanExportPdf => IsHtmlReport;

        /// <summary>
        /// HTML reports print through the browser; anything else is written to an .rtf file and
        /// opened in WordPad.
        /// </summary>
        public void Print()
        {
            if (IsHtmlReport)
            {
                PrintHtml();
            }
            else
            {
                OpenInWordpad();
            }
        }

        public void ExportPdf()
        {
            AsyncActionQueue.EnqueueBackgroundAction(ExportToPdf, false);
        }

        public bool IncludeRunInformationInPrint => false;

        /// <summary>
        /// Writes the extracted result to an "Rtf" subfolder of the ControlSoftware folder, as
        /// "&lt;run name&gt;.rtf". This overwrites any earlier file for a run with the same cleaned
        /// name. It parses _run.RunData again, so RunData must be non-null.
        /// </summary>
        protected void OpenInWordpad()
        {
            string directoryPath = Path.Combine(Solrato.Platform20.Common.ProgramData.Folders.ControlSoftware(), "Rtf");

            if (!Directory.Exists(directoryPath))
            {
                Directory.CreateDirectory(directoryPath);
            }

            string runName = Path.GetInvalidFileNameChars().Aggregate(_run.Name, (current, ch) => current.Replace(ch.ToString(), ""));
            string tempPath = Path.Combine(directoryPath, $"{runName}.rtf");

            // The using block closes the file before WordPad starts, so the whole text is on disk
            // when WordPad opens it.
            using (StreamWriter sw = new StreamWriter(tempPath))
            {
                sw.Write(GetResultFromXml(_run.RunData));
            }

            // The path is quoted so that spaces in folder or run names still reach WordPad as a
            // single argument.
            Process.Start("wordpad", $"\"{tempPath}\"");
        }

        /// <summary>
        /// Disposes the browser if it is disposable and unhooks the zoom handler, so the shared
        /// zoom control no longer keeps this view model alive.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            (WebBrowser as IDisposable)?.Dispose();
            if (Zoom != null)
            {
                Zoom.ZoomValueChanged -= ZoomValueChanged;
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public string GetResultFromXml(string runData)
        {
            string result = string.Empty;
            var document = XElement.Parse(runData);
            XElement resultElement = document.Element("result");
            if (resultElement != null)
            {
                result = resultElement.Value;
            }

            return result;
        }
    }
}
