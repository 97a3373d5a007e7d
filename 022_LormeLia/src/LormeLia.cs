using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;
using System;
using System.Threading.Tasks;
using System.Windows.Interop;

namespace LormeLia
{
    /// <summary>
    /// This class encapsulates a WebView2 browser control.
    /// </summary>
    public sealed class LormeLia : ILormeLia
    {
        /// <summary>
        /// Factory method to create a LormeLia instance
        /// </summary>
        /// <param name="browserEnvironment">browser environment to use</param>
        /// <returns>A new LormeLia instance</returns>
        public static LormeLia CreateNewWebBrowser(CoreWebView2Environment browserEnvironment)
        {
            WebView2 browserControl = new WebView2();
            // Not awaited, so the core may still be starting; every public operation therefore
            // awaits EnsureSettings before touching CoreWebView2.
            browserControl.EnsureCoreWebView2Async(browserEnvironment);
            return new LormeLia(browserControl, browserEnvironment);
        }

        /// <summary>
        /// Access to the html content of the current page
        /// </summary>
        public string HtmlContent { get; private set; } = "";

        /// <summary>
        /// Private constructor to ensure the usage of the create method.
        /// </summary>
        /// <param name="browser">browser control to wrap</param>
        /// <param name="browserEnvironment">browser environment to use</param>
        private LormeLia(WebView2 browser, CoreWebView2Environment browserEnvironment)
        {
            Browser = browser ?? throw new ArgumentNullException(nameof(browser));
            BrowserEnvironment = browserEnvironment ?? throw new ArgumentNullException(nameof(browserEnvironment));
        }

        /// <summary>
        /// Provides access to the browser environment.
        /// </summary>
        private CoreWebView2Environment BrowserEnvironment { get; }

        /// <summary>
        /// Provides access to the engine of the internal browser
        /// </summary>
        private WebView2 Browser { get; }

        /// <summary>
        /// Provides access to the current browser zoom level
        /// </summary>
        public double ZoomLevel
        {
            get => Browser.ZoomFactor;
            set
            {
                // Clamps the zoom to the range 0.1 to 2, so 5 becomes 2 and 0 becomes 0.1.
                double boundedValue = Math.Min(Math.Max(0.1, value), 2);
                Browser.ZoomFactor = boundedValue;
            }
        }

        /// <summary>
        /// Provides access to the Browser control.
        /// </summary>
        public object BrowserView => Browser;

        /// <summary>
        /// Sets the current content
        /// </summary>
        /// <param name="html">html to show</param>
        /// <returns>async result</returns>
        public Task SetContentAsync(string html) => SetContentAsync(html, (WebView2 browser, string h) => { HtmlContent = h; browser.NavigateToString(h); });

        /// <summary>
        /// navigate to an uri
        /// </summary>
        /// <param name="uri">uri to navigate to</param>
        /// <returns>async result</returns>
        public Task NavigateAsync(string uri) => SetContentAsync(uri, (WebView2 browser, string u) => browser.CoreWebView2.Navigate(u));


        /// <summary>
        /// helper function to unify the wait/write handling for NavigateAsync and SetContentAsync
        /// </summary>
        /// <param name="html">html to show</param>
        /// <param name="navigator">navigator to use for updating the content</param>
        /// <returns>async task</returns>
        private async Task SetContentAsync(string html, Action<WebView2, string> navigator)
        {
            await EnsureSettings();
            using (AwaitableEventHandle waitHandle = new AwaitableEventHandle(false))
            {
                // The handler is attached before navigating so a completion raised during the
                // navigator call is not missed.
                void waiter(object _, CoreWebView2NavigationCompletedEventArgs sol) => waitHandle.Signal();
                Browser.NavigationCompleted += waiter;
                try
                {
                    // For NavigateAsync, HtmlContent is left unchanged and still holds the last html
                    // set through SetContentAsync.
                    navigator(Browser, html);
                    // If no completion arrives within 10 seconds the wait just ends without an error,
                    // so callers cannot tell a slow page from a loaded one.
                    await waitHandle.WaitOneAsync(TimeSpan.FromSeconds(10));
                }
                finally
                {
                    // Detached before the handle is disposed so a later completion cannot call Signal
                    // on a disposed semaphore.
                    Browser.NavigationCompleted -= waiter;
                }
            }
        }

        /// <summary>
        /// Makes our Print-method availible in terms of the interface
        /// </summary>
        /// <param name="outputFile">where to store the pdf</param>
        /// <returns>true if successful</returns>
        public async Task<bool> ExportPdf(string outputFile)
        {
            await EnsureSettings();
            CoreWebView2PrintSettings printSettings = CreateValidPrintSettings();
            // Returns the result of the runtime rather than throwing, so a false value is the only
            // sign of a failed export.
            bool success = await Browser.CoreWebView2.PrintToPdfAsync(outputFile, printSettings);
            return success;
        }

        /// <summary>
        /// Open the print dialog
        /// </summary>
        /// <returns>an async task</returns>
        public async Task OpenPrintDialog()
        {
            await EnsureSettings();
            // Runs while IsScriptEnabled is false; ExecuteScriptAsync still executes script
            // injected by the host.
            await Browser.ExecuteScriptAsync("window.print();");
        }


        /// <summary>
        /// lazy initializer for the browser's settings
        /// </summary>
        /// <returns>an async task</returns>
        private async Task EnsureSettings()
        {
            // Awaiting again is needed because the factory call was not awaited; a repeat call
            // with the same environment returns the finished initialisation.
            await Browser.EnsureCoreWebView2Async(BrowserEnvironment);

            // These settings are written on every call, so each navigation and print reapplies
            // them.
            CoreWebView2Settings browserSettings = Browser.CoreWebView2.Settings;
            browserSettings.AreBrowserAcceleratorKeysEnabled = false;
            browserSettings.AreDefaultContextMenusEnabled = false;
            browserSettings.AreDevToolsEnabled = false;
            browserSettings.IsStatusBarEnabled = false;
            browserSettings.AreHostObjectsAllowed = false;
            browserSettings.IsWebMessageEnabled = false;
            // Page scripts are off, so loaded content must not rely on JavaScript to render before
            // NavigationCompleted.
            browserSettings.IsScriptEnabled = false;
            browserSettings.AreDefaultScriptDialogsEnabled = false;
        }

        /// <summary>
        /// Creates a new print settings object for use with the print and printToPdf commands.
        /// The initial values could be overridden if required.
        /// </summary>
        /// <returns>the print settings object</returns>
        private CoreWebView2PrintSettings CreateValidPrintSettings()
        {
            CoreWebView2PrintSettings printSettings = BrowserEnvironment.CreatePrintSettings();
            printSettings.ShouldPrintHeaderAndFooter = false;
            // Sizes are in inches: 8.5 by 11 is a US Letter page.
            printSettings.PageHeight = 11;
            printSettings.PageWidth = 8.5;
            printSettings.Orientation = CoreWebView2PrintOrientation.Portrait;
            printSettings.ShouldPrintSelectionOnly = false;
            // Only top and bottom margins are set; left and right keep the defaults of the created
            // settings object.
            printSettings.MarginTop = 0.2;
            printSettings.MarginBottom = 0.0;
            return printSettings;
        }


        /// <summary>
        /// Helper method to release the browser.
        /// </summary>
        public void Dispose()
        {
            Browser.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
