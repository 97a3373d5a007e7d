/*
 * Tracks an instrument's sample hotel (tray presence per shelf, loaded autosampler tray, jam, door
 * and light state) from key/value status updates, and runs tray change, unload and jammed-tray
 * recovery loops. Connect registers key handlers and sends one CONFIG/STATUS command. Once the
 * monitor's Go arrives, each update is pushed into the tray swapper, tray reminder and cycle event
 * source, sets _statusUpdatedEvent and raises HotelStateChanged. SetupAfterConnect starts a
 * background thread that waits for the first update and unloads any tray left loaded or jammed.
 * Tray operations retry in RunSwapActivityUntilOkOrAborted, waiting between attempts on
 * _statusUpdatedEvent or _abortEvent, which Abort and Disconnect set to end those waits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.InstrumentManagement.EventArguments;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.Exceptions;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Instrument;
using IInstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentBackgroundRun;
using IInstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentKeyValueMonitor;
using InstrumentBackgroundRun = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentBackgroundRun;
using InstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentKeyValueMonitor;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// One set of hotel state serves all three interfaces; the IMethodHotelHandler members in the
    /// region below read the same properties that the key handlers write.
    /// </summary>
    internal class SampleHotelHandler : IInstrumentModuleHandler, ISampleHotelHandler, IMethodHotelHandler
    {
        /// <summary>
        /// Posted through the captured dispatcher, and only when the pause state actually changes.
        /// </summary>
        public event EventHandler<PauseStateChangedEventArgs> PauseStateChanged;

        /// <summary>
        /// Raised in Begin/End pairs around tray operations and posted through the dispatcher, so
        /// handlers run later on the dispatcher thread.
        /// </summary>
        public event EventHandler<ChangingTrayEventArgs> ChangingTray;

        /// <summary>
        /// Invoked synchronously on whichever thread delivered the status update or notification
        /// change, not through the dispatcher.
        /// </summary>
        public event EventHandler<SampleHotelStateChangedEventArgs> HotelStateChanged;

        private readonly UsageHandler _usageHandler;

        private InstrumentAddress _address;
        private readonly ILogger _logger;
        private IInstrumentKeyValueMonitor _instrumentMonitor;
        private IInstrumentRun _cycleEventRunner;
        private IInstrumentBackgroundRun _hotelUnlocker;
        /// <summary>
        /// Manual reset, so an abort stays signalled until Connect, PrepareForNewRun or
        /// RecoverJammedTrayWhenNeeded resets it; every wait array places it at index 1, which
        /// callers read as "aborted".
        /// </summary>
        private readonly ManualResetEvent _abortEvent = new ManualResetEvent(false);
        /// <summary>
        /// Auto reset, so each Set releases one waiter. Set by status updates, rack sensor updates,
        /// Abort and StopPendingStartups to wake the startup thread and the retry loops early.
        /// </summary>
        private readonly AutoResetEvent _statusUpdatedEvent = new AutoResetEvent(false);
        private readonly AbortStateDetector _abortState = new AbortStateDetector();
        /// <summary>
        /// While true, OnStatusUpdated keeps values in this object's properties only; Connect and
        /// the monitor's Ready set it, and Go clears it.
        /// </summary>
        private bool _waitingForGoAfterInitialUpdate;
        private TraySwapper _traySwapper;
        private TrayReminderManager _trayReminder;
        private IRackSensorStateMonitor _rackSensorMonitor;
        private SampleHotelCycleEventSource _cycleEventSource;
        private SampleHotelShelfStateManager _shelfStateManager;
        private INotificationsIO _notifications;
        private readonly Dispatcher _dispatcher;
        private Thread _startupCheckThread;
        private readonly IExceptionHandler _exceptionHandler;
        /// <summary>
        /// Last pause state reported, so repeated calls with the same value raise nothing.
        /// </summary>
        private bool _isPaused;
        private bool _hasRemovableTray = true;
        private bool _isTraySensorsWorking = true;

        public bool TrayOnUpperShelf { get; private set; }
        public bool TrayOnLowerShelf { get; private set; }
        public HotelShelves TrayOnShelf { get; private set; }
        /// <summary>
        /// Comes from the swapper's own copy, which OnStatusUpdated fills from
        /// LoadedAutosamplerTray; it is Undefined while no swapper exists.
        /// </summary>
        public LoadedAutosamplerTray LoadedTray => _traySwapper?.LoadedTray ?? LoadedAutosamplerTray.Undefined;
        public bool DoorLocked { get; private set; }
        public bool DoorOpen { get; private set; }
        public bool IsSampleCompartmentLightOn { get; private set; }
        public bool IsHotelLightOn { get; private set; }
        public bool UseLarge8KHotel { get; set; }
        /// <summary>
        /// Follows TrayOnShelf.ShelfCount, which InitializeHotelSize sets from the instrument's
        /// HotelShelfCount key (2 until then).
        /// </summary>
        public int HotelShelfCount => TrayOnShelf.ShelfCount;
        public bool IsDoorLockAvailable { get; private set; }

        /// <summary>
        /// The setter forwards to the swapper and reminder only when they exist; a value set before
        /// Connect is kept here alone, and Connect sets it again after creating them.
        /// </summary>
        public bool HasRemovableTray
        {
            get
            {
                return _hasRemovableTray;
            }
            private set
            {
                _hasRemovableTray = value;

                if (_traySwapper != null)
                {
                    _traySwapper.HasRemovableTray = value;
                }

                if (_trayReminder != null)
                {
                    _trayReminder.HasRemovableTrays = value;
                }
            }
        }

        /// <summary>
        /// Forwarded the same way as HasRemovableTray; the instrument reports the inverse through
        /// the [Pos]TraySensorsMissing key.
        /// </summary>
        public bool IsTraySensorsWorking
        {
            get
            {
                return _isTraySensorsWorking;
            }
            private set
            {
                _isTraySensorsWorking = value;

                if (_traySwapper != null)
                {
                    _traySwapper.IsTraySensorsWorking = value;
                }

                if (_trayReminder != null)
                {
                    _trayReminder.IsTraySensorsWorking = value;
                }
            }
        }

        /// <summary>
        /// Set only by the TrayLoaded / TrayLoadedFromShelf handlers, never to Undefined, since
        /// UpdateLoadedTrayState maps unknown text to None.
        /// </summary>
        public LoadedAutosamplerTray LoadedAutosamplerTray { get; private set; }
        public bool IsTrayJammed { get; private set; }

        internal SampleHotelHandler(
            UsageHandler usageHandler,
            IExceptionHandler exceptionHandler,
            ILogHandler logHandler)
        {
            _exceptionHandler = exceptionHandler;
            _usageHandler = usageHandler;
            // A two-shelf hotel is assumed until the instrument reports its shelf count.
            TrayOnShelf = new HotelShelves(2, true);
            _logger = logHandler.GetLogger(typeof(SampleHotelHandler));
            // Captures the constructing thread's dispatcher; PauseStateChanged, ChangingTray and
            // DispatchReportError post to it from worker threads.
            _dispatcher = Dispatcher.CurrentDispatcher;
            _logger.Debug("Creating {0}".FormatUsing("SampleHotelCycleEventSource"));
        }

        ~SampleHotelHandler()
        {
            // Dispose(false) skips Disconnect and the event disposal, which run only on an
            // explicit Dispose.
            Dispose(false);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateBooleanProperty(Action<bool> property, string value)
        {
            try
            {
                property(InstrumentHelper.ConvertInstrumentStringToBoolean(value));
                OnStatusUpdated();
            }
            catch (Exception ex)
            {
                LogException(new InstrumentBadDataException(ex.Message, InstrumentExceptionType.BadDataFromInstrument));
            }
        }

        private void LogException(Exception ex)
        {
            // Prefers the injected exception handler and falls back to the class logger when none
            // was given.
            var handler = _exceptionHandler;
            if (handler != null)
            {
                handler.LogException(ex);
            }
            else
            {
                _logger.Error(ex);
            }
        }

        private void OnStatusUpdated()
        {
            // During the initial status burst, propagation waits for Go, which calls this method
            // once with the complete state.
            if (_waitingForGoAfterInitialUpdate)
            {
                return;
            }

            // Requires Connect to have created the swapper, reminder and cycle event source; key
            // handlers are registered only there.
            _traySwapper.LoadedTray = LoadedAutosamplerTray;
            _traySwapper.TrayJammed = IsTrayJammed;
            _traySwapper.TrayOnShelf.CopyStateFrom(TrayOnShelf);

            _trayReminder.UpdateTrayOnShelvesSettings(TrayOnShelf);
            _trayReminder.IsDoorOpen = DoorOpen;
            _trayReminder.LoadedTray = LoadedAutosamplerTray;

            _cycleEventSource.IsDoorOpen = DoorOpen;

            // Signalled after the swapper and reminder are updated, so a waiter woken here sees
            // the new state in them.
            _statusUpdatedEvent.Set();

            OnHotelStateChanged();
        }

        private void ShelfRunStateChangedCallback(IReadOnlyList<HotelShelfRunState> shelfState)
        {
            // The list is ignored because OnHotelStateChanged regenerates the merged shelf states
            // itself.
            OnHotelStateChanged();
        }

        private void OnHotelStateChanged()
        {
            // Merges per-shelf run state with the loaded tray and pending user activities; before
            // InitializeAfterConstruction supplies notifications, None is used for the latter.
            var states = _shelfStateManager.GenerateStatesMergedWithLoadAndAlertStates(
                LoadedAutosamplerTray,
                            _notifications?.PendingTrayUserActivities
                            ?? HotelTrayPendingUserActivities.None);

            HotelStateChanged?.Invoke(
                this,
                new SampleHotelStateChangedEventArgs(TrayOnShelf, DoorLocked, DoorOpen,
                                                     IsSampleCompartmentLightOn, IsHotelLightOn,
                                                     LoadedAutosamplerTray, states));
        }

        internal static LoadedAutosamplerTray TextToLoadedAutosamplerTray(string value)
        {
            // Case-insensitive parse; unparsable text gives Undefined.
            var tray = Enum.TryParse<LoadedAutosamplerTray>(value, true, out var trayout) ? trayout : LoadedAutosamplerTray.Undefined;

            // Enum.TryParse also accepts a number that matches no member, so such a value is
            // turned into Undefined too.
            return Enum.IsDefined(typeof(LoadedAutosamplerTray), tray) ? tray : LoadedAutosamplerTray.Undefined;
        }

        /// <summary>
        /// Logs a door event on the instrument: opening logs the DoorOpened code, closing adds -ps
        /// with the seconds open, e.g. 12 s gives "LogEvent &lt;DoorClosed code&gt; -ps12".
        /// </summary>
        private void DoorOpenChangedCycleEventCallback(bool isDoorOpen, int doorOpenTimeSeconds)
        {
            string commandText;
            if (isDoorOpen)
            {
                commandText = "LogEvent {0}".FormatUsingInvariant((int)LoggedHotelEvents.DoorOpened);
            }
            else
            {
                commandText = "LogEvent {0} -ps{1}".FormatUsingInvariant((int)LoggedHotelEvents.DoorClosed, doorOpenTimeSeconds);
            }

            ExitCode exitCode = ExitCode.NoError;
            // With no runner the conditional call yields null, which is not equal to false, so
            // nothing is run and no error is reported.
            if (_cycleEventRunner?.TryRunCommand(commandText, 35000, out exitCode) == false)
            {
                RunTimeError.ReportError("Log hotel event", exitCode);
            }
        }

        private void DispatchReportError(string message, ExitCode exitCode)
        {
            // Aborted and non-error exit codes are dropped; real errors are reported on the
            // dispatcher thread, since this runs as the unlocker's completion callback.
            if (exitCode.IsError && !exitCode.IsAborted)
            {
                _dispatcher.BeginInvoke(new Action(() => RunTimeError.ReportError(message, exitCode)));
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateTrayOnShelfState(int index, bool forLarge8KHotel, string valueText)
        {
            try
            {
                var value = InstrumentHelper.ConvertInstrumentStringToBoolean(valueText);

                if (UseLarge8KHotel)
                {
                    if (!forLarge8KHotel)
                    {
                        return;
                    }

                    // The upper/lower flags mirror indices 1 and 2 only; higher large-hotel
                    // shelves go to TrayOnShelf alone.
                    if (index == 1) TrayOnUpperShelf = value;
                    if (index == 2) TrayOnLowerShelf = value;
                }
                else
                {
                    if (forLarge8KHotel)
                    {
                        return;
                    }

                    if (index == 1) TrayOnUpperShelf = value;
                    if (index == 2) TrayOnLowerShelf = value;
                }

                TrayOnShelf.SetTrayOnShelfIgnoringHotelSize(index, value);
                OnStatusUpdated();
            }
            catch (Exception ex)
            {
                LogException(new InstrumentBadDataException(ex.Message, InstrumentExceptionType.BadDataFromInstrument));
            }
        }

        private void UpdateLoadedTrayState(bool forLarge8KHotel, string valueText)
        {
            // Unknown text becomes None rather than Undefined, so the stored value always names a
            // tray or None.
            var valueEnum = TextToLoadedAutosamplerTray(valueText);
            if (valueEnum == LoadedAutosamplerTray.Undefined)
            {
                valueEnum = LoadedAutosamplerTray.None;
            }

            // In a large hotel TrayLoadedFromShelf always applies, and TrayLoaded only when it
            // reports None; in a small hotel only TrayLoaded applies. The two branches never both
            // run for one call.
            if (UseLarge8KHotel)
            {
                if (forLarge8KHotel || valueEnum == LoadedAutosamplerTray.None)
                {
                    LoadedAutosamplerTray = valueEnum;
                    OnStatusUpdated();
                }
            }

            if (!forLarge8KHotel && !UseLarge8KHotel)
            {
                LoadedAutosamplerTray = valueEnum;
                OnStatusUpdated();
            }
        }

        private void InitializeHotelSize(int shelfCount)
        {
            // Six or more shelves selects large-hotel mode, which decides which tray-on-shelf keys
            // UpdateTrayOnShelfState accepts.
            UseLarge8KHotel = shelfCount >= 6;
            TrayOnShelf.ShelfCount = shelfCount;
            // The swapper keeps its own shelf model, so its count is set here as well; Connect
            // creates the swapper and shelf state manager before the first call.
            _traySwapper.TrayOnShelf.ShelfCount = shelfCount;

            _shelfStateManager.InitializeHotelSize(shelfCount);
        }

        private void InitializeHotelSize(string shelfCountText)
        {
            // Accepts only 1, 2 or 6; anything else is reported and falls back to two shelves,
            // e.g. "4" or "abc" both give an error and a two-shelf hotel.
            if (!int.TryParse(shelfCountText, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var shelfCount))
            {
                RunTimeError.ReportError(
                    "Invalid instrument shelf count (not a number): " + shelfCountText,
                    InstrumentManagerExitCode.InvalidHotelShelfCount);
                shelfCount = 2;
            }
            else if (shelfCount != 1 && shelfCount != 2 && shelfCount != 6)
            {
                RunTimeError.ReportError(
                    "Invalid instrument shelf count: {0}".FormatUsing(shelfCount),
                    InstrumentManagerExitCode.InvalidHotelShelfCount);
                shelfCount = 2;
            }

            InitializeHotelSize(shelfCount);
        }

        internal void Connect(
            InstrumentAddress address,
            IInstrumentKeyValueMonitor monitor,
            IInstrumentRun cycleEventRunner,
            IInstrumentBackgroundRun hotelUnlocker,
            TraySwapper traySwapper,
            IRackSensorStateMonitor rackSensorStateMonitor)
        {
            // Components are created before InitializeHotelSize(2), which writes to them, and the
            // three properties are set after, so their setters reach the new swapper and reminder.
            _abortState.Connect();

            _address = address;
            _instrumentMonitor = monitor;
            _cycleEventRunner = cycleEventRunner;
            _traySwapper = traySwapper;
            _trayReminder = new TrayReminderManager(rackSensorStateMonitor);

            _shelfStateManager = new SampleHotelShelfStateManager(ShelfRunStateChangedCallback);
            _cycleEventSource = new SampleHotelCycleEventSource(DoorOpenChangedCycleEventCallback);
            InitializeHotelSize(2);

            IsTraySensorsWorking = true;
            IsDoorLockAvailable = true;
            HasRemovableTray = true;

            // Clears any earlier signal so the startup thread's wait is satisfied only by an
            // update from this connection.
            _statusUpdatedEvent.Reset();
            _instrumentMonitor.AddKeyHandler("HotelShelfCount", InitializeHotelSize);
            // The instrument reports missing sensors, so the value is inverted; a conversion error
            // here is not caught by this handler.
            _instrumentMonitor.AddKeyHandler("[Pos]TraySensorsMissing", s => IsTraySensorsWorking = !InstrumentHelper.ConvertInstrumentStringToBoolean(s));
            _instrumentMonitor.AddKeyHandler("[Pos]DoorLockAvailable", s => IsDoorLockAvailable = InstrumentHelper.ConvertInstrumentStringToBoolean(s));

            _instrumentMonitor.AddKeyHandler("HotelHasRemovableTray",
                                             s => UpdateBooleanProperty(b => HasRemovableTray = b, s));

            // Instrument sends TrayOnShelfX for both types of hotel
            for (int shelfNumber = 1; shelfNumber <= 6; shelfNumber++)
            {
                // A for loop has one variable for all iterations, so without this copy every
                // lambda would see the final value 7.
                var useIndex = shelfNumber;
                _instrumentMonitor.AddKeyHandler(
                    "TrayOnShelf" + shelfNumber.ToStringInvariant(),
                    s => UpdateTrayOnShelfState(useIndex, true, s));
            }

            _instrumentMonitor.AddKeyHandler("TrayOnUpperShelf", s => UpdateTrayOnShelfState(1, false, s));
            _instrumentMonitor.AddKeyHandler("TrayOnLowerShelf", s => UpdateTrayOnShelfState(2, false, s));
            _instrumentMonitor.AddKeyHandler("HotelDoorLocked", s => UpdateBooleanProperty(b => DoorLocked = b, s));
            _instrumentMonitor.AddKeyHandler("HotelDoorOpen", s => UpdateBooleanProperty(b => DoorOpen = b, s));
            _instrumentMonitor.AddKeyHandler("LightInHotel", s => UpdateBooleanProperty(b => IsHotelLightOn = b, s));
            _instrumentMonitor.AddKeyHandler("LightInSampleCompartment", s => UpdateBooleanProperty(b => IsSampleCompartmentLightOn = b, s));
            _instrumentMonitor.AddKeyHandler("TrayLoaded", s => UpdateLoadedTrayState(false, s));
            _instrumentMonitor.AddKeyHandler("TrayLoadedFromShelf", s => UpdateLoadedTrayState(true, s));

            _instrumentMonitor.AddKeyHandler("TrayJammed", s => UpdateBooleanProperty(b => IsTrayJammed = b, s));

            // Go ends the initial-update phase and triggers the first propagation.
            _instrumentMonitor.GoReceived += _instrumentMonitor_GoReceived;

            // Set before subscribing and starting the monitor, so values from the initial status
            // burst are stored but not pushed on until Go.
            _waitingForGoAfterInitialUpdate = true;
            _instrumentMonitor.Ready += _instrumentMonitor_Ready;
            // One command string: a CONFIG line for the two [Pos] keys, then STATUS lines for
            // shelf count, removable tray and the space-joined list of tray, door and light keys.
            var statusCommand = "CONFIG {0} {1}\nSTATUS {2}\nSTATUS -i {3}\nSTATUS -g -d1 {4}"
                .FormatUsingInvariant(
                    "[Pos]TraySensorsMissing",
                    "[Pos]DoorLockAvailable",
                    "HotelShelfCount",
                    "HotelHasRemovableTray",
                    string.Join(" ",
                                "TrayOn*",
                                "TrayLoaded",
                                "TrayLoadedFromShelf",
                                "TrayJammed",
                                "HotelDoorLocked",
                                "HotelDoorOpen",
                                "LightInHotel",
                                "LightInSampleCompartment"));
            _instrumentMonitor.StartWhenOnline(statusCommand);

            _hotelUnlocker = hotelUnlocker;
            // Runs in the background; its result goes through DispatchReportError, which ignores
            // aborts.
            hotelUnlocker.Start("Hotel u", null, e => DispatchReportError("Unlocking hotel", e));

            // Cleared last, so an abort raised before or during this connect does not reach the
            // loops started after it.
            _abortEvent.Reset();
        }

        /// <summary>
        /// Runs on the startup thread. It waits up to 10 s for the first status update, enables the
        /// door lock from the reported availability, then unloads any tray still loaded or jammed
        /// unless an abort was seen. The finally block marks the handler online even after a
        /// timeout or failure.
        /// </summary>
        private void StartupStatusCheckAndCorrection()
        {
            try
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug("->Thread: Check hotel/tray status at startup");
                }

                if (!_statusUpdatedEvent.WaitOne(10000))
                {
                    // This may be because of a keyhandler exception. We don't want to continue with this broken hotel, so
                    // we simply assume that all sensors work as it should. It's unlikely to resolve the problem, but at
                    // least they may be able to complete the run.
                    // NOTE: If the keyhandler exception is because of a connection lost exception, then that will
                    // eventually trigger the plugin to recover, and it will find the correct state then.
                    _logger.Error("Timeout waiting for status update");
                    _traySwapper.EnableDoorLock = true;
                    return;
                }

                // Only reached after a real update, so IsDoorLockAvailable now holds the
                // instrument's reported value.
                _traySwapper.EnableDoorLock = IsDoorLockAvailable;

                // Anything other than None counts as loaded here; the stored value is never
                // Undefined.
                if (LoadedAutosamplerTray != LoadedAutosamplerTray.None || IsTrayJammed)
                {
                    if (!_abortState.WasAborted)
                    {
                        var sw = Stopwatch.StartNew();
                        _logger.Info("Unload/recover tray, trayLoaded={0}".FormatUsingInvariant(LoadedAutosamplerTray));
                        var unloadExitCode = UnloadTrayDuringStartup();
                        // Aborted unloads are not reported; other errors are.
                        if (unloadExitCode.IsError && !unloadExitCode.IsAborted)
                        {
                            RunTimeError.ReportError("Unloading tray at startup", unloadExitCode);
                        }

                        // Integer division truncates, e.g. 2500 ms is logged as 2 s.
                        _logger.Info("Unload/recover tray done, time: {0} s".FormatUsingInvariant(sw.ElapsedMilliseconds / 1000));
                    }
                }
            }
            finally
            {
                IsOnline = true;
                _abortState.Reset();
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug("<-Thread: Check hotel/tray status at startup");
                }
            }
        }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            // Must run before PrepareForNewRun or any tray operation, which all use
            // _notifications.
            _notifications = handlerManager.GetModuleHandler<NotificationsHandler>();
        }

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("Connect {0}".FormatUsingInvariant("SampleHotelHandler"));
            }

            // Disposes the rack monitor from an earlier connect before creating a new one with its
            // own key-value monitor.
            _rackSensorMonitor?.Dispose();
            _rackSensorMonitor = new RackSensorStateMonitor(
                new InstrumentKeyValueMonitor(address, Dispatcher.CurrentDispatcher),
                RackSensorsStateUpdated
            );

            // The rack sensor monitor is shared by the swapper and, through the internal Connect,
            // by the tray reminder.
            var traySwapper = new TraySwapper(new DoorLock(new InstrumentBackgroundRun(address), 35000), new InstrumentRun(address) /*For Sample Hotel*/, _rackSensorMonitor);
            Connect(
                address,
                new InstrumentKeyValueMonitor(address, Dispatcher.CurrentDispatcher),
                new InstrumentRun(address) /*For Sample Hotel*/,
                new InstrumentBackgroundRun(address),
                traySwapper,
                _rackSensorMonitor
            );
        }

        private void RackSensorsStateUpdated()
        {
            // Rack sensor changes wake the same waiters as hotel key updates, so retry loops
            // re-check after rack changes too.
            _statusUpdatedEvent.Set();
        }

        private void StopPendingStartups()
        {
            // Nothing to stop before the first SetupAfterConnect or after a previous stop.
            if (_startupCheckThread == null)
            {
                return;
            }

            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("StopPendingStartups {0}".FormatUsingInvariant("SampleHotelHandler"));
            }

            // Both events are set so the thread's WaitOne returns before the abort is attempted.
            _abortEvent.Set();
            _statusUpdatedEvent.Set();
            if (_startupCheckThread.IsAlive)
            {
                _startupCheckThread.Abort();
            }

            // Waits at most 5 s; the reference is cleared even if the thread has not yet ended.
            _startupCheckThread.Join(5000);
            _startupCheckThread = null;
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            // Ends any earlier startup check so only one thread unloads at a time.
            StopPendingStartups();

            // A background thread, so it does not keep the process alive on shutdown.
            _startupCheckThread = new Thread(StartupStatusCheckAndCorrection)
                                      {
                                          Name = "SampleHotelStartupCheckThread",
                                          IsBackground = true
                                      };
            _startupCheckThread.Start();
        }

        public void Disconnect()
        {
            // IsOnline and the abort event change first so running loops stop waiting before their
            // components are disposed.
            _abortState.Disconnect();

            IsOnline = false;
            _abortEvent.Set();
            if (_instrumentMonitor != null)
            {
                _instrumentMonitor.Ready -= _instrumentMonitor_Ready;
                _instrumentMonitor.Dispose();
                _instrumentMonitor = null;
                // The swapper is disposed only in this branch, i.e. when a monitor was present.
                _traySwapper?.Dispose();
            }

            if (_cycleEventRunner != null)
            {
                _cycleEventRunner.Dispose();
                _cycleEventRunner = null;
            }

            StopPendingStartups();

            _hotelUnlocker?.Dispose();
            _hotelUnlocker = null;

            _rackSensorMonitor?.Dispose();
            _rackSensorMonitor = null;

            _address = null;
        }

        /// <summary>
        /// Removable-tray support is applied to the shelf model only after Go, when the instrument
        /// has sent all initial keys.
        /// </summary>
        private void InitializeWithAllInstrumentInfo()
        {
            TrayOnShelf.HasRemovableTray = HasRemovableTray;
            _traySwapper.HasRemovableTray = HasRemovableTray;
        }

        /// <summary>
        /// Applies all instrument info, leaves the initial phase, then propagates the complete
        /// state once.
        /// </summary>
        private void _instrumentMonitor_GoReceived(object sender, System.EventArgs e)
        {
            if (_logger.IsDebugEnabled) _logger.Debug("SampleHotelHandler-Go received");
            InitializeWithAllInstrumentInfo();
            _waitingForGoAfterInitialUpdate = false;
            OnStatusUpdated();
        }

        private void _instrumentMonitor_Ready(object sender, ReadyEventArgs e)
        {
            // Further updates wait for the next Go; aborted exits end quietly, any other exit code
            // is logged and reported.
            _waitingForGoAfterInitialUpdate = true;
            if (e.ExitCode.IsAborted)
            {
                return;
            }

            _logger.Error(new InstrumentException(InstrumentExceptionType.InstrumentExitCode, e.ExitCode));
            RunTimeError.ReportError("Sample hotel monitor", e.ExitCode);
        }

        /// <summary>
        /// Always returns true. Setting both events wakes a WaitAny in either slot; the abort event
        /// stays set, so the next wait returns index 1.
        /// </summary>
        public bool Abort()
        {
            _abortEvent.Set();
            _statusUpdatedEvent.Set();
            _abortState.Abort();
            return true;
        }

        /// <summary>
        /// Set true by the startup thread when it ends and false by Disconnect.
        /// </summary>
        public bool IsOnline { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        /// <summary>
        /// Create activity to turn the light on (Only for hotel methods!)
        /// </summary>
        internal IInstrumentActivity TurnLightOn()
        {
            // Each activity gets its own InstrumentRun on the current address, so it needs a
            // connection; Disconnect clears _address.
            return new LightOnOffActivity(_address, new InstrumentRun(_address) /*For Sample Hotel*/, true, _usageHandler, _exceptionHandler);
        }

        /// <summary>
        /// Create activity to turn the light off (Only for hotel methods!)
        /// </summary>
        internal IInstrumentActivity TurnLightOff()
        {
            return new LightOnOffActivity(_address, new InstrumentRun(_address) /*For Sample Hotel*/, false, _usageHandler, _exceptionHandler);
        }

        /// <summary>
        /// Create activity to open the door (Only for hotel methods!)
        /// </summary>
        internal IInstrumentActivity OpenDoor()
        {
            return new OpenDoorActivity(_address, new InstrumentRun(_address) /*For Sample Hotel*/, _usageHandler, _exceptionHandler);
        }

        /// <summary>
        /// Opens the door synchronously for the jammed-tray loop. A Stopped activity counts as
        /// failure: its error code is parsed, or FailedToOpenDoor is used, and it is thrown for
        /// RunSwapActivityUntilOkOrAborted to turn into its return value.
        /// </summary>
        private void RunOpenDoor()
        {
            var activity = OpenDoor() as IInstrumentActivityInternals;
            activity?.Start();

            if (activity?.State == InstrumentActivityState.Stopped)
            {
                if (!ExitCode.TryParse(activity.Error.ErrorCode ?? "", out var exitCode))
                {
                    exitCode = RunTimeError.CreateExitCode(InstrumentManagerExitCode.FailedToOpenDoor);
                }

                throw new InstrumentExitCodeException(exitCode);
            }
        }

        /// <summary>
        /// Create activity to lock the door (Only for hotel methods!)
        /// </summary>
        internal IInstrumentActivity LockDoor()
        {
            return new LockDoorActivity(_address, new InstrumentRun(_address) /*For Sample Hotel*/, _usageHandler, _exceptionHandler);
        }

        /// <summary>
        /// Create activity to unlock the door (Only for hotel methods!)
        /// </summary>
        internal IInstrumentActivity UnlockDoor()
        {
            return new UnlockDoorActivity(_address, new InstrumentRun(_address) /*For Sample Hotel*/, _usageHandler, _exceptionHandler);
        }

        private void DoSendTrayNotifications(HotelTrayPendingUserActivities pendingUserActivities)
        {
            // State is refreshed after sending so HotelStateChanged carries the new pending
            // activities.
            _notifications.SendTrayNotifications(pendingUserActivities, HotelShelfCount);
            OnHotelStateChanged();
        }

        private void CloseNotifications()
        {
            // Passed to the swapper as a callback so it can clear tray prompts itself.
            DoSendTrayNotifications(HotelTrayPendingUserActivities.None);
        }

        /// <summary>
        /// Shared shape of the tray attempts: true when done, false with the user activities still
        /// pending.
        /// </summary>
        internal delegate bool SwapActivityDelegate(
            TraySwapper swapper, int trayPositionId, out HotelTrayPendingUserActivities pendingActivities);

        /// <summary>
        /// Each attempt is wrapped in a Begin/End pair of ChangingTray events; the End event is
        /// raised even when the swapper throws.
        /// </summary>
        private bool TryChangeTray(
            TraySwapper swapper, int trayPositionId, out HotelTrayPendingUserActivities pendingActivities)
        {
            pendingActivities = HotelTrayPendingUserActivities.None;
            try
            {
                OnChangingTray(ChangingTrayReason.UnloadBegin, trayPositionId);
                return swapper.TryChangeTray(trayPositionId, CloseNotifications, out pendingActivities);
            }
            finally
            {
                OnChangingTray(ChangingTrayReason.UnloadEnd, trayPositionId);
            }
        }

        private bool TryUnloadTray(
            TraySwapper swapper, int trayPositionId, out HotelTrayPendingUserActivities pendingActivities)
        {
            pendingActivities = HotelTrayPendingUserActivities.None;

            try
            {
                OnChangingTray(ChangingTrayReason.ChangeBegin, trayPositionId);
                return swapper.TryUnloadTray(CloseNotifications, out pendingActivities);
            }
            finally
            {
                OnChangingTray(ChangingTrayReason.ChangeEnd, trayPositionId);
            }
        }

        /// <summary>
        /// A defined loaded tray means no recovery is needed. Otherwise it shows the jammed-tray
        /// prompt and blocks until recovery succeeds, so it always returns true and failures arrive
        /// as exceptions.
        /// </summary>
        private bool TryRecoverJammedTrayIfNeeded(
            TraySwapper swapper, int trayPositionId, out HotelTrayPendingUserActivities pendingActivities)
        {
            pendingActivities = HotelTrayPendingUserActivities.None;

            if (swapper.LoadedTray != LoadedAutosamplerTray.Undefined)
            {
                return true;
            }

            const int pollTimeout = 60000;

            DoSendTrayNotifications(HotelTrayPendingUserActivities.JammedTray);

            WaitAndThenRecoverAfterJammedTray(swapper, pollTimeout);
            return true;
        }

        /// <summary>
        /// Retries recovery until the swapper succeeds. After each failure it resets prompts, opens
        /// the door first when asked, shows the prompt, then waits up to pollTimeout for a status
        /// update, an abort or the user's confirmation. A timeout or index 0/2 retries; index 1
        /// throws an aborted exit code.
        /// </summary>
        internal void WaitAndThenRecoverAfterJammedTray(TraySwapper swapper, int pollTimeout)
        {
            var onlyUserInput = new WaitHandle[] { _statusUpdatedEvent, _abortEvent };
            // Slot 2 is refilled with the confirmation handle each time; when there is none the
            // two-handle array is used, because WaitAny rejects null entries.
            var allEvents = new WaitHandle[]    { _statusUpdatedEvent, _abortEvent, null };

            while (!swapper.TryRecoverJammedTray(CloseNotifications, _notifications,
                                                 out var pendingUserActivities))
            {
                _notifications.PrepareForNewRun(HotelShelfCount);
                if (pendingUserActivities == HotelTrayPendingUserActivities.OpenDoor)
                {
                    RunOpenDoor();
                    // After the door opens, the jammed-tray prompt is shown instead of the
                    // open-door request.
                    pendingUserActivities = HotelTrayPendingUserActivities.JammedTray;
                }

                DoSendTrayNotifications(pendingUserActivities);

                var handle = _notifications.GetJammedTrayConfirmationWaitHandle();
                WaitHandle[] events;
                if (handle == null)
                {
                    events = onlyUserInput;
                }
                else
                {
                    allEvents[2] = handle;
                    events = allEvents;
                }

                if (WaitHandle.WaitAny(events, pollTimeout) == 1)
                {
                    throw new InstrumentExitCodeException(RunTimeError.CreateAbortedExitCode());
                }
            }
        }

        /// <summary>
        /// Repeats the attempt until it succeeds, an abort arrives or an exception ends it. Each
        /// failure pauses, starts standby if the runner allows it, shows the pending prompt and
        /// waits; jams go to WaitAndThenRecoverAfterJammedTray. Known exceptions become exit codes,
        /// and cleanup always clears prompts, stops standby and unpauses.
        /// </summary>
        internal ExitCode RunSwapActivityUntilOkOrAborted(
            SwapActivityDelegate swapActivity, int trayPositionId, int pollTimeout, IStandbyIdleRunner standbyRunner = null)
        {
            if (standbyRunner == null)
            {
                // Calls made without a runner, such as the startup unload, get one that makes the
                // standby calls below do nothing.
                standbyRunner = new DisabledStandbyIdleRunner();
            }
            var pendingUserActivities = HotelTrayPendingUserActivities.None;
            try
            {
                var events = new WaitHandle[] { _statusUpdatedEvent, _abortEvent };
                var swapper = _traySwapper;

                while (!swapActivity(swapper, trayPositionId, out pendingUserActivities))
                {
                    OnPauseStateChanged(true);

                    standbyRunner.StartStandbyIfNeeded();

                    DoSendTrayNotifications(pendingUserActivities);

                    if (pendingUserActivities == HotelTrayPendingUserActivities.JammedTray)
                    {
                        WaitAndThenRecoverAfterJammedTray(swapper, pollTimeout);
                    }
                    else if (WaitHandle.WaitAny(events, pollTimeout) == 1)
                    {
                        return RunTimeError.CreateAbortedExitCode();
                    }
                }

                return ExitCode.NoError;

            }
            catch (ObjectDisposedException)
            {
                // We are trying to close the plugin, but the instrument module is disposed, so we must stop this loop
                return RunTimeError.CreateAbortedExitCode();
            }
            catch (InstrumentOfflineException)
            {
                // A lost connection also marks the standby runner offline before the loop ends.
                standbyRunner.IsOnline = false;
                return ExitCode.ConnectionLostError;
            }
            catch (InstrumentErrorException ex)
            {
                return ex.ExitCode;
            }
            catch (InstrumentExitCodeException ex)
            {
                // Covers the aborted exit code thrown by the jammed-tray wait and failures from
                // RunOpenDoor.
                return ex.ExitCode;
            }
            finally
            {
                // Runs on every exit path so no tray prompt is left open after the operation.
                pendingUserActivities = HotelTrayPendingUserActivities.None;
                DoSendTrayNotifications(pendingUserActivities);

                standbyRunner.StopStandbyIfNeeded();

                OnPauseStateChanged(false);
            }
        }

        private void OnPauseStateChanged(bool pause)
        {
            // Called from the loops and, through StandbyIdleRunner, from standby; equal values are
            // dropped so subscribers see only real changes.
            if (_isPaused == pause)
            {
                return;
            }

            _isPaused = pause;

            var handler = PauseStateChanged;
            if (handler != null)
            {
                _dispatcher.BeginInvoke(handler, this, new PauseStateChangedEventArgs(pause));
            }
        }

        private void OnChangingTray(ChangingTrayReason reason, int trayPositionId)
        {
            var handler = ChangingTray;
            if (handler != null)
            {
                // BeginInvoke only queues the event, so the tray work on this thread does not wait
                // for subscribers.
                _dispatcher.BeginInvoke(handler, this, new ChangingTrayEventArgs(reason, trayPositionId));
            }
        }

        #region IMethodHotelHandler

        /// <summary>
        /// The method hotel is usable if either the door lock is available or the swapper reports
        /// working tray sensors.
        /// </summary>
        bool IMethodHotelHandler.IsEnabled => IsDoorLockAvailable || _traySwapper.IsTraySensorsWorking;

        /// <summary>
        /// Undefined is treated like None, so only a named tray counts as loaded.
        /// </summary>
        bool IMethodHotelHandler.IsTrayLoaded => LoadedAutosamplerTray != LoadedAutosamplerTray.None &&
                                                 LoadedAutosamplerTray != LoadedAutosamplerTray.Undefined;

        /// <summary>
        /// The position is the enum's numeric value; Undefined gives 0.
        /// </summary>
        int IMethodHotelHandler.LoadedTrayPosition =>
            LoadedAutosamplerTray != LoadedAutosamplerTray.Undefined
                ? (int)LoadedAutosamplerTray
                : 0;

        public void PrepareForNewRun(IEnumerable<ILoadTray> usedTrays)
        {
            // Clears an abort from an earlier run so the new run's waits are not ended at once.
            _abortEvent.Reset();
            _notifications.PrepareForNewRun(HotelShelfCount);
            var usedTrayPositions = usedTrays.Select(t => t.ShelfPosistion).ToList();
            _shelfStateManager.PrepareForNewRun(usedTrayPositions);
            // The reminder gets the run's trays and a callback into notifications; FinishRun ends
            // it through EndRun.
            _trayReminder.BeginNewRun(usedTrays, _notifications.UpdateTrayReminderNotifications);

            _cycleEventSource.ResetAccumulatedCycleEventData();
        }

        public void FinishRun()
        {
            _shelfStateManager.FinishRun();
            _trayReminder.EndRun();
        }

        public ExitCode ChangeTray(int trayPosition, bool allowStandby, string rack1Name, string rack2Name)
        {
            try
            {
                OnChangingTray(ChangingTrayReason.ChangeBegin, trayPosition);
                // The shelf state manager, reminder and swapper are told before the retry loop
                // starts; the reminder's swapping phase ends in the finally block.
                _shelfStateManager.ChangeTray(trayPosition);
                _trayReminder.BeginSwappingTray();
                _traySwapper.SetRequiredReagentRack(rack2Name);

                // Both runners are created and disposed together; only the one chosen by
                // allowStandby drives the loop.
                using (var standby = new StandbyIdleRunner(
                           new InstrumentBackgroundRun(_address), 
                           _cycleEventSource.PauseTimer, 
                           OnPauseStateChanged))
                using (var disabledStandby = new DisabledStandbyIdleRunner())
                {
                    const int pollTimeout = 60000;
                    return RunSwapActivityUntilOkOrAborted(
                        TryChangeTray,
                        trayPosition,
                        pollTimeout,
                        allowStandby ? standby : disabledStandby);
                }
            }
            finally
            {
                _trayReminder.EndSwappingTray();
                OnChangingTray(ChangingTrayReason.ChangeEnd, trayPosition);
            }
        }

        public ExitCode UnloadTray(bool allowStandby)
        {
            var trayPositionId = 0;

            try
            {
                _trayReminder.CloseAllReminders();

                // Read before the early return so the Begin and End events carry the same
                // position.
                trayPositionId = (int)LoadedAutosamplerTray;
                OnChangingTray(ChangingTrayReason.UnloadBegin, trayPositionId);
                // Nothing to do when no tray is loaded and the door is not locked; a locked door
                // still goes through the unload loop.
                if (LoadedAutosamplerTray == LoadedAutosamplerTray.None && !DoorLocked)
                {
                    return ExitCode.NoError;
                }

                using (var standby = new StandbyIdleRunner(
                           new InstrumentBackgroundRun(_address), 
                           _cycleEventSource.PauseTimer, 
                           OnPauseStateChanged))
                using (var disabledStandby = new DisabledStandbyIdleRunner())
                {
                    const int pollTimeout = 60000;
                    return RunSwapActivityUntilOkOrAborted(
                        TryUnloadTray,
                        0,
                        pollTimeout,
                        allowStandby ? standby : disabledStandby);
                }
            }
            finally
            {
                OnChangingTray(ChangingTrayReason.UnloadEnd, trayPositionId);
            }
        }

        internal ExitCode UnloadTrayDuringStartup()
        {
            const int pollTimeout = 60000;
            // No standby runner is given, so the startup unload never enters standby.
            return RunSwapActivityUntilOkOrAborted(TryUnloadTray, 0, pollTimeout);
        }

        public ExitCode RecoverJammedTrayWhenNeeded()
        {
            // Cleared first so an abort from before this call does not end recovery at once.
            _abortEvent.Reset();
            const int pollTimeout = 60000;
            const int trayPosition = 1;
            return RunSwapActivityUntilOkOrAborted(TryRecoverJammedTrayIfNeeded, trayPosition, pollTimeout);
        }

        public HotelCycleEventData GetCycleStartCycleEventData()
        {
            // Returns what the cycle event source has collected since its last reset by
            // PrepareForNewRun or ResetCycleEventData.
            return _cycleEventSource.GetAccumulatedCycleEventData();
        }

        public void ResetCycleEventData()
        {
            _cycleEventSource.ResetAccumulatedCycleEventData();
        }

        #endregion

        #region IDisposable Members

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disconnect runs before the wait handles are disposed, since it sets _abortEvent
                // and stops the startup thread, which waits on them.
                Disconnect();

                _abortEvent.Dispose();
                _statusUpdatedEvent.Dispose();
            }
        }

        public void Dispose()
        {
            // Call the protected Dispose(bool) helper method.
            // Specify true to signal that this is an explicit call.
            Dispose(true);

            // Tell the system that the Garbage Collector need not call Finalize
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
