using System;
using System.Threading.Tasks;

namespace Solrato.InstrumentCommunication.Catchers
{
    /// <summary>
    /// Collects uploaded bytes in the base class memory stream and, on the exit code, returns them
    /// decoded as text.
    /// </summary>
    internal class AsyncUploadTextFileResponseCatcher : UploadFileResponseCatcherBase, IResponseCatcher
    {
        private readonly IActionInvoker _actionInvoker;
        private readonly TaskCompletionSource<string> _taskCompletionSource = new TaskCompletionSource<string>();
        public Task<string> Task => _taskCompletionSource.Task;

        public AsyncUploadTextFileResponseCatcher(IActionInvoker actionInvoker)
        {
            _actionInvoker = actionInvoker;
        }

        public void ReceiveOutput(string output)
        {
            // Normally, void methods have no output. However, the reserved __void__ args will cause
            // command output in the current directory. That output is simply discarded.
        }

        /// <summary>
        /// The stream is disposed on every path, after the content has been read, because
        /// UploadedContentAsText needs the stream still open.
        /// </summary>
        public void ReceiveExitCode(ExitCode exitCode)
        {
            try
            {
                if (exitCode.IsError)
                    _taskCompletionSource.SetException(new InstrumentErrorException(exitCode));
                else
                    _actionInvoker.SetAsyncResult(_taskCompletionSource, UploadedContentAsText());
                Dispose();
            }
            catch (Exception e)
            {
                // Dispose runs before TrySetException, which leaves the task alone if it was
                // already completed, for example when the invoker failed after setting the result.
                Dispose();
                _taskCompletionSource.TrySetException(e);
            }
        }

        /// <summary>
        /// Cancelling does not dispose the upload stream.
        /// </summary>
        public void CancelTask() => _taskCompletionSource.SetCanceled();
    }
}
