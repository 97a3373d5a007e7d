/*
 * Queues MDL commands given from outside and sends them to the instrument callback one at a time,
 * reporting each completion to the interactive run listener. WaitAndProcessNextCommand takes the
 * oldest queued command, awaits it, and polls every 500 ms while the queue is empty. The loop ends
 * once the shared cancellation source is cancelled, which ending, aborting, auto stopping or
 * starting a new cycle all do. An unexpected exit of the callback is reported to the listener
 * unless the run was aborted through this handler, and abort is then disabled.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands
{
    internal class InteractiveRunHandler : IInteractiveRunHandler
    {
        /// <summary>
        /// Static, so one lock guards the command lists of all handler instances.
        /// </summary>
        private static readonly object LockObject = new object();
        private readonly IInstrument _instrument;
        private readonly IInteractiveRunCallback _interactiveRunCallback;
        private readonly IInstrumentCallback _instrumentCallback;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly List<string> _commands;
        /// <summary>
        /// Set before an abort so that the exit the abort causes is not reported as unexpected.
        /// </summary>
        private bool _isAborted;

        public InteractiveRunHandler(IInstrument instrument, IInstrumentCallback instrumentCallback, IInteractiveRunCallback interactiveRunCallback)
        {
            _instrument = instrument;
            _instrumentCallback = instrumentCallback;
            _interactiveRunCallback = interactiveRunCallback;
            _cancellationTokenSource = new CancellationTokenSource();
            _commands = new List<string>();

            _instrumentCallback.UnexpectedExit += OnInstrumentUnexpectedExit;
        }

        private void OnInstrumentUnexpectedExit(object sender, CallbackUnexpectedExitEventArgs callbackUnexpectedExitEventArgs)
        {
            if (!_isAborted)
            {
                _interactiveRunCallback.InstrumentUnexpectedExit();
            }
            // Unsubscribes so the unexpected exit is handled once.
            _instrumentCallback.UnexpectedExit -= OnInstrumentUnexpectedExit;
            OnAbortEnabledChanged(false);
        }

        internal void OnAbortEnabledChanged(bool isAbortEnabled)
        {
            _interactiveRunCallback.AbortEnabledChanged(isAbortEnabled);
        }

        internal void OnProgressCountdownChanged(bool isPaused)
        {
            _interactiveRunCallback.ProgressCountdownChanged(isPaused);
        }

        public System.TimeSpan EstimateRunTime(string mdl)
        {
            var estimateResult = _instrumentCallback.EstimateRuntimeAndBufferConsumption(mdl);
            // Runtime is taken as seconds, for example 90 gives a span of 1 minute 30 seconds.
            return System.TimeSpan.FromSeconds(estimateResult.Runtime);
        }

        /// <summary>
        /// Only queues the command; it runs when the loop reaches it, in the order added.
        /// </summary>
        public void StartCommand(string mdl)
        {
            lock (LockObject)
            {
                _commands.Add(mdl);
            }
        }

        public void EndInteractiveRun()
        {
            // The method is only exited while the callback is still alive; the loop is cancelled
            // either way.
            if (_instrumentCallback.IsAlive)
            {
                _instrumentCallback.ExitCommand(HowToExit.ExitMethod);
                _instrumentCallback.UnexpectedExit -= OnInstrumentUnexpectedExit;
            }
            _cancellationTokenSource.Cancel();
        }

        public void EndCycleAndStartNewCycle(string newCycleMdl)
        {
            // Cancelled first so the loop takes no queued command before the new cycle's MDL is
            // appended.
            _cancellationTokenSource.Cancel();
            _instrumentCallback.ExitAndAppendMainMdlCommands(newCycleMdl);
        }

        public void AbortInteractiveRun(bool abortWithWash)
        {
            // The flag is set before Abort so the exit event raised during the abort sees it. If
            // Abort throws, the flag is reset and the exception is passed on, so a later exit is
            // reported again.
            _isAborted = true;
            _cancellationTokenSource.Cancel();
            try
            {
                _instrument.Abort(abortWithWash);
            }
            catch
            {
                _isAborted = false;
                throw;
            }
        }


        internal async Task WaitAndProcessNextCommand()
        {
            while (!_cancellationTokenSource.IsCancellationRequested)
            {
                // An empty string stands for no command, so a queued empty or null command is
                // removed and skipped.
                var currentCommand = string.Empty;
                lock (LockObject)
                {
                    // The head is taken under the lock and sent outside it, so StartCommand is not
                    // blocked while a command runs.
                    if (_commands.Any())
                    {
                        currentCommand = _commands.First();
                        _commands.RemoveAt(0);
                    }
                }

                if (!string.IsNullOrEmpty(currentCommand))
                {
                    await SendCommandAndWait(currentCommand);
                }
                else
                {
                    // Waiting ...
                    await Task.Delay(500);
                }
            }
        }

        private async Task SendCommandAndWait(string currentCommand)
        {
            // CommandFinished is called for every command, with true only when it completed. A
            // MethodRunException is logged unless it came from an abort. Any other exception
            // leaves the loop and ends its task.
            var success = false;
            try
            {
                await _instrumentCallback.StartMdlCommandsAsync(currentCommand);
                success = true;
            }
            catch (MethodRunException ex)
            {
                if (!ex.ExitCode.IsAborted)
                {
                    LogManager.GetLogger<InteractiveRunHandler>(this).Error(ex);
                }
            }
            finally
            {
                _interactiveRunCallback.CommandFinished(success);
            }
        }

        public async Task AutoStopInteractiveRunAsync()
        {
            if (_instrumentCallback.IsAlive)
            {
                // The event is logged through the instrument before the method is exited.
                await _instrumentCallback.StartMdlCommandsAsync("LogEvent 130");
                _instrumentCallback.ExitCommand(HowToExit.ExitMethod);
                _instrumentCallback.UnexpectedExit -= OnInstrumentUnexpectedExit;
            }
            _cancellationTokenSource.Cancel();
        }
    }
}
