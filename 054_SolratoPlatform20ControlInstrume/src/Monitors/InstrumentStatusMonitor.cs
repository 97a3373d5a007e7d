/*
 * Runs the "StatusSpy" background command and parses each output line into the instrument status
 * mirror. Start kills any earlier run, clears the mirror and launches the spy. It returns a task
 * that completes with NoError on a "Go" line, or with the exit code if the spy exits first. Lines
 * the mirror cannot parse are logged as errors and dropped. Error exits that are not aborts are
 * reported through RunTimeError. Dispose completes a pending task with ConnectionLostError and
 * disposes the runner.
 */
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Instrument;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Monitors
{
    internal class InstrumentStatusMonitor
    {
        private readonly ILogger _logger;
        private readonly IInstrumentBackgroundRun _backgroundRunner;
        private readonly InstrumentStatusMirror _instrumentStatusMirrow;

        /// <summary>
        /// Set by Start and cleared after the first "Go" or exit, so each started task resolves
        /// once.
        /// </summary>
        private TaskCompletionSource<ExitCode> _completionSource;

        public InstrumentStatusMonitor(IInstrumentBackgroundRun backgroundRunner, InstrumentStatusMirror instrumentStatusMirrow)
        {
            _logger = LogManager.GetLogger(this);
            _backgroundRunner = backgroundRunner;
            _instrumentStatusMirrow = instrumentStatusMirrow;
        }

        public Task<ExitCode> Start()
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"{nameof(InstrumentStatusMonitor)}.Start"));
            }

            // The previous spy run is stopped before the fresh completion source is created and
            // the mirror is cleared.
            _backgroundRunner.Kill();

            _completionSource = new TaskCompletionSource<ExitCode>();

            _instrumentStatusMirrow.Clear();
            // The interpolated {';'} yields the same text as writing "-f;" directly.
            var arguments = FormattableString.Invariant($"StatusSpy -g -e -h -f{';'} -$DOS");

            _backgroundRunner.Start(arguments, OnOutput, OnExit);
            return _completionSource.Task;
        }

        private void OnOutput(string output)
        {
            if (output.Equals("Go", StringComparison.OrdinalIgnoreCase))
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug(FormattableString.Invariant($"{nameof(InstrumentStatusMonitor)}.Go"));
                }

                _completionSource?.TrySetResult(ExitCode.NoError);
                _completionSource = null;
            }
            else if (!_instrumentStatusMirrow.TryParseAndAdd(output))
            {
                _logger.Error(FormattableString.Invariant($"StatusSpy - Invalid status data: {output}"));
            }
        }

        private void OnExit(ExitCode exitCode)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"{nameof(InstrumentStatusMonitor)}.Exit: {exitCode}"));
            }

            _completionSource?.TrySetResult(exitCode);
            _completionSource = null;

            // Aborted exits and exits without an error return quietly. Only an unaborted error is
            // reported.
            if (exitCode.IsAborted || !exitCode.IsError)
            {
                return;
            }

            RunTimeError.ReportError("Instrument StatusSpy failure", exitCode);
        }

        public void Dispose()
        {
            // TrySetResult has no effect if the task already completed.
            _completionSource?.TrySetResult(ExitCode.ConnectionLostError);
            _backgroundRunner?.Dispose();
        }
    }
}
