/*
 * Passes each output line and the exit code straight to caller-supplied callbacks, with no
 * buffering. Each call goes through the injected invoker, which gets the callback and its
 * argument.
 */
using System;

namespace Solrato.InstrumentCommunication.Catchers
{
    internal class CommandOutputResponseCatcher : IResponseCatcher
    {
        private readonly IActionInvoker _actionInvoker;
        private readonly Action<string> _outputCallback;
        private readonly Action<ExitCode> _readyCallback;

        public CommandOutputResponseCatcher(IActionInvoker actionInvoker, Action<string> outputCallback,
                                            Action<ExitCode> readyCallback)
        {
            _actionInvoker = actionInvoker;
            _outputCallback = outputCallback;
            _readyCallback = readyCallback;
        }

        public void ReceiveOutput(string output) => _actionInvoker.InvokeAction(_outputCallback, output);

        /// <summary>
        /// The exit code is passed on unchecked; judging success or error is left to the callback.
        /// </summary>
        public void ReceiveExitCode(ExitCode exitCode) => _actionInvoker.InvokeAction(_readyCallback, exitCode);
    }
}
