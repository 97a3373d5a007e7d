using System;
using System.IO;
using System.Threading.Tasks;
using LormeLia;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    /// <summary>
    /// Contains methods for printing the provided Html using an ILormeLia (e.g. wpf-webview)
    /// </summary>
    public sealed class WebViewHtmlPrinter
    {
        public WebViewHtmlPrinter(ILormeLia browser)
        {
            Browser = browser ?? throw new ArgumentNullException(nameof(browser));
        }

        private ILormeLia Browser { get; }

        /// <summary>
        /// Loads the HTML, exports it to a temporary PDF, shows that PDF and opens the print dialog
        /// on it. The order matters because only the PDF is printed.
        /// </summary>
        public async Task PrintHtml(string html)
        {
            // There doesn't seem to be any way to print a web view directly, but it can print Pdf on Windows 10.
            // Therefore, we write the HTML to an Pdf file and ask wpf-webview to print it.
            // To avoid bloating the user's temp directory and keyboard monkeys asking what that random file on their hard drive is,
            // we delete the file after we think enough time has passed for the print to be complete.
            string tempFile = Path.GetTempPath() + Guid.NewGuid() + ".pdf";
            await Browser.SetContentAsync(html);
            await Browser.ExportPdf(tempFile);
            await Browser.NavigateAsync("file://" + tempFile.Replace('\\', '/'));
            await Browser.OpenPrintDialog();
            // Not awaited, so the caller returns once the dialog opens while the file is removed
            // later in the background.
            Task.Run(() => DeleteFile(tempFile));
        }

        /// <summary>
        /// Retries every 10 seconds until the file is gone. A file still open for printing fails to
        /// delete and is tried again, and all errors are swallowed. Being async void, it must never
        /// let an exception escape.
        /// </summary>
        [SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "We want this to be completely quiet")]
        private static async void DeleteFile(string filename)
        {
            while (File.Exists(filename))
            {
                await Task.Delay(TimeSpan.FromSeconds(10));
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                }
            }
        }
    }
}
