/*
 * Gathers a command's output lines into one string. When the exit code arrives, it completes a
 * task with both as a CommandResult, set through the injected invoker. CancelTask cancels that
 * same task instead.
 */
using System.Text;
using System.Threading.Tasks;

namespace Solrato.InstrumentCommunication.Catchers
{
    internal class AsyncCommandResponseCatcher : IResponseCatcher
    {
        private readonly IActionInvoker _actionInvoker;
        private readonly StringBuilder _outputBuilder = new StringBuilder();
        private readonly TaskCompletionSource<CommandResult> _commandCompletionSource;

        public Task<CommandResult> Task => _commandCompletionSource.Task;

        public AsyncCommandResponseCatcher(IActionInvoker actionInvoker)
        {
            _actionInvoker = actionInvoker;
            _commandCompletionSource = new TaskCompletionSource<CommandResult>();
        }

        public void ReceiveOutput(string output)
        {
            // A separator goes only between lines, so "a" then "b" yields "a\nb". An empty first
            // line leaves the length at 0, so it leaves no trace.
            if (_outputBuilder.Length > 0)
                _outputBuilder.Append('\n');
            _outputBuilder.Append(output);
        }

        public void ReceiveExitCode(ExitCode exitCode)
        {
            _actionInvoker.SetAsyncResult(_commandCompletionSource,
                                          new CommandResult(exitCode, _outputBuilder.ToString()));
        }

        public void CancelTask() => _commandCompletionSource.SetCanceled();
    }
}
