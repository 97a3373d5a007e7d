using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows.Threading;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    /// <summary>
    /// View/Viewmodel for the injection control
    /// </summary>
    public class InjectionControlViewModel : ValidationBase
    {
        private readonly IInjectionControlViewModelCallback _callback;
        private string _currentInjection = "";

        /// <summary>
        /// Indicates if the viewmodel/view has been disposed or not
        /// </summary>
        private bool _disposed;
        private bool _isPaused;
        private DateTime _injectionEndTime;
        private string _automaticInjectionStopTimer = string.Empty;
        private bool _show;
        private bool _showInjectStopTimer = false;
        private DispatcherTimer _injectionStopTimer = null;
        private TimeSpan _pauseAutomaticStopTime = TimeSpan.Zero;

        /// <summary>
        /// Gets the stop injection command
        /// </summary>
        
        public DelegateCommand StopInjectionCommand { get; private set; }

        /// <summary>
        /// Gets the PauseInjection command
        /// </summary>
        public DelegateCommand PauseInjectionCommand { get; private set; }

        /// <summary>
        /// Gets the ContinueInjection command
        /// </summary>
        public DelegateCommand ContinueInjectionCommand { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the sample has been paused
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is paused; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaused
        {
            get { return _isPaused; }
            set
            {
                // The early return means pausing twice does not restart the countdown and resuming
                // twice does not stop an already stopped timer.
                if (_isPaused == value)
                {
                    return;
                }

                _isPaused = value;

                if (value)
                {
                    // Uses the stop time current when the pause begins; a later change to
                    // PauseAutomaticStopTime does not alter a running countdown.
                    StartAutomaticInjectionStopTimer(_pauseAutomaticStopTime);
                }
                else
                {
                    StopAutomaticInjectionStopTimer();
                }

                RaisePropertyChanged(() => IsPaused);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show injection control].
        /// </summary>
        /// <value><c>true</c> if [show injection control]; otherwise, <c>false</c>.</value>
        public bool Show
        {
            get { return _show; }
            set
            {
                if (_show == value)
                {
                    return;
                }
                _show = value;

                RaisePropertyChanged(() => Show);
            }
        }

        /// <summary>
        /// Gets or sets the current injection
        /// </summary>
        /// <value>
        /// The current injection
        /// </value>
        public string CurrentInjection
        {
            get { return _currentInjection; }
            set
            {
                _currentInjection = value;
                RaisePropertyChanged(() => CurrentInjection);
                // IsOngoingInjection derives from CurrentInjection, so both are raised, even when
                // the value is unchanged.
                RaisePropertyChanged(() => IsOngoingInjection);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show inject stop timer].
        /// </summary>
        /// <value><c>true</c> if [show inject stop timer]; otherwise, <c>false</c>.</value>
        public bool ShowInjectionStopTimer
        {
            get { return _showInjectStopTimer; }
            set
            {
                _showInjectStopTimer = value;
                RaisePropertyChanged(() => ShowInjectionStopTimer);
            }
        }

        /// <summary>
        /// Gets or sets the pause automatic stop time.
        /// </summary>
        /// <value> The pause automatic stop time.</value>
        public TimeSpan PauseAutomaticStopTime
        {
            get { return _pauseAutomaticStopTime; }
            set
            {
                if (value == _pauseAutomaticStopTime)
                {
                    return;
                }
                _pauseAutomaticStopTime = value;
                RaisePropertyChanged(() => PauseAutomaticStopTime);
            }
        }

        /// <summary>
        /// Gets or sets the automatic injection stop time left.
        /// </summary>
        /// <value> The automatic injection stop time left.</value>
        public string AutomaticInjectionStopTimeLeft
        {
            get { return _automaticInjectionStopTimer; }
            set
            {
                _automaticInjectionStopTimer = value;
                RaisePropertyChanged(() => AutomaticInjectionStopTimeLeft);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ongoing injection (if CurrentInjection is not empty and the selected cycle is running).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is ongoing injection; otherwise, <c>false</c>.
        /// </value>
        public bool IsOngoingInjection
        {
            get
            {
                //Even though sample title is empty an active injection is still ongoing
                return !string.IsNullOrWhiteSpace(_currentInjection) && _callback.SelectedCycleIsRunning();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionControlViewModel"/> class.
        /// </summary>
        /// <param name="callback">"Callback interface that receives notification when stop/pause/continue syringe pump action is clicked"</param>
        public InjectionControlViewModel(IInjectionControlViewModelCallback callback)
        {
            _callback = callback;
            StopInjectionCommand = new DelegateCommand(StopInjection, CheckStopInjection);
            PauseInjectionCommand = new DelegateCommand(PauseInjection, CheckPauseInjection);
            ContinueInjectionCommand = new DelegateCommand(ContinueInjection, CheckContinueInjection);
        }

        /// <summary>
        /// Checks that a stop injection is allowed
        /// </summary>
        private bool CheckStopInjection()
        {
            return _callback.CheckStopInjection();
        }

        /// <summary>
        /// Refreshes the 'Can Execute' state for all commands.
        /// </summary>
        public void RefreshStates()
        {
            //Treat the possibility that its not yet started but its waiting for a possible trigger/detection. This means that we still can show, but not
            //allow stopping the syringe pump
            RaisePropertyChanged(() => IsOngoingInjection);

            StopInjectionCommand.RaiseCanExecuteChanged();
            PauseInjectionCommand.RaiseCanExecuteChanged();
            ContinueInjectionCommand.RaiseCanExecuteChanged();

            // Pause state is re-read from the callback: if continue is allowed the injection is
            // treated as paused, which starts or stops the countdown through the IsPaused setter.
            IsPaused = _callback.CheckContinueInjection();
        }

        /// <summary>
        /// Continues the injection
        /// </summary>
        private void ContinueInjection()
        {
            _callback.ContinueInjection();
            // Local state is updated only after the callback returns; if the callback throws,
            // IsPaused keeps its old value.
            IsPaused = false;
        }

        /// <summary>
        /// Pauses the injection
        /// </summary>
        private void PauseInjection()
        {
            _callback.PauseInjection();
            IsPaused = true;
        }

        /// <summary>
        /// Stops the injection
        /// </summary>
        private void StopInjection()
        {
            _callback.StopInjection();
        }

        /// <summary>
        /// Checks that a pause injection is valid in the current state.
        /// </summary>
        private bool CheckPauseInjection()
        {
            return _callback.CheckPauseInjection();
        }

        /// <summary>
        /// Checks that a resume injection is valid in the current state.
        /// </summary>
        private bool CheckContinueInjection()
        {
            return _callback.CheckContinueInjection();
        }

        private void StartAutomaticInjectionStopTimer(TimeSpan countDownTime)
        {
            // The end time is fixed only when a timer is created; calling this while a timer
            // exists restarts it without resetting the deadline.
            if (_injectionStopTimer == null)
            {
                _injectionEndTime = DateTime.Now + countDownTime;

                // Ticks every 100 ms so the mm:ss text changes smoothly, on the dispatcher of the
                // calling thread, which must therefore be the UI thread.
                _injectionStopTimer = new DispatcherTimer(
                    TimeSpan.FromMilliseconds(100),
                    DispatcherPriority.Normal,
                    OnTick,
                    Dispatcher.CurrentDispatcher);
            }
            _injectionStopTimer.Start();

            ShowInjectionStopTimer = true;
        }

        private void OnTick(object sender, EventArgs e)
        {
            // The remaining time is formatted before the deadline check, so the last tick shows a
            // negative or zero span just before it is cleared. Example: 90 s left shows "01:30
            // minutes to automatic stop".
            AutomaticInjectionStopTimeLeft = string.Format(CultureInfo.CurrentCulture, "{0} minutes to automatic stop", (_injectionEndTime - DateTime.Now).ToString("mm':'ss", CultureInfo.CurrentCulture));
            if ((_injectionEndTime - DateTime.Now) <= TimeSpan.Zero)
            {
                // Reaching the deadline only hides and clears the countdown; the injection itself
                // is not stopped from here and IsPaused remains true.
                StopDispatcherTimer();
            }
        }

        private void StopAutomaticInjectionStopTimer()
        {
            StopDispatcherTimer();
        }

        private void StopDispatcherTimer()
        {
            if (_injectionStopTimer != null)
            {
                // The handler is detached before stopping and the field is nulled, so a later
                // start builds a new timer with a fresh end time.
                _injectionStopTimer.Tick -= OnTick;
                _injectionStopTimer.Stop();
                _injectionStopTimer = null;
            }
            // Runs even when no timer existed, so the countdown is always hidden afterwards.
            ShowInjectionStopTimer = false;
            AutomaticInjectionStopTimeLeft = string.Empty;
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">boolean that specifies is disposing or not.</param>
        protected override void Dispose(bool disposing)
        {
            //If we have not been disposed
            if (!_disposed)
            {
                //If we are disposing
                if (disposing)
                {
                    StopInjectionCommand = null;
                    PauseInjectionCommand = null;
                    ContinueInjectionCommand = null;
                    // Stopping the timer on dispose keeps the dispatcher from calling OnTick on a
                    // disposed instance.
                    StopDispatcherTimer();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
