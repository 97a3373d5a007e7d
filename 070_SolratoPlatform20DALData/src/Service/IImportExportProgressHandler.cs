using System.Threading;

namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// This interface defines callback methods for a handler that is used when importing or exporting resources
    /// </summary>
    public interface IImportExportProgressHandler
    {
        /// <summary>
        /// Gets the cancellation token.
        /// </summary>
        /// <value>
        /// The cancellation token.
        /// </value>
        CancellationToken Token { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is cancellation requested.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cancellation is requested; otherwise, <c>false</c>.
        /// </value>
        bool IsCancellationRequested { get; }

        /// <summary>
        /// Throws cancel exception if cancel is requested
        /// </summary>
        void ThrowIfCancellationRequested();

        /// <summary>
        /// Show import / export progress
        /// </summary>
        /// <param name="heading">Heading text</param>
        /// <param name="fileName">File Name</param>
        void Show(string heading, string fileName);

        /// <summary>
        /// Called when there is a change in progress information
        /// </summary>
        /// <param name="progressMessage">Progress message</param>
        void ReportProgress(string progressMessage);

        /// <summary>
        /// Method that is called when the cancel button is pressed
        /// </summary>
        void Cancel();
    }
}
