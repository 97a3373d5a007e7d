/*
 * Runs the "LogFileSpy" background command and feeds its output into the instrument error log.
 * Start kills any earlier run, clears the log and launches the spy. It returns a task that
 * completes with NoError when the spy prints "Go", or with the exit code if it exits first. Every
 * other output line is appended to the log, including lines after "Go". Error exits that are not
 * aborts are also reported through RunTimeError. Dispose completes a still-pending task with
 * ConnectionLostError and disposes the runner.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Monitors
{
    internal class InstrumentErrorLogMonitor : IDisposable
    {
        private readonly ILogger _logger;
        private readonly IInstrumentBackgroundRun _backgroundRunner;
        private readonly InstrumentLogFile _instrumentErrorLog;

        /// <summary>
        /// Non-null only between Start and the first of "Go", exit or Dispose. Clearing it means
        /// the task resolves once.
        /// </summary>
        private TaskCompletionSource<ExitCode> _completionSource;

        public InstrumentErrorLogMonitor(IInstrumentBackgroundRun backgroundRunner, InstrumentLogFile instrumentErrorLog)
        {
            _logger = LogManager.GetLogger(this);
            _backgroundRunner = backgroundRunner;
            _instrumentErrorLog = instrumentErrorLog;
        }

        public Task<ExitCode> Start()
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"{nameof(InstrumentErrorLogMonitor)}.Start"));
            }

            // The previous spy run is stopped before the fresh completion source is created and
            // the log is cleared.
            _backgroundRunner.Kill();

            _completionSource = new TaskCompletionSource<ExitCode>();

            _instrumentErrorLog.Clear();

            _backgroundRunner.Start("LogFileSpy e -g -$DOS", OnOutput, OnExit);

            return _completionSource.Task;
        }

        private void OnOutput(string output)
        {
            // "Go" is matched case-insensitively and is the only output line not added to the log.
            if (output.Equals("Go", StringComparison.OrdinalIgnoreCase))
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug(FormattableString.Invariant($"{nameof(InstrumentErrorLogMonitor)}.Go"));
                }

                _completionSource?.TrySetResult(ExitCode.NoError);
                // After "Go" the exit code of a later exit reaches no task. It can only surface
                // through the error report in OnExit.
                _completionSource = null;
            }
            else
            {
                _instrumentErrorLog.AddLine(output);
            }
        }

        public void OnExit(ExitCode exitCode)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"{nameof(InstrumentErrorLogMonitor)}.Exit: {exitCode}"));
            }

            _completionSource?.TrySetResult(exitCode);
            _completionSource = null;

            // Aborted exits and exits without an error return quietly. Only an unaborted error is
            // reported.
            if (exitCode.IsAborted || !exitCode.IsError)
            {
                return;
            }

            RunTimeError.ReportError("Instrument errror log monitor", exitCode);
        }

        public void Dispose()
        {
            // TrySetResult has no effect if the task already completed.
            _completionSource?.TrySetResult(ExitCode.ConnectionLostError);
            _backgroundRunner?.Dispose();
        }
    }
}
