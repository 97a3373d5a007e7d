/*
 * Renders an HTML string to a PDF file by loading it into the given browser and asking the browser
 * to export it. A disposed browser is reported to the user as an info message instead of an
 * exception; other exceptions reach the caller.
 */
using System;
using System.Threading.Tasks;
using LormeLia;
using Solrato.Platform20.Common.DialogService;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    public sealed class WebViewPdfExporter
    {
        public WebViewPdfExporter(ILormeLia browser, IDialogService dialogService)
        {
            Browser = browser ?? throw new ArgumentNullException(nameof(browser));
            // May be null; the message for a disposed browser is then skipped.
            DialogService = dialogService;
        }
        
        private ILormeLia Browser { get; }

        private IDialogService DialogService { get; }

        public async Task ExportHtmlAsPdf(string html, string filePath)
        {
            try
            {
                // Loading replaces whatever the browser was showing, so the exported PDF reflects
                // this html.
                await Browser.SetContentAsync(html);
                await Browser.ExportPdf(filePath);
            }
            catch (ObjectDisposedException)
            {
                DialogService?.ShowMessageBoxInfo("Failed to save PDF because the run ended. Please open the run and save PDF again.");
            }
        }
    }
}
