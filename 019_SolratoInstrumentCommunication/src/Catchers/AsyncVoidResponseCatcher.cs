using System;
using System.Threading.Tasks;

namespace Solrato.InstrumentCommunication.Catchers
{
    /// <summary>
    /// Completes a result-less task: faulted with InstrumentErrorException on an error exit code,
    /// otherwise completed with null through the invoker.
    /// </summary>
    internal class AsyncVoidResponseCatcher : IResponseCatcher
    {
        private readonly IActionInvoker _actionInvoker;
        private readonly TaskCompletionSource<object> _taskCompletionSource = new TaskCompletionSource<object>();
        public Task Task => _taskCompletionSource.Task;

        public AsyncVoidResponseCatcher(IActionInvoker actionInvoker)
        {
            _actionInvoker = actionInvoker;
        }

        public void ReceiveOutput(string output)
        {
            // Normally, void methods have no output. However, the reserved __void__ args will cause
            // command output in the current directory. That output is simply discarded.
        }

        public void ReceiveExitCode(ExitCode exitCode)
        {
            // Any exception thrown while setting the result is moved into the task instead of
            // escaping to the packet receiving side.
            try
            {
                if (exitCode.IsError)
                    _taskCompletionSource.SetException(new InstrumentErrorException(exitCode));
                else
                    _actionInvoker.SetAsyncResult(_taskCompletionSource, null);
            }
            catch (Exception e)
            {
                // TrySetException leaves the task alone if it was already completed, for example when the
                // invoker failed after setting the result.
                _taskCompletionSource.TrySetException(e);
            }
        }

        public void CancelTask() => _taskCompletionSource.SetCanceled();
    }
}
