/*
 * Runs an IPollable on its own background thread, calling Poll and then waiting PollInterval,
 * until stopped. Other threads can pause, resume and stop it. A ManualResetEvent holds the
 * run/pause state and a CancellationTokenSource holds the stop request; the loop waits on both, so
 * either one can wake it. The pollable hears about each transition through Started, Paused,
 * Continued, Exited or PollingError, all called on the polling thread. Dispose stops the loop and
 * joins the thread before releasing both handles.
 */
using System;
using System.Threading;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Common.Threading
{
    /// <seealso cref="IPollControl"/>
    /// <seealso cref="IPollable"/>
    public sealed class PollingThread : IPollControl, IDisposable
    {
        private readonly ILogger _logger;

        private Thread Thread { get; }

        private CancellationToken StopToken { get; }

        public Exception Error { get; private set; }

        private IPollable Pollable { get; }

        private ManualResetEvent RunningEvent { get; } = new ManualResetEvent(false);

        public TimeSpan PollInterval { get; }

        /// <summary>
        /// Checked in priority order: a recorded error beats a stop request, and only then does the
        /// run event decide. WaitOne(TimeSpan.Zero) tests the event without blocking.
        /// </summary>
        public PollStatus Status
        {
            get
            {
                if (Error != null)
                {
                    return PollStatus.Error;
                }

                if (_stopTokenSource.IsCancellationRequested)
                {
                    return PollStatus.Stopped;
                }

                return RunningEvent.WaitOne(TimeSpan.Zero) ? PollStatus.Running : PollStatus.Paused;
            }
        }

        public PollingThread(string threadName, ThreadPriority priority, IPollable pollable, TimeSpan interval) : this(threadName, priority, pollable, interval, false)
        {
        }

        /// <summary>
        /// Created by the field initializer, before either constructor body runs, so StopToken and
        /// Status can use it from the start.
        /// </summary>
        private readonly CancellationTokenSource _stopTokenSource = new CancellationTokenSource();

        /// <exception cref="ArgumentNullException">If pollable is null.</exception>
        public PollingThread(string threadName, ThreadPriority priority, IPollable pollable, TimeSpan interval, bool pauseAtStart)
        {
            _logger = LogManager.GetLogger<PollingThread>(this);

            if (pollable == null)
            {
                throw new ArgumentNullException(nameof(pollable));
            }

            Pollable = pollable;
            PollInterval = interval;
            StopToken = _stopTokenSource.Token;

            // With pauseAtStart the thread still starts, but PollLoop blocks before the first Poll
            // until ResumePolling or StopPolling is called.
            if (pauseAtStart)
            {
                RunningEvent.Reset();
            }
            else
            {
                RunningEvent.Set();
            }

            // A background thread, so it does not keep the process alive if Dispose is never
            // called.
            Thread = new Thread(PollThreadLoop)
            {
                Name = threadName,
                IsBackground = true,
                Priority = priority
            };

            Thread.Start();
        }

        public void StopPolling()
        {
            // Cancel only signals. The loop sees it at its next wait or check, and a Poll call
            // already in progress is not interrupted.
            _stopTokenSource.Cancel();
        }

        public void PausePolling()
        {
            RunningEvent.Reset();
        }

        public void ResumePolling()
        {
            RunningEvent.Set();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PollThreadLoop()
        {
            // Exited is reached only when PollLoop returns normally. An exception from Started,
            // Poll or any other callback ends the thread, is stored in Error so Status reports
            // Error, and is passed to PollingError.
            try
            {
                Pollable.Started(this);
                PollLoop();
                Pollable.Exited();
            }
            catch (Exception exception)
            {
                Error = exception;
                _logger.Error(exception);
                Pollable.PollingError(exception);
            }
        }

        private void PollLoop()
        {
            var events = new[] {RunningEvent, StopToken.WaitHandle};
            // Blocks until the thread is running or stopped, so a thread started paused makes no
            // Poll call first.
            WaitHandle.WaitAny(events);

            while (!StopToken.IsCancellationRequested)
            {
                // Waits up to 10 ms for the run event. If it stays reset, the loop treats that as
                // a pause, reports Paused and sleeps on both handles until resumed or stopped.
                if (!RunningEvent.WaitOne(10))
                {
                    Pollable.Paused(this);
                    WaitHandle.WaitAny(events);
                    if (StopToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // Called only on resume; a stop during the pause returns without calling
                    // Continued or Exited.
                    Pollable.Continued(this);
                }

                Pollable.Poll(this);
                // Waiting on the stop handle instead of sleeping lets StopPolling cut the interval
                // short. Example: with a 2 s interval, a stop after 0.5 s ends the wait at once
                // and the while test then exits. The int cast truncates, so 1.9 ms waits 1 ms.
                StopToken.WaitHandle.WaitOne((int)PollInterval.TotalMilliseconds);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<RunningEvent>k__BackingField", Justification = "The code checker can't handle auto properties.")]
        public void Dispose()
        {
            // Cancels before disposing, and waits for the thread to finish unless called from it.
            StopPolling();
            // Joining from the polling thread itself, for example when a pollable callback
            // disposes this object, would wait forever, so that case skips the join.
            if (Thread != System.Threading.Thread.CurrentThread)
            {
                Thread.Join();
            }
            _stopTokenSource.Dispose();
            RunningEvent.Dispose();
        }
    }
}
