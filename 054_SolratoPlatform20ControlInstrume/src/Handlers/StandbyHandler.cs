/*
 * Tracks the instrument's standby state over a dedicated status link and creates the standby
 * activities for callers. Connect opens the link and queues a standby status request.
 * StatusLink_Output parses each output line, updates State, RemainingTime and StandbyEnabled,
 * raises StandbyStateChanged, and drives three notifications: an idle reminder, a restart reminder
 * and a standby-disabled alert. The idle reminder is timed by a stopwatch and a one-shot timer
 * whose callback is posted back to the dispatcher captured at construction. SetupAfterConnect
 * supplies the notification, chip and pump interfaces, so it must run before any notification can
 * be shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.Utils;
using MultiSystem = Solrato.Platform20.Control.Interfaces.MultiSystem;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class StandbyHandler : IInstrumentModuleHandler, IDisposable
    {
        // ----------------------------- Private fields -----------------------------

        private const string LogPrefix = nameof(StandbyHandler) + ".";
        private readonly ILogger _logger;
        private readonly IExceptionHandler _exceptionHandler;
        private readonly ILogHandler _logHandler;

        // Don't send IdleReminder notifications too frequently
        private readonly TimeSpan _idleRemiderTime;
        /// <summary>
        /// Remaining standby time at or below which the restart reminder is shown while the system
        /// is idle.
        /// </summary>
        private readonly TimeSpan _restartReminderTime;

        /// <summary>
        /// Dispatcher of the thread that built the handler; timer callbacks are posted to it.
        /// </summary>
        private Dispatcher _useDispatcher;
        private StandbyState _state;

        private IPumpVerification _pumpVerification;
        private ChipHandler _chipHandler;
        private INotificationsIO _notifications;

        private bool _isSystemIdle;
        /// <summary>
        /// One-shot timer, created disabled; only CheckIfItIsTimeForStandbyIdleReminder arms it, so
        /// that the check runs again when the idle period should have elapsed.
        /// </summary>
        private readonly Timer _checkIfStandbyReminderIsNeededTimer;
        /// <summary>
        /// These flags record which notifications are currently raised, so each is raised or
        /// withdrawn once instead of on every status line.
        /// </summary>
        private bool _isIdleReminderDisplayed;
        private bool _isRestartReminderDisplayed;
        private bool _isDisabledAlertDisplayed;
        /// <summary>
        /// Measures continuous idle time; it is reset whenever any idle-reminder condition fails,
        /// so only an unbroken idle stretch counts.
        /// </summary>
        private readonly Stopwatch _idleTime = new Stopwatch();
        /// <summary>
        /// Counts StandbyRemainingTime lines received while Running since the last StandbyState
        /// line; the restart reminder is not evaluated for the first three.
        /// </summary>
        private int _remainingTimeUpdateCountSinceStateChange;
        private bool _disposed;
        private bool _isMultistepActivityActiveFeedback;

        // ---------------------------- Private properties ---------------------------

        private InstrumentLink StatusLink { get; set; }
        private UsageHandler UsageHandler { get; set; }
        private InstrumentAddress Address { get; set; }

        // ------------------------------ Public events ------------------------------

        internal event EventHandler<StandbyStateChangedEventArgs> StandbyStateChanged;

        // ----------------------------- Public properties ---------------------------

        public bool IsMultistepActivityActiveFeedback
        {
            get { return _isMultistepActivityActiveFeedback; }
            set
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug(FormattableString.Invariant(
                        $"{LogPrefix}{nameof(IsMultistepActivityActiveFeedback)}={value}"));
                }

                _isMultistepActivityActiveFeedback = value;
                // An active multistep activity suppresses the idle reminder, so a change
                // re-evaluates it at once.
                CheckIfItIsTimeForStandbyIdleReminder();
            }
        }

        /// <summary>
        /// Set by StartStandby, StopStandby and KillStandby and carried in every
        /// StandbyStateChanged event.
        /// </summary>
        internal bool StoppedByUser { get; private set; }

        internal StandbyState State
        {
            get { return _state; }
            set
            {
                if (value != _state)
                {
                    _state = value;
                }
            }
        }

        /// <summary>
        /// Updated from StandbyEnabled status lines; while false, the idle reminder is suppressed
        /// and the disabled alert is shown.
        /// </summary>
        public bool StandbyEnabled { get; private set; }

        /// <summary>
        /// Set from StandbyRemainingTime lines, which give whole seconds.
        /// </summary>
        internal TimeSpan RemainingTime { get; private set; }

        // ----------------------------- Public methods -----------------------------

        internal StandbyHandler(
            UsageHandler usageHandler,
            MultiSystem.StandbyConfiguration configuration,
            IExceptionHandler exceptionHandler)
        {
            _logger = LogManager.GetLogger<StandbyHandler>(this);
            UsageHandler = usageHandler;
            State = StandbyState.Undefined;
            _exceptionHandler = exceptionHandler;
            _logHandler = LogManager.Instance;
            // Captured here so that timer callbacks, which run on thread-pool threads, can be
            // posted back to this thread.
            _useDispatcher = Dispatcher.CurrentDispatcher;
            // Both periods are -1 (Timeout.Infinite), so the timer starts disabled.
            _checkIfStandbyReminderIsNeededTimer = new Timer(OnCheckIfStandbyReminderIsNeeded, null, -1,  -1);
            _idleRemiderTime = configuration.IdleReminderTime;
            _restartReminderTime = configuration.RestartReminderTime;
        }

        public void InitializeAfterConstruction(
            ModuleHandlerManager handlerManager,
            List<IInitializationError> connectionInitializationErrors)
        {}

        void IInstrumentModuleHandler.Connect(
            InstrumentAddress address,
            List<IInitializationError> connectionInitializationErrors)
        {
            StatusLink = new InstrumentLink();

            StatusLink.Output += StatusLink_Output;
            StatusLink.Ready += StatusLink_Ready;
            StatusLink.Connect(address);
            // Waits up to one second for the link to come online; if it is still not ready,
            // InstrumentOfflineException is thrown before Address is set.
            StatusLink.OnlineWaitHandle.WaitOne(1000);
            if (!StatusLink.IsReady)
            {
                throw new InstrumentOfflineException();
            }

            Address = address;
            // Resetting the counter makes the restart-reminder delay start fresh for this
            // connection.
            _remainingTimeUpdateCountSinceStateChange = 0;
            // Queues the standby status request on the link; its output lines arrive in
            // StatusLink_Output, which is subscribed above.
            StatusLink.QueueCommand("status standby* -d1");
            IsOnline = true;
        }

        public void SetupAfterConnect(
            InstrumentProperties instrumentData,
            ModuleHandlerManager handlerManager,
            List<IInitializationError> connectionInitializationErrors)
        {
            _pumpVerification = handlerManager.GetCustomInterface<IPumpVerification>();
            _chipHandler = handlerManager.GetModuleHandler<ChipHandler>();
            _notifications = handlerManager.GetCustomInterface<INotificationsIO>();
            // Marks the system idle and evaluates the idle reminder now that the chip handler and
            // notifications are available.
            InstrumentActivityRunStateChanged(false);
        }

        void IInstrumentModuleHandler.Disconnect()
        {
            IsOnline = false;
            if (StatusLink != null)
            {
                StatusLink.Output -= StatusLink_Output;
                StatusLink.Ready -= StatusLink_Ready;
                StatusLink.Disconnect();
                StatusLink.Dispose();
                StatusLink = null;
            }

            // Presume that the standby is not running, reset it to undefined
            State = StandbyState.Undefined;
            // Listeners receive Undefined together with the last RemainingTime and StoppedByUser
            // values.
            StandbyStateChanged?.Invoke(this, new StandbyStateChangedEventArgs(State, RemainingTime, StoppedByUser));
            StopAndHideIdleReminder();
            HideRestartReminder();
        }

        // This module doesn't know any aborted activities so it cannot abort anything.
        bool IInstrumentModuleHandler.Abort()
        {
            return true;
        }

        // ------------------------------ Interface properties ------------------------------

        public ModuleHandlerState ModuleHandlerState { get; set; }
        public bool IsOnline { get; private set; }

        // ----------------------------- Internal methods -----------------------------

        internal IInstrumentActivityInternals StartStandby(int days)
        {
            // A new standby starts out as not stopped by the user, so the flag is cleared before
            // the activity is created.
            StoppedByUser = false;
            var run = new InstrumentRun(Address);
            return new StartStandbyActivity(Address, _pumpVerification, run, days, UsageHandler, _exceptionHandler, _logHandler);
        }

        internal IInstrumentActivityInternals StopStandby(bool stoppedByUser)
        {
            StoppedByUser = stoppedByUser;
            // Returns null while State is Running, so callers must handle a null activity;
            // otherwise it returns a new StopStandbyActivity with its own InstrumentRun.
            return State == StandbyState.Running
                ? null
                : new StopStandbyActivity(Address, new InstrumentRun(Address), UsageHandler, _exceptionHandler, _logHandler);
        }

        internal IInstrumentActivityInternals KillStandby(bool stoppedByUser)
        {
            StoppedByUser = stoppedByUser;
            // Follows the same pattern as StopStandby: no activity while State is Running, and
            // StoppedByUser is recorded in either case.
            return State == StandbyState.Running
                ? null
                : new KillStandbyActivity(Address, new InstrumentRun(Address), UsageHandler, _exceptionHandler, _logHandler);
        }

        public IInstrumentActivityInternals EnableStandby(bool enable)
        {
            var run = new InstrumentRun(Address);
            return new EnableStandbyActivity(Address, run, enable, UsageHandler, _exceptionHandler, _logHandler);
        }

        internal IInstrumentActivityInternals Prime()
        {
            return new PrimeActivity(Address, new InstrumentRun(Address), UsageHandler, _exceptionHandler, _logHandler);
        }

        /// <summary>
        /// Builds the start command: 2 days gives "standby s -m48"; zero or negative days gives
        /// plain "standby s".
        /// </summary>
        internal static string GetStartStandbyInstrumentCommand(int days)
        {
            var commandBuilder = new StringBuilder("standby s");
            if (days > 0)
            {
                // Convert days to hours
                commandBuilder.AppendFormat(CultureInfo.InvariantCulture, " -m{0}", days * 24);
            }
            return commandBuilder.ToString();
        }

        public void InstrumentActivityRunStateChanged(bool running)
        {
            // Any running activity makes the system non-idle, which hides the idle reminder in the
            // check below; becoming idle again restarts the idle stopwatch there.
            _isSystemIdle = !running;
            CheckIfItIsTimeForStandbyIdleReminder();
        }

        // ------------------------------ Private methods -----------------------------

        private void OnCheckIfStandbyReminderIsNeeded(object state)
        {
            // Runs on a thread-pool thread; BeginInvoke queues the check on the captured
            // dispatcher without waiting for it.
            _useDispatcher.BeginInvoke(new Action(CheckIfItIsTimeForStandbyIdleReminder));
        }

        private void HideRestartReminder()
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"{LogPrefix}{nameof(HideRestartReminder)} - {nameof(_isRestartReminderDisplayed)}={_isRestartReminderDisplayed}"));
            }
            // The notification is only withdrawn when one was shown, so repeated calls just reset
            // the flag.
            if (_isRestartReminderDisplayed)
            {
                _notifications.UpdateStandbyNotification(false, StandbyReminderType.Restart);
            }
            _isRestartReminderDisplayed = false;
        }
        
        private void StopAndHideIdleReminder()
        {
            _idleTime.Stop();
            _idleTime.Reset();
            // Disables any pending re-check of the idle reminder.
            _checkIfStandbyReminderIsNeededTimer?.Change(-1, -1);

            if (_isIdleReminderDisplayed)
            {
                _notifications.UpdateStandbyNotification(false, StandbyReminderType.Idle);
            }
            _isIdleReminderDisplayed = false;
        }

        private void HideDisabledAlert()
        {
            if (_isDisabledAlertDisplayed)
            {
                _notifications.UpdateStandbyNotification(false, StandbyReminderType.Disabled);
                CheckIfItIsTimeForStandbyIdleReminder(); // Now that this has been hidden, another notification may be displayed.
            }
            _isDisabledAlertDisplayed = false;
        }

        private void CheckIfItIsTimeForStandbyIdleReminder()
        {
            var isStandbyRunning = State == StandbyState.Starting
                || State == StandbyState.Running || State == StandbyState.Running;
            // Without a chip handler the state counts as Undefined, which is not Docked and so
            // blocks the idle reminder.
            var chipState = _chipHandler?.State ?? ChipState.Undefined;
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant(
                    $"{LogPrefix}{nameof(CheckIfItIsTimeForStandbyIdleReminder)} - {nameof(isStandbyRunning)}={isStandbyRunning}, enabled={StandbyEnabled}, {nameof(chipState)}={chipState}, idle={_isSystemIdle}, multistep={_isMultistepActivityActiveFeedback}, idleTime={_idleTime.ElapsedMilliseconds / 1000}"));
            }

            // The restart reminder applies only while standby is starting or running, so it is
            // withdrawn as soon as neither is true.
            if (!isStandbyRunning && _isRestartReminderDisplayed)
            {
                HideRestartReminder();
            }

            // The idle reminder needs all of the following: no standby starting or running, an
            // idle system, no multistep activity, standby enabled and a docked chip. If any one
            // fails, the stopwatch is reset and the reminder hidden.
            if (isStandbyRunning
                || !_isSystemIdle
                || _isMultistepActivityActiveFeedback
                || !StandbyEnabled
                || chipState != ChipState.Docked)
            {
                StopAndHideIdleReminder();
                return;
            }

            // Started by the first check that passes the conditions; later checks leave it
            // running.
            if (!_idleTime.IsRunning)
            {
                _idleTime.Restart();
            }

            // With a 10-minute reminder time and 4 minutes idle, remaining is 360000 + 5000 =
            // 365000 ms and the timer re-runs this check then; once idle time reaches the reminder
            // time, the reminder is shown.
            if (_idleTime.Elapsed < _idleRemiderTime)
            {
                // Prolong the timer for some extra time in case of custom presentation.
                // Normally a custom presentation will not take more than 10 seconds.
                var remaining = (long)_idleRemiderTime.TotalMilliseconds - _idleTime.ElapsedMilliseconds;
                remaining += 5000;

                if (remaining > 0)
                {
                    _checkIfStandbyReminderIsNeededTimer.Change(remaining, -1);
                    return;
                }
            }
            // The timer is disarmed before the reminder is shown, so no further re-check is
            // scheduled while it is displayed.
            _checkIfStandbyReminderIsNeededTimer.Change(-1, -1);
            _isIdleReminderDisplayed = true;
            _notifications.UpdateStandbyNotification(true, StandbyReminderType.Idle);
            _logger.Debug(FormattableString.Invariant(
                    $"{LogPrefix}{nameof(CheckIfItIsTimeForStandbyIdleReminder)} - Show restart standby reminder"));
        }

        /// <summary>
        /// Shows or hides the restart reminder based on the remaining standby time; while a run is
        /// active it leaves the current display unchanged.
        /// </summary>
        private void CheckIfTimeForRestartStandbyReminder(TimeSpan remainingTime)
        {
            // Never do this while a Run is running
            if (!_isSystemIdle)
            {
                return;
            }
            // Check if Standby stay time is close to an end: need to restart it or to change the holing place
            if (remainingTime <= _restartReminderTime)
            {
                // Show the Restart standby reminder
                if (!_isRestartReminderDisplayed)
                {
                    _isRestartReminderDisplayed = true;
                    _notifications.UpdateStandbyNotification(true, StandbyReminderType.Restart);
                }
            }
            else
            {
                // A remaining time above the threshold, such as after standby was restarted,
                // withdraws the reminder.
                HideRestartReminder();
            }
        }

        private void DisplayDisabledAlert()
        {
            // The disabled alert replaces both reminders, so they are hidden first; the idle
            // reminder then stays blocked because StandbyEnabled is false.
            HideRestartReminder();
            StopAndHideIdleReminder();
            // Alerts should not be repeatedly shown to user: every time standby is disabled is a new event
            if (!_isDisabledAlertDisplayed)
            {
                _isDisabledAlertDisplayed = true;
                _notifications.UpdateStandbyNotification(true, StandbyReminderType.Disabled);
            }
        }

        // ------------------------------ Callback methods -----------------------------

        private void StatusLink_Output(object sender, OutputEventArgs e)
        {
            // Each output line is split into a key and a value; keys not handled below still reach
            // the event check at the end.
            var statusOutput = new InstrumentStatusOutput(e.Text);

            var standbyEnabledIsHandled = false;

            switch (statusOutput.Key)
            {
                case "StandbyState":
                    // Case-insensitive enum parse; if it fails, the value "Holding" is treated as
                    // Running and any other value becomes Undefined.
                    if (Enum.TryParse(statusOutput.Value, true, out StandbyState state))
                    {
                        State = state;
                    }
                    else if (statusOutput.Value.Equals("Holding", StringComparison.OrdinalIgnoreCase))
                    {
                        State = StandbyState.Running;
                    }
                    else
                    {
                        _logger.Error("Invalid StandbyState value: " + statusOutput.Value);
                        State = StandbyState.Undefined;
                    }
                    // Any state line restarts the remaining-time count, which delays the next
                    // restart-reminder check.
                    _remainingTimeUpdateCountSinceStateChange = 0;
                    CheckIfItIsTimeForStandbyIdleReminder();
                    break;
                case "StandbyRemainingTime":
                    // The value is whole seconds, so "3600" gives one hour; int.Parse throws on
                    // anything that is not an integer.
                    RemainingTime = new TimeSpan(0, 0, 0, int.Parse(statusOutput.Value, CultureInfo.InvariantCulture));
                    // Short-circuit with post-increment: the counter only advances while Running,
                    // and the reminder is checked from the fourth such line on (counts 0, 1 and 2
                    // are skipped).
                    if (State == StandbyState.Running && _remainingTimeUpdateCountSinceStateChange++ > 2)
                    {
                        CheckIfTimeForRestartStandbyReminder(RemainingTime);
                    }

                    break;
                case "StandbyExitCode":
                    // Only a parsed, non-aborted error other than the tray-jam exit code is logged
                    // and reported; everything else is ignored.
                    if (ExitCode.TryParse(statusOutput.Value, out ExitCode standbyExitCode)
                        && standbyExitCode.IsAborted == false
                        && standbyExitCode.IsError == true
                        && standbyExitCode.Equals(Definitions.TrayJamExitCode) == false)
                    {
                        _logger.Error("Standby: " + standbyExitCode);
                        RunTimeError.ReportError("Standby", standbyExitCode);
                    }
                    break;
                case "StandbyEnabled":
                    // Any value other than "true" (in any letter case) counts as disabled.
                    StandbyEnabled = statusOutput.Value.Equals("true", StringComparison.OrdinalIgnoreCase);
                    if (StandbyEnabled)
                    {
                        HideDisabledAlert();
                    }
                    else
                    {
                        DisplayDisabledAlert();
                    }
                    // Forces the event below even when Running with zero remaining time.
                    standbyEnabledIsHandled = true;
                    break;
            }

            // The event is suppressed while Running with zero remaining time, unless this line
            // carried StandbyEnabled; every other line raises it with the current values.
            if (!(State == StandbyState.Running && RemainingTime == TimeSpan.Zero) || standbyEnabledIsHandled)
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug(string.Format("Standby State={0}, remaining time={1}, Standby enabled={2}", State, RemainingTime, StandbyEnabled));
                }

                StandbyStateChanged?.Invoke(this, new StandbyStateChangedEventArgs(State, RemainingTime, StoppedByUser));
            }
        }

        private void StatusLink_Ready(object sender, ReadyEventArgs args)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("StatusLink_Ready ExitCode:" + args.ExitCode.ToString());
            }

            // Aborted exits return quietly; any other exit code from the status link is logged as
            // an error and reported.
            if (args.ExitCode.IsAborted != false)
            {
                // Status failures can be ignored.
                return;
            }
            _logger.Error("StatusLink_Ready ExitCode: " + args.ExitCode.ToString());
            RunTimeError.ReportError("Standby status", args.ExitCode);
        }

        // ---------------------------- Cleanup methods --------------------------

        // For IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // For IDisposable
        ~StandbyHandler()
        {
            // The finalizer path skips managed cleanup and only marks the handler disposed.
            Dispose(false);
        }
        // For IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Managed cleanup runs only on explicit Dispose: disconnecting resets State,
                // raises StandbyStateChanged and withdraws the reminders, and then the timer is
                // disposed.
                if (disposing)
                {
                    (this as IInstrumentModuleHandler).Disconnect();
                    if (StatusLink != null)
                    {
                        StatusLink.Output -= StatusLink_Output;
                        StatusLink.Dispose();
                        StatusLink = null;
                    }
                    _checkIfStandbyReminderIsNeededTimer.Dispose();
                }

                _disposed = true; // Important to avoid multiple finalization
            }
        }
    }
}
