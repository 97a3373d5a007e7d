/*
 * Runs a standby on the instrument during idle periods through a background runner. The
 * instrument-side script starts a standby only when none is already starting or running, and stops
 * only a standby it started. StartStandbyIfNeeded sends the start script without waiting.
 * CommandReadyCallback records the exit code and signals _doneEvent, and StopStandbyIfNeeded waits
 * on that event before sending the stop script and waiting again. The pause callback receives true
 * when the start is sent and false once the stop step is reached. DisabledStandbyIdleRunner
 * implements the same interface with no-ops.
 */
using System;
using System.Text;
using System.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.Utils;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Abstract interface for standby
    /// </summary>
    internal interface IStandbyIdleRunner : IDisposable
    {
        bool IsOnline { get; set; }
        void StartStandbyIfNeeded();
        ExitCode StopStandbyIfNeeded();
    }

    /// <summary>
    /// No-op runner: it starts online, never sends anything, and its stop always returns NoError.
    /// </summary>
    internal class DisabledStandbyIdleRunner : IStandbyIdleRunner
    {
        public DisabledStandbyIdleRunner()
        {
            IsOnline = true;
        }

        public bool IsOnline { get; set; }

        public void StartStandbyIfNeeded() { }

        public ExitCode StopStandbyIfNeeded() => ExitCode.NoError;

        public void Dispose() { }
    }

    internal class StandbyIdleRunner : IStandbyIdleRunner
    {
        private readonly IInstrumentBackgroundRun _runner;
        private readonly PauseStateChangedCallback _pauseStateChangedCallback;
        private readonly ITimekeeper _standbyTimer;
        private bool _standbyStarted;
        private bool _isDisposed;

        public bool IsOnline { get; set; }
        /// <summary>
        /// Limit for each of the two waits in StopStandbyIfNeeded; 35000 by default.
        /// </summary>
        public int TimeoutMillis { get; set; }

        /// <summary>
        /// The instrument variable is true only when standby is neither Starting nor Running, so
        /// the start and stop lines act only when this script started the standby.
        /// </summary>
        public const string DetectIfStandbyIsRunningCommand = "SET StandbyIdleStarted=NOT(%S{StandbyState}=\"Starting\" or %S{StandbyState}=\"Running\")";
        public const string StartStandbyIfNotRunningCommand = "IF StandbyIdleStarted THEN Standby s";
        public const string StopStandbyIfStartedByThisCommand = "IF StandbyIdleStarted THEN Standby e";

        /// <summary>
        /// Signalled by CommandReadyCallback when the current background command finishes; reset
        /// before each command is sent.
        /// </summary>
        private readonly ManualResetEvent _doneEvent = new ManualResetEvent(false);
        private ExitCode _exitCode = ExitCode.NoError;

        public StandbyIdleRunner(IInstrumentBackgroundRun runner, ITimekeeper standbyTimer, PauseStateChangedCallback pauseStateChangedCallback)
        {
            _runner = runner;
            _pauseStateChangedCallback = pauseStateChangedCallback;
            // A null timekeeper is replaced by a default Timekeeper.
            _standbyTimer = standbyTimer ?? new Timekeeper();
            IsOnline = true;
            _standbyStarted = false;
            TimeoutMillis = 35000;
        }

        private void CommandReadyCallback(ExitCode exitCode)
        {
            try
            {
                // A lost connection takes the runner offline, so later start and stop calls return
                // at once.
                if (exitCode.IsConnectionLost) IsOnline = false;
                _exitCode = exitCode;
                if (exitCode.IsAborted) return;
                // A non-aborted error clears the started flag, so StopStandbyIfNeeded will not try
                // to stop a standby that failed to start.
                if (exitCode.IsError) _standbyStarted = false;
            }
            finally
            {
                // Set on every path, including aborted ones, so a waiting caller is always
                // released.
                _doneEvent.Set();
            }
        }

        public void StartStandbyIfNeeded()
        {
            if (_isDisposed) throw new ObjectDisposedException(nameof(StandbyIdleRunner));
            // Does nothing while offline or when a start is already outstanding, so repeated calls
            // send only one start.
            if (!IsOnline || _standbyStarted) return;

            _doneEvent.Reset();
            _standbyTimer.Start();
            _standbyStarted = true;
            var commandBuilder = new StringBuilder(DetectIfStandbyIsRunningCommand);
            commandBuilder.Append('\n');
            commandBuilder.Append(StartStandbyIfNotRunningCommand);
            // Both script lines go in one command, separated by a newline; the call returns
            // without waiting, and completion arrives in CommandReadyCallback.
            _runner.Start(commandBuilder.ToString(), null, CommandReadyCallback);
            _pauseStateChangedCallback?.Invoke(true);
        }

        public ExitCode StopStandbyIfNeeded()
        {
            bool stopped = false;
            try
            {
                // Returns NoError without waiting when offline, not started or disposed; stopped
                // stays false, so only the timekeeper is stopped.
                if (!IsOnline || !_standbyStarted || _isDisposed) return ExitCode.NoError;

                // Waits for the start command to finish before stopping; on timeout no stop is
                // sent, _standbyStarted stays true and the pause callback is not given false.
                if (!_doneEvent.WaitOne(TimeoutMillis))
                {
                    return RunTimeError.CreateExitCode(InstrumentManagerExitCode.TimeoutStartingIdleStandby);
                }
                stopped = true;

                _doneEvent.Reset();
                // The stop script also completes through CommandReadyCallback, so the _exitCode
                // returned below is the stop command's.
                _runner.Start(StopStandbyIfStartedByThisCommand, null, CommandReadyCallback);
                _standbyStarted = false;

                if (!_doneEvent.WaitOne(TimeoutMillis))
                {
                    return RunTimeError.CreateExitCode(InstrumentManagerExitCode.TimeoutStoppingIdleStandby);
                }

                return _exitCode;
            }
            finally
            {
                _standbyTimer.Stop();
                if (stopped) _pauseStateChangedCallback?.Invoke(false);
            }
        }

        internal bool WaitUntilDoneForTesting(int timeoutMillis)
        {
            return _doneEvent.WaitOne(timeoutMillis);
        }

        public void Dispose()
        {
            if (_isDisposed) return;

            // Stops a started standby before _isDisposed is set, since StopStandbyIfNeeded returns
            // at once after that; only non-aborted errors are reported.
            if (_standbyStarted)
            {
                var exitCode = StopStandbyIfNeeded();
                if (exitCode.IsAborted == false && exitCode.IsError == true)
                {
                    RunTimeError.ReportError("Stop standby after idle period", exitCode);
                }
            }
            _isDisposed = true;
            _runner.Dispose();
            _doneEvent.Dispose();
        }

        public delegate void PauseStateChangedCallback(bool pause);
    }
}
