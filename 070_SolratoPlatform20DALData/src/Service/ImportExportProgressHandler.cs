/*
 * Connects a progress dialog service to a cancellation token for an import or export. The
 * constructor subscribes to the service's CancelRequested event, so a cancel from the dialog
 * cancels the token source, just as Cancel does. Worker code then polls IsCancellationRequested or
 * calls ThrowIfCancellationRequested. Show must run before ReportProgress, because ReportProgress
 * reuses the heading and file name that Show stores. Dispose unsubscribes from the event and
 * closes the dialog.
 */
using System;
using System.Threading;
using Solrato.Platform20.Common.Services;

namespace Solrato.Platform20.DAL.Data.Service
{
    public sealed class ImportExportProgressHandler : IImportExportProgressHandler, IDisposable
    {
        private const string CancelingMessage = "Canceling the import";
        private readonly IProgressService _progressService;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private string _heading;
        private string _fileName;
        private bool _isDisposed;

        public CancellationToken Token
        {
            get { return _cancellationTokenSource.Token; }
        }

        public bool IsCancellationRequested
        {
            get { return Token.IsCancellationRequested; }
        }

        public ImportExportProgressHandler(IProgressService progressService)
        {
            _progressService = progressService;
            _progressService.CancelRequested += CancelRequestedHandler;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void ThrowIfCancellationRequested()
        {
            Token.ThrowIfCancellationRequested();
        }

        public void Show(string heading, string fileName)
        {
            _heading = heading;
            _fileName = fileName;
            _progressService.Show(heading, _fileName, true);
            _progressService.UpdateIndeterminate();
        }

        public void ReportProgress(string progressMessage)
        {
            // The message goes on a second line under the file name. For file "a.xml" and message
            // "Step 2", the text is "a.xml\nStep 2" under the unchanged heading.
            _progressService.Show(_heading, _fileName + "\n" + progressMessage, true);
            _progressService.UpdateIndeterminate();
        }

        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }

        public void Close()
        {
            _progressService.Close();
        }

        public void Dispose()
        {
            // The flag stops a repeated Dispose from unsubscribing and closing the dialog a second
            // time.
            if (_isDisposed)
            {
                return;
            }

            _progressService.CancelRequested -= CancelRequestedHandler;
            _progressService.Close();

            _isDisposed = true;
        }

        private void CancelRequestedHandler(object sender, EventArgs e)
        {
            _cancellationTokenSource.Cancel();
        }
    }
}
