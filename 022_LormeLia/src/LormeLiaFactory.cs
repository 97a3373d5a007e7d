using Microsoft.Web.WebView2.Core;
using System;
using System.Threading.Tasks;

namespace LormeLia
{
    /// <summary>
    /// Factory class to create instances of ILormeLia having the same well defined implementation based on WebView2.
    /// </summary>
    public sealed class LormeLiaFactory : ILormeLiaFactory
    {
        /// <summary>
        /// Factory to create a new LormeLiaFactory async to initialize the WebView2
        /// </summary>
        /// <param name="userDataFolder">user data folder for webview to use</param>
        /// <returns>a new LormeLiaFactory instance</returns>
        public static async Task<LormeLiaFactory> CreateAsync(string userDataFolder)
        {
            // by default gpu-rendering is enabled automatically and could cause crashes on unsupported hardware.
            CoreWebView2EnvironmentOptions options = new CoreWebView2EnvironmentOptions(additionalBrowserArguments: "--disable-gpu");

            // A null browser folder uses the installed WebView2 runtime; the user data folder
            // holds the profile shared by every browser this factory makes.
            CoreWebView2Environment browserEnvironment = await CoreWebView2Environment.CreateAsync(null, userDataFolder, options);

            // One environment is shared by all browsers created here, so they share one browser
            // process and its GPU setting.
            return new LormeLiaFactory(browserEnvironment);
        }

        /// <summary>
        /// Creates a new instance of WebBrowserFactory.
        /// </summary>
        /// <param name="browserEnvironment">webview2 runtime environment to use</param>
        public LormeLiaFactory(CoreWebView2Environment browserEnvironment)
        {
            // The public constructor skips the --disable-gpu option that CreateAsync adds, so an
            // environment passed in directly keeps its own arguments.
            BrowserEnvironment = browserEnvironment ?? throw new ArgumentNullException(nameof(browserEnvironment));
        }

        /// <summary>
        /// WebView2 runtime environment holding all required configuration
        /// </summary>
        private CoreWebView2Environment BrowserEnvironment { get; }

        /// <summary>
        /// Creates a new browser instance
        /// </summary>
        /// <returns>An ILormeLia instance</returns>
        public ILormeLia CreateBrowser() => LormeLia.CreateNewWebBrowser(BrowserEnvironment);
    }
}
