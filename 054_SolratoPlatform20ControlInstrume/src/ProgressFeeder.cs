namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Diagnostics;
    using Solrato.Platform20.Control.Interfaces;

    /// <summary>
    /// Watches the current Ready Time and calculates and calls back with the remaining time in seconds
    /// </summary>
    internal class ProgressFeeder
    {
        #region Fields

        /// <summary>
        /// A UI timer
        /// </summary>
        IDispatcherTimer _timer;

        /// <summary>
        /// Callback method for every timer tick
        /// </summary>
        UpdateProcedure _updateProcedure;

        /// <summary>
        /// Callback method for pause event
        /// </summary>
        UpdateProcedure _pauseUpdateProcedure;

        /// <summary>
        /// measures the time of a single runcycle (only if available, primarily simulated)
        /// </summary>
        readonly Stopwatch _runtimeStopwatch;

        /// <summary>
        /// The time where the timer has to end 
        /// </summary>
        DateTime _readyTime;

        /// <summary>
        /// The time where the data is valid
        /// </summary>
        DateTime _validUntilTime;

        /// <summary>
        /// The remaining time that was valid at the validUntilTime
        /// </summary>
        int _remainingTimeAtValidUntilTime;

        /// <summary>
        /// User settable information object for each run cycle, which is submited in the callback
        /// </summary>
        object _tag;

        /// <summary>
        /// Indicates the paused state
        /// </summary>
        bool _isPaused;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates an instance, taking a DispatcherTimer and an UpdateProcedure and sets the timer mode
        /// </summary>
        /// <param name="useTimer">The IDispatcherTimer to use</param>
        /// <param name="updateProcedure">The UpdateProcedure called for every timer interval</param>
        public ProgressFeeder(IDispatcherTimer useTimer, UpdateProcedure updateProcedure)
        {
            // The stopwatch measures elapsed run time independently of the estimated ready time,
            // so pausing does not stop it.
            _runtimeStopwatch = new Stopwatch();
            _updateProcedure = updateProcedure;
            _timer = useTimer;
            // One-second ticks match the whole-second granularity used when the remaining time is
            // computed.
            _timer.Interval = TimeSpan.FromSeconds(1);
            _timer.Tick += _timer_Tick;
        }

        #endregion Constructors

        #region Methods - Public

        /// <summary>
        /// Start, i.e. invokes the UpdateProcedure now and for every timer tick
        /// </summary>
        /// <param name="estimatedRunTime">The estimated duration of the current run</param>
        public void Start(TimeSpan estimatedRunTime)
        {
            // Initialize the runtime
            _runtimeStopwatch.Restart();

            // remaining time is the initial remaining time
            _readyTime = DateTime.Now.Add(estimatedRunTime);
            // Setting the valid-until time to the ready time makes OnUpdate count down until the
            // estimate expires, then report the stored remaining time, here 0.
            _validUntilTime = _readyTime;
            _remainingTimeAtValidUntilTime = 0;
            _isPaused = false;

            _timer.Start();

            // Reports once right away instead of waiting a full second for the first tick.
            OnUpdate();
        }

        /// <summary>
        /// Start, i.e. invokes the UpdateProcedure now and for every timer tick
        /// </summary>
        /// <param name="estimatedRunTime">The estimated duration of the current run</param>
        /// <param name="tag">Information to be communicated for the current run</param>
        public void Start(TimeSpan estimatedRunTime, object tag)
        {
            // The tag is set before Start so the immediate first update already carries it.
            _tag = tag;
            Start(estimatedRunTime);
        }

        /// <summary>
        /// Suspends the progress update indication, i.e. freeze the remaining time and hides the progress indicator
        /// </summary>
        public void Pause()
        {
            // Stop feeding
            _validUntilTime = DateTime.Now.Subtract(TimeSpan.FromSeconds(10));
            // Example: ready at 12:00:30 and paused at 12:00:10 gives 20 seconds kept; a past
            // ready time is clamped to 0.
            double remainingTimeL = _readyTime.Subtract(DateTime.Now).TotalSeconds;
            // The cast truncates, so 19.7 seconds left are stored as 19.
            _remainingTimeAtValidUntilTime = remainingTimeL > 0 ? (int)remainingTimeL : 0;
            // The timer keeps running while paused; the valid-until time set 10 seconds in the
            // past makes every tick take the paused branch.
            _isPaused = true;
        }

        /// <summary>
        /// Set Run Cycle defined Ready Time 
        /// </summary>
        public void Continue()
        {
            // Continue without a prior Pause only clears the flag and leaves the countdown
            // untouched.
            if (_isPaused)
            {
                DateTime now = DateTime.Now;
                // The countdown resumes from the frozen remaining seconds, so time spent paused is
                // added to the ready time.
                _readyTime = now.AddSeconds(_remainingTimeAtValidUntilTime);
                // The valid-until time is set equal to the new ready time, which ends the paused
                // branch in OnUpdate.
                UpdateProgressData(_readyTime, _readyTime, 0);
                OnUpdate();
            }

            _isPaused = false;
        }

        /// <summary>
        /// Ends, i.e. stops the timer and the runtime measurement
        /// </summary>
        public void Stop()
        {
            // The pause callback and tag are dropped, so they must be set again before the next
            // run.
            _pauseUpdateProcedure = null;
            _tag = null;
            _runtimeStopwatch.Stop();
            _timer.Stop();
        }

        /// <summary>
        /// Sets the callback methode of the pause mode
        /// </summary>
        /// <param name="updateProcedure"></param>
        public void SetPauseUpdateProcedure(UpdateProcedure updateProcedure)
        {
            _pauseUpdateProcedure = updateProcedure;
        }

        /// <summary>
        /// Update Timer with new information
        /// </summary>
        /// <param name="readyTime">the run cycle defined time when the run cycle is ready</param>
        /// <param name="validUntilTime">the time until which the data is valid</param>
        /// <param name="remainingTimeAtValidUntilTime">the remaining time in seconds that is valid at validUntilTime</param>
        public void UpdateProgressData(DateTime readyTime, DateTime validUntilTime, int remainingTimeAtValidUntilTime)
        {
            _readyTime = readyTime;
            _validUntilTime = validUntilTime;
            _remainingTimeAtValidUntilTime = remainingTimeAtValidUntilTime;
        }

        #endregion Methods - Public

        #region Methods - Private

        /// <summary>
        /// Process update cycle
        /// </summary>
        private void OnUpdate()
        {
            DateTime now = DateTime.Now;
            TimeSpan remainingTime;
            bool isPauseL = false;
            // Past the valid-until time the stored remaining seconds are reported unchanged and
            // the update counts as paused.
            if (now > _validUntilTime)
            {
                // This is a whole number of seconds, so no further rounding is needed.
                remainingTime = TimeSpan.FromSeconds(_remainingTimeAtValidUntilTime);
                isPauseL = true;
            }
            else
            {
                // Calculate interval
                remainingTime = _readyTime.Subtract(now);

                // Reduce granularity to seconds
                remainingTime = TimeSpan.FromTicks(remainingTime.Ticks - (remainingTime.Ticks % 10000000L));

                // Adjust the remaining time if needed
                if (remainingTime.TotalSeconds < 0.0)
                {
                    // Remaining time never goes below zero when the estimate runs out.
                    remainingTime = TimeSpan.Zero;
                }
            }

            // Integer division drops the milliseconds, so 2999 ms are reported as 2 seconds.
            TimeSpan runTime = TimeSpan.FromSeconds(_runtimeStopwatch.ElapsedMilliseconds / 1000L);
            // Call update method
            _updateProcedure(_tag, remainingTime, runTime);

            if (isPauseL)
            {
                if (_pauseUpdateProcedure != null)
                {
                    // The pause callback runs after the regular one, on every tick while paused,
                    // not just once.
                    _pauseUpdateProcedure(_tag, remainingTime, runTime);
                }
            }
        }

        #endregion Methods - Private

        #region Events

        /// <summary>
        /// Update when timer ticks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _timer_Tick(object sender, EventArgs e)
        {
            OnUpdate();
        }

        #endregion Events

        /// <summary>
        /// Method to update timer
        /// </summary>
        /// <param name="tag">User data</param>
        /// <param name="remainingTime">In seconds</param>
        /// <param name="totalTime">In seconds</param>
        public delegate void UpdateProcedure(object tag, TimeSpan remainingTime, TimeSpan totalTime);
    }
}
