/*
 * Fetches instrument diagnostics files through the uploader, either ahead of time on one
 * background thread or on demand. StartPrefetchingDiagnosticsFiles starts a thread only when none
 * is recorded. CollectDiagnosticsFiles waits for that thread and returns its result, or uploads
 * synchronously when there is no thread. CancelCollectionAndClear cancels the work and forgets
 * both the thread and its result.
 */
using System.Collections.Generic;
using System.Threading;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;
namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class InstrumentDiagnostics : IInstrumentDiagnostics
    {
        private Thread _thread;
        private readonly InstrumentDiagnosticsUploader _diagnosticsUploader;
        private IReadOnlyList<InstrumentDiagnosticsFile> _diagnosticsFiles;
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Copied before the thread starts, so ThreadProcedure never reads
        /// _cancellationTokenSource, which other methods replace or set to null.
        /// </summary>
        private CancellationToken _prefetchToken;

        public InstrumentDiagnostics(InstrumentDiagnosticsUploader diagnosticsUploader)
        {
            _diagnosticsUploader = diagnosticsUploader;
        }

        private void ThreadProcedure()
        {
            _diagnosticsFiles = _diagnosticsUploader.UploadAll(_prefetchToken);
        }

        public void StartPrefetchingDiagnosticsFiles()
        {
            if(_thread == null)
            {
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
                _prefetchToken = _cancellationTokenSource.Token;
                _thread = new Thread(ThreadProcedure) { IsBackground = true, Name = "InstrumentDiagnostics" };
                _thread.Start();
            }
        }

        public IReadOnlyList<InstrumentDiagnosticsFile> CollectDiagnosticsFiles()
        {
            // The local copy keeps a concurrent CancelCollectionAndClear, which sets _thread to
            // null, from leaving Join without a thread.
            Thread stack = _thread;
            if (stack == null)
            {
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
                return _diagnosticsUploader.UploadAll(_cancellationTokenSource.Token);
            }
            stack.Join();
            return _diagnosticsFiles;
        }

        public void CancelCollectionAndClear()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            _cancellationTokenSource = null;
            _diagnosticsFiles = new InstrumentDiagnosticsFile[0];
            // With no thread recorded, the next CollectDiagnosticsFiles uploads again
            // synchronously instead of joining the cancelled thread. That thread is not waited for
            // here.
            _thread = null;

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_cancellationTokenSource", Justification = "CA bug cannot handle the  .? operator")]
        public void Dispose()
        {
            _cancellationTokenSource?.Cancel();
            Thread thread = _thread;
            // Joining before the uploader is disposed keeps the prefetch thread from still using
            // it.
            thread?.Join();
            _cancellationTokenSource?.Dispose();
            _diagnosticsUploader.Dispose();
        }
    }
}
