/*
 * Runs the "UsageLogSpy" background command and parses its output lines into the instrument usage
 * log. Start kills any earlier run, clears the log and launches the spy. It returns a task that
 * completes with NoError on a "Go" line, or with the exit code if the spy exits first. Unparseable
 * lines are logged and dropped. Error exits that are not aborts go to RunTimeError, and Dispose
 * completes a pending task with ConnectionLostError. Unlike the other two monitors, it writes no
 * debug trace.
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
    internal class InstrumentUsageLogMonitor
    {
        private readonly ILogger _logger;
        private readonly IInstrumentBackgroundRun _backgroundRunner;
        private readonly InstrumentUsageLog _usageLog;
        /// <summary>
        /// Cleared after the first "Go" or exit, so each task from Start resolves once.
        /// </summary>
        private TaskCompletionSource<ExitCode> _completionSource;

        public InstrumentUsageLogMonitor(IInstrumentBackgroundRun backgroundRunner, InstrumentUsageLog usageLog)
        {
            _logger = LogManager.GetLogger( this );
            _backgroundRunner = backgroundRunner;
            _usageLog = usageLog;
        }

        public Task<ExitCode> Start()
        {
            _backgroundRunner.Kill();

            _completionSource = new TaskCompletionSource<ExitCode>();

            _usageLog.Clear();

            _backgroundRunner.Start("UsageLogSpy -e -f; -g -$DOS", OnOutput, OnExit);

            return _completionSource.Task;
        }

        private void OnOutput(string output)
        {
            if (output.Equals("Go", StringComparison.OrdinalIgnoreCase))
            {
                _completionSource?.TrySetResult(ExitCode.NoError);
                _completionSource = null;
            }
            else if (!_usageLog.TryParseAndAdd(output))
            {
                _logger.Error(FormattableString.Invariant($"Failed to parse UsageLogSpy data: {output}"));
            }
        }

        public void OnExit(ExitCode exitCode)
        {
            _completionSource?.TrySetResult(exitCode);
            _completionSource = null;

            // Aborted exits and exits without an error return quietly. Only an unaborted error is
            // reported.
            if (exitCode.IsAborted || !exitCode.IsError)
            {
                return;
            }

            RunTimeError.ReportError("Instrument UsageLogSpy failure", exitCode);
        }

        public void Dispose()
        {
            // TrySetResult has no effect if the task already completed.
            _completionSource?.TrySetResult(ExitCode.ConnectionLostError);
            _backgroundRunner?.Dispose();
        }
    }
}
