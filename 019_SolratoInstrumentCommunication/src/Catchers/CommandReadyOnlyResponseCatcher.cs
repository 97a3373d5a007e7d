/*
 * Buffers all output lines, joined by '\n', and delivers them once, paired with the exit code, to
 * one ready handler run through the injected invoker. No callback fires per line.
 */
using System;
using System.Text;

namespace Solrato.InstrumentCommunication.Catchers
{
    internal class CommandReadyOnlyResponseCatcher : IResponseCatcher
    {
        private readonly IActionInvoker _actionInvoker;
        private readonly Action<CommandResult> _readyHandler;
        private readonly StringBuilder _outputBuilder = new StringBuilder();

        public CommandReadyOnlyResponseCatcher(IActionInvoker actionInvoker, Action<CommandResult> readyHandler)
        {
            _actionInvoker = actionInvoker;
            _readyHandler = readyHandler;
        }

        public void ReceiveOutput(string output)
        {
            if (_outputBuilder.Length > 0)
                _outputBuilder.Append('\n');
            _outputBuilder.Append(output);
        }

        public void ReceiveExitCode(ExitCode exitCode)
        {
            // ToString snapshots the text gathered so far, so output arriving after the exit code
            // is not passed on.
            _actionInvoker.InvokeAction(_readyHandler, new CommandResult(exitCode, _outputBuilder.ToString()));
        }
    }
}
