using System;
using System.Threading.Tasks;

namespace LormeLia
{
    /// <summary>
    /// interface making up a well defined usage for LormeLia instances
    /// </summary>
    public interface ILormeLia: IDisposable
    {
        /// <summary>
        /// Makes our html setting method availible in terms of the interface
        /// </summary>
        /// <param name="html">html to show</param>
        /// <returns>an async task</returns>
        Task SetContentAsync(string html);

        /// <summary>
        /// navigate to an uri
        /// </summary>
        /// <param name="uri">uri to navigate to</param>
        /// <returns>async result</returns>
        Task NavigateAsync(string uri);
        
        /// <summary>
        /// Makes our print method availible in terms of the interface
        /// </summary>
        /// <param name="outputFile">where to store the pdf</param>
        /// <returns>true if successful</returns>
        Task<bool> ExportPdf(string outputFile);
        
        /// <summary>
        /// Open the print dialog
        /// </summary>
        /// <returns>an async task</returns>
        Task OpenPrintDialog();

        /// <summary>
        /// Provides access to the current browser zoom level
        /// </summary>
        double ZoomLevel { get; set; }
        
        /// <summary>
        /// Provides the html content of the current page
        /// </summary>
        string HtmlContent { get; }

        /// <summary>
        /// Provides access to the Browser control.
        /// </summary>
        object BrowserView { get; }
    }
}
