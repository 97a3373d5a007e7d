/*
 * Turns instrument-side notification state into events for the UI, and blocks instrument-side
 * callers until a user answers. Tray activity flags go into a tray manager, which keeps the
 * pending set and gives each activity a stable Guid. Removed activities are raised as hidden and
 * new ones as shown. Schedule items go through a schedule manager that yields user-reminder and
 * service messages. Waiting calls create an awaiter entry keyed by a Guid, raise an event and
 * block until Confirm, Abort or Retry registers a response for that Guid. Every event is posted to
 * the dispatcher captured in the constructor, so the instance should be built on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;

using Solrato.Platform20.Control.Interfaces.Defines;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Handles the the Notification system that the Instrument uses to communicate with the Host.
    /// There are basically three types of notification IO:
    /// 1) InstrumentNotifications. The Instrument sends the notification and never expects a response.
    /// 2) ConfirmationRequiredNotifications. The notification contains a NotificationId and the instrument
    ///    wait for a corresponding NotificationConfirmation being sent back to the Instrument.
    /// 3) ErrorAbortRetryNotifications. These are specifically for run-time errors. The Instrument
    ///    waits for the client to send back one of two error responses: Abort or Retry.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class NotificationsHandler :
        IInstrumentModuleHandler,
        IInstrumentNotifications,
        INotificationsIO,
        IErrorReporter
    {
        /// <summary>
        /// Holds the last pending tray activity set and maps each activity flag to a notification
        /// Guid. Alerts, reminders and the jammed-tray wait methods all ask it for ids, so one
        /// activity keeps one id across show, hide and confirmation.
        /// </summary>
        private readonly TrayNotificationManager _trayNotificationManager = new TrayNotificationManager();
        /// <summary>
        /// Keyed by notification Guid: waiters register through CreateAwaiter and block in
        /// WaitForNotificationResponse, while Confirm, Abort, Retry and the jammed-tray hide path
        /// register the answer.
        /// </summary>
        private readonly NotificationResponseAwaiter _responseAwaiter = new NotificationResponseAwaiter();
        private readonly ScheduleNotificationManager _scheduleNotificationManager = new ScheduleNotificationManager();

        /// <summary>
        /// Remembers whether the standby reminder is visible, so UpdateStandbyNotification raises
        /// only on a change; also supplies the reminder's id.
        /// </summary>
        private readonly NotificationParameters _standbyNotification = new NotificationParameters();

        /// <summary>
        /// Supplies the id used by every reboot notification; its visibility is not tracked.
        /// </summary>
        private readonly NotificationParameters _rebootInstrumentNotification = new NotificationParameters();

        private readonly Solrato.Platform20.Common.DialogService.IDialogService _dialogService;
        private readonly ILogger _logger;

        private const string Prefix = "NotificationsHandler.";

        /// <summary>
        /// Set by Connect, disposed and set to null by Disconnect. RunInstrumentCommand
        /// dereferences it, so an ignore command needs a live connection.
        /// </summary>
        private IInstrumentRun _runner;
        /// <summary>
        /// Stays null until SetupAfterConnect finds a hotel handler; every reader falls back to
        /// HasRemovableTray = true while it is null.
        /// </summary>
        private SampleHotelHandler _hotelHandler;

        public NotificationsHandler(Solrato.Platform20.Common.DialogService.IDialogService dialogService)
        {
            // Captures the constructing thread's dispatcher; RaiseEvent posts every event and
            // fallback message box there.
            CurrentUiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            _dialogService = dialogService;
            _logger = LogManager.GetLogger(typeof(NotificationsHandler));
        }

        #region IInstrumentModuleHandler Members

        /// <summary>
        /// Current module handler state
        /// </summary>
        public ModuleHandlerState ModuleHandlerState { get; set; }

        /// <summary>
        /// Registers this instance as INotificationsIO with the manager, so other handlers can
        /// reach the notification IO through it.
        /// </summary>
        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            handlerManager.AddCustomInterface<INotificationsIO>(this);
        }

        /// <summary>
        /// Clears the tray state and resets the awaiter's abort before going online, so the
        /// activity diff and the abort from a previous Disconnect do not carry into the new
        /// session.
        /// </summary>
        internal void Connect(IInstrumentRun runner)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug($"{Prefix}Connect");
            }
            _runner = runner;
            _trayNotificationManager.Clear();
            _responseAwaiter.ResetAbort();
            IsOnline = true;
        }

        /// <summary>
        /// Reference to dispatcher so that events can be triggered on the UI thread.
        /// </summary>
        public System.Windows.Threading.Dispatcher CurrentUiDispatcher { get; private set; }

        /// <summary>
        /// Holds the most recent background ignore-command task so a caller can await it; it is
        /// overwritten on each IgnoreReminder call that has a command.
        /// </summary>
        internal Task IgnoreReminderTaskForTest { get; set; }

        public HotelTrayPendingUserActivities PendingTrayUserActivities
        {
            get { return _trayNotificationManager.CurrentActivities; }
        }

        /// <summary>
        /// Wraps the address in a new InstrumentRun and hands it to the internal Connect.
        /// </summary>
        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            Connect(new InstrumentRun(address, "E:\\agent\\_work\\1\\s\\Solrato Insight Control Software\\Src\\InstrumentManagement\\Src\\Handlers\\NotificationsHandler.cs", 114));
        }

        /// <summary>
        /// A null manager leaves the hotel handler null, and the removable-tray flag then defaults
        /// to true.
        /// </summary>
        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            _hotelHandler = handlerManager?.GetModuleHandler<SampleHotelHandler>();
        }

        /// <summary>
        /// Resets the tray state without raising tray events and sends an empty schedule, so
        /// schedule notifications are recomputed with nothing visible. Then it aborts pending waits
        /// before the runner is disposed and cleared.
        /// </summary>
        public void Disconnect()
        {
            _trayNotificationManager.UpdateState(HotelTrayPendingUserActivities.None);
            UpdateScheduleNotifications(new ScheduleItem[0]);
            _responseAwaiter.Abort(); // if Abort has not already been called, should be abort response
            ((IDisposable)_runner)?.Dispose();
            _runner = null;
            IsOnline = false;
        }

        /// <summary>
        /// Releases any blocked waits through the awaiter and always reports success.
        /// </summary>
        public bool Abort()
        {
            _responseAwaiter.Abort();
            return true;
        }

        public bool IsOnline { get; private set; }

        #endregion IInstrumentModuleHandler Members

        #region IInstrumentNotifications Members

        /// <summary>
        /// Alert-level events; DoSendTrayNotifications raises each one with show true or false to
        /// show or hide the same notification id.
        /// </summary>
        public event EventHandler<AutoNotificationEventArgs> CloseHotelDoor;

        public event EventHandler<TrayPositionAutoNotificationEventArgs> RemoveTray;

        public event EventHandler<TrayPositionAutoNotificationEventArgs> LoadTray;

        public event EventHandler<InsertReagentRackAutoNotificationEventArgs> InsertReagentRack;

        public event EventHandler<ConfirmationRequiredNotificationEventArgs> JammedTray;

        public event EventHandler<StandbyReminderNotificationEventArgs> StandbyReminder;

        public event EventHandler<UserReminderNotificationEventArgs> ScheduledUserReminder;

        /// <summary>
        /// Notification indicating that user should scan specified barcode to record service activity.
        /// </summary>
        /// <remarks>
        /// This is not the same as a reminder shelf icon notification and is not used to drive the shelf
        /// icon reminders.
        /// </remarks>
        public event EventHandler<InstrumentNotificationMessageEventArgs> ScheduledServiceNotification;

        public event EventHandler<ErrorNotificationEventArgs> ErrorDetected;

        public event EventHandler<ErrorAbortRetryNotificationEventArgs> ErrorAbortRetry;

        public event EventHandler<ActivityRequiredConfirmAbortNotificationEventArgs> ActivityRequiredConfirmAbort;

        #endregion IInstrumentNotifications Members

        #region INotifications Members

        /// <summary>
        /// Reminder-level counterparts raised by UpdateTrayReminderNotifications; RebootInstrument
        /// is raised by ShowRebootInstrument.
        /// </summary>
        public event EventHandler<AutoNotificationEventArgs> CloseHotelDoorReminder;

        public event EventHandler<TrayPositionAutoNotificationEventArgs> LoadTrayReminder;

        public event EventHandler<TrayPositionAutoNotificationEventArgs> RemoveTrayReminder;

        public event EventHandler<AutoNotificationEventArgs> RebootInstrument;

        /// <summary>
        /// Maps the UI confirmation to an awaiter response code; for example, OpenHotelDoor
        /// registers OpenHotelDoor. Any confirmation id not listed registers None for that
        /// notification.
        /// </summary>
        public void Confirm(Guid notificationId, NotificationConfirmationId confirmationId)
        {
            NotificationResponseCode responseCode = NotificationResponseCode.None;
            if (confirmationId == NotificationConfirmationId.JammedTray)
            {
                responseCode = NotificationResponseCode.ConfirmJammedTray;
            }
            else if (confirmationId == NotificationConfirmationId.OpenHotelDoor)
            {
                responseCode = NotificationResponseCode.OpenHotelDoor;
            }
            else if (confirmationId == NotificationConfirmationId.ActivityRequired)
            {
                responseCode = NotificationResponseCode.ActivityRequiredConfirm;
            }
            _responseAwaiter.RegisterNotificationResponse(notificationId, responseCode);
        }

        public void Abort(Guid notificationId)
        {
            _responseAwaiter.RegisterNotificationResponse(notificationId, NotificationResponseCode.Abort);
        }

        public void Retry(Guid notificationId)
        {
            _responseAwaiter.RegisterNotificationResponse(notificationId, NotificationResponseCode.Retry);
        }

        /// <summary>
        /// Runs with a 35000 ms timeout on a background thread. A user abort is dropped silently;
        /// any other failure goes to RunTimeError.ReportError with the exit code.
        /// </summary>
        private void RunInstrumentCommand(string command)
        {
            ExitCode exitCode = ExitCode.NoError;
            if (!_runner.TryRunCommand(command, 35000, out exitCode))
            {
                if (exitCode.IsAborted)
                {
                    return; // ignore user abort, we don't wait for a response.
                }
                RunTimeError.ReportError($"{nameof(NotificationsHandler)}.{nameof(RunInstrumentCommand)}", exitCode);
            }
        }

        /// <summary>
        /// Looks up the ignore command before closing, because closing recomputes the visible set
        /// without this id. The command runs on the thread pool so the caller is not blocked. The
        /// reminder is closed whether or not a command exists and without waiting for it to finish.
        /// </summary>
        public void IgnoreReminder(Guid notificationId)
        {
            string command = _scheduleNotificationManager.GetIgnoreCommand(notificationId);
            if (command != null)
            {
                IgnoreReminderTaskForTest = Task.Run(() => RunInstrumentCommand(command));
            }
            CloseReminder(notificationId);
        }

        /// <summary>
        /// Recomputes the visible schedule items without this id and pushes them through
        /// UpdateScheduleNotifications, which raises the resulting events.
        /// </summary>
        public void CloseReminder(Guid notificationId)
        {
            IEnumerable<ScheduleItem> notification = _scheduleNotificationManager.GetVisibleNotificationsAfterClosing(notificationId);
            UpdateScheduleNotifications(notification);
        }

        /// <summary>
        /// Raises one event per activity in the given flag set, with show deciding whether each
        /// notification is shown or hidden. The caller chooses which set (removed or new) and the
        /// show value. A missing hotel handler makes hasRemoveableTray default to true.
        /// </summary>
        private void DoSendTrayNotifications(HotelTrayPendingUserActivities trayActivities, bool show, int shelfCount)
        {
            string traceShowHide = show ? "Show: " : "Hide: ";
            bool hasRemoveableTray = _hotelHandler?.HasRemovableTray ?? true;

            foreach (HotelTrayPendingUserActivities removeTrayFromShelf in trayActivities.CurrentRemoveTrayActivities())
            {
                // Each per-shelf activity flag converts to its shelf number, which goes into both
                // the event args and the trace text.
                int shelfNumber = removeTrayFromShelf.ToShelfNumber();
                RaiseEvent(RemoveTray,
                    new TrayPositionAutoNotificationEventArgs(_trayNotificationManager.GetId(removeTrayFromShelf),
                        NotificationLevel.Alert, show, shelfNumber, shelfCount, hasRemoveableTray),
                    $"{traceShowHide}Remove tray from shelf {shelfNumber}");
            }

            foreach (HotelTrayPendingUserActivities loadTrayActivity in trayActivities.CurrentLoadTrayActivities())
            {
                int traceShelf = loadTrayActivity.ToShelfNumber();

                RaiseEvent(LoadTray, new TrayPositionAutoNotificationEventArgs(_trayNotificationManager.GetId(loadTrayActivity), NotificationLevel.Alert, show, traceShelf, shelfCount, hasRemoveableTray), $"{traceShowHide}Load tray into shelf {traceShelf}");
            }

            foreach (HotelTrayPendingUserActivities loadReagActivity in trayActivities.CurrentLoadReagentRackActivities())
            {
                int shelfNumber = loadReagActivity.ToShelfNumber();
                // Racks whose activity uses reagent A are reported as ReagA; every other rack is
                // reported as ReagB.
                ReagentRackType reagentRackType = loadReagActivity.UsesReagA() ? ReagentRackType.ReagA : ReagentRackType.ReagB;

                RaiseEvent(InsertReagentRack,
                    new InsertReagentRackAutoNotificationEventArgs(_trayNotificationManager.GetId(loadReagActivity), NotificationLevel.Alert, show, shelfNumber, reagentRackType, shelfCount),
                    $"{traceShowHide}Load reagent rack {reagentRackType} on shelf {shelfNumber}");
            }

            HotelTrayPendingUserActivities closeHotelDoor = HotelTrayPendingUserActivities.CloseDoor;
            if (trayActivities.HasFlag(closeHotelDoor))
            {
                RaiseEvent(CloseHotelDoor,
                    new AutoNotificationEventArgs(_trayNotificationManager.GetId(closeHotelDoor),
                        NotificationLevel.Alert, show), $"{traceShowHide}Close door");
            }

            // Showing a jammed tray creates the awaiter for the tray's id. Hiding it registers
            // ConfirmJammedTray, so a thread blocked in WaitForJammedTrayConfirmation is released
            // as confirmed once the jam leaves the pending set.
            HotelTrayPendingUserActivities jammedTrayActivity = HotelTrayPendingUserActivities.JammedTray;
            if (trayActivities.HasFlag(jammedTrayActivity))
            {
                Guid notificationId = _trayNotificationManager.GetId(HotelTrayPendingUserActivities.JammedTray);
                if (show)
                {
                    _responseAwaiter.CreateAwaiter(notificationId);
                }
                else
                {
                    _responseAwaiter.RegisterNotificationResponse(notificationId, NotificationResponseCode.ConfirmJammedTray);
                }
                RaiseEvent(JammedTray,
                    new ConfirmationRequiredNotificationEventArgs(notificationId,
                        NotificationLevel.Alert, show,
                        NotificationConfirmationId.JammedTray,
                        hasRemoveableTray),
                    $"{traceShowHide}Jammed tray");
            }
        }

        /// <summary>
        /// By returning the WaitHandle, we can explicitly avoid causing a race condition between the external caller and any internal clients.
        /// </summary>
        public System.Threading.WaitHandle GetJammedTrayConfirmationWaitHandle()
        {
            // Uses the same tray-manager id as DoSendTrayNotifications, so the handle belongs to
            // the awaiter created when the jam was shown.
            Guid notificationId = _trayNotificationManager.GetId(HotelTrayPendingUserActivities.JammedTray);
            return _responseAwaiter.GetNotificationResponseWaitHandle(notificationId);
        }

        /// <summary>
        /// Client application command
        /// </summary>
        /// <remarks>
        /// Waits indefinitely until the jammed tray icon has been confirmed.
        /// </remarks>
        public NotificationResponseCode WaitForJammedTrayConfirmation()
        {
            _logger.Info($"->{nameof(WaitForJammedTrayConfirmation)}");

            Guid notificationId = _trayNotificationManager.GetId(HotelTrayPendingUserActivities.JammedTray);
            // Blocks with no timeout; it returns once a response is registered for the jam id by
            // Confirm, Abort(Guid) or the jam being hidden.
            NotificationResponseCode responseCode = _responseAwaiter.WaitForNotificationResponse(notificationId, System.Threading.Timeout.Infinite);
            _logger.Info($"<-{nameof(WaitForJammedTrayConfirmation)} response={responseCode}");
            return responseCode;
        }

        /// <summary>
        /// Client application command
        /// </summary>
        /// <remarks>
        /// Returns the jammed tray confirmation if one has already been received, otherwise None.
        /// </remarks>
        public NotificationResponseCode GetJammedTrayConfirmation()
        {
            _logger.Info($"->{nameof(GetJammedTrayConfirmation)}");

            Guid notificationId = _trayNotificationManager.GetId(HotelTrayPendingUserActivities.JammedTray);
            System.Threading.WaitHandle waitHandle = _responseAwaiter.GetNotificationResponseWaitHandle(notificationId);
            NotificationResponseCode responseCode = NotificationResponseCode.None;
            // WaitOne(0) polls without blocking. The no-timeout wait is reached only when the
            // handle is already signaled, so it just reads the stored response; otherwise the
            // result stays None.
            if (waitHandle.WaitOne(0))
            {
                responseCode = _responseAwaiter.WaitForNotificationResponse(notificationId, System.Threading.Timeout.Infinite);
            }
            _logger.Info($"<-{nameof(GetJammedTrayConfirmation)} response={responseCode}");
            return responseCode;
        }

        #endregion INotifications Members

        #region INotificationsIO Interface

        /// <summary>
        /// Raises events for every flag in pendingReminders, with no diff against earlier calls and
        /// no jammed-tray handling. The caller must pass show = false with the same flags to hide
        /// the reminders.
        /// </summary>
        public void UpdateTrayReminderNotifications(bool show, HotelTrayPendingUserActivities pendingReminders, int shelfCount)
        {
            string traceShowHide = show ? "Show: " : "Hide: ";
            bool hasRemoveableTray = _hotelHandler?.HasRemovableTray ?? true;

            HotelTrayPendingUserActivities closeHotelDoor = HotelTrayPendingUserActivities.CloseDoor;
            if (pendingReminders.HasFlag(closeHotelDoor))
            {
                RaiseEvent(CloseHotelDoorReminder,
                    new AutoNotificationEventArgs(_trayNotificationManager.GetId(closeHotelDoor), NotificationLevel.Reminder, show), $"{traceShowHide}Close hotel door reminder");
            }

            foreach (HotelTrayPendingUserActivities loadTrayActivity in pendingReminders.CurrentLoadTrayActivities())
            {
                int shelfNumber = loadTrayActivity.ToShelfNumber();

                RaiseEvent(LoadTrayReminder,
                    new TrayPositionAutoNotificationEventArgs(_trayNotificationManager.GetId(loadTrayActivity), NotificationLevel.Reminder, show, shelfNumber, shelfCount, hasRemoveableTray), $"{traceShowHide}Load tray onto shelf {shelfNumber} reminder");
            }

            foreach (HotelTrayPendingUserActivities removeTrayFromShelf in pendingReminders.CurrentRemoveTrayActivities())
            {
                int shelfNumber = removeTrayFromShelf.ToShelfNumber();
                RaiseEvent(RemoveTrayReminder,
                    new TrayPositionAutoNotificationEventArgs(_trayNotificationManager.GetId(removeTrayFromShelf), NotificationLevel.Alert, show, shelfNumber, shelfCount, hasRemoveableTray),
                    $"{traceShowHide}Remove tray from shelf {shelfNumber} reminder");
            }

            foreach (HotelTrayPendingUserActivities loadReagActivity in pendingReminders.CurrentLoadReagentRackActivities())
            {
                int shelfNumber = loadReagActivity.ToShelfNumber();
                ReagentRackType reagentRackType = loadReagActivity.UsesReagA() ? ReagentRackType.ReagA : ReagentRackType.ReagB;

                RaiseEvent(InsertReagentRack, new InsertReagentRackAutoNotificationEventArgs(_trayNotificationManager.GetId(loadReagActivity), NotificationLevel.Reminder, show, shelfNumber, reagentRackType, shelfCount), $"{traceShowHide}Load reagent rack {reagentRackType} on shelf {shelfNumber} reminder");
            }
        }

        public void UpdateStandbyNotification(bool show, StandbyReminderType reminderType)
        {
            // Skips the call when visibility would not change. For example, two show = true calls
            // in a row raise one event, and a different reminderType sent while already visible is
            // not raised.
            if (show == _standbyNotification.IsVisible)
            {
                return;
            }

            string traceShowHide = Formatter.Invariant($"Standby {reminderType} reminder");
            _standbyNotification.IsVisible = show;
            // Idle standby reminders use Reminder level; every other reminder type is raised at
            // Alert level.
            RaiseEvent(StandbyReminder,
                new StandbyReminderNotificationEventArgs(_standbyNotification.Id, reminderType,
                    (reminderType == StandbyReminderType.Idle)
                        ? NotificationLevel.Reminder
                        : NotificationLevel.Alert, _standbyNotification.IsVisible)
                , traceShowHide);
        }

        public void UpdateScheduleNotifications(IEnumerable<ScheduleItem> currentNotifications)
        {
            // The manager state is updated first, so both reminder queries below reflect the new
            // item list. Shelf-icon reminders (false) are raised before service notifications
            // (true).
            _scheduleNotificationManager.UpdateState(currentNotifications);

            IEnumerable<InstrumentNotificationMessageEventArgs> shelfIconReminderNotifications =
                _scheduleNotificationManager.GetReminderNotifications(false);
            foreach (InstrumentNotificationMessageEventArgs notification in shelfIconReminderNotifications)
            {
                RaiseAppropriateReminderEvent(notification);
            }
            IEnumerable<InstrumentNotificationMessageEventArgs> serviceRequiredNotifications =
                _scheduleNotificationManager.GetReminderNotifications(true);
            foreach (InstrumentNotificationMessageEventArgs notification in serviceRequiredNotifications)
            {
                RaiseAppropriateReminderEvent(notification);
            }
        }

        /// <summary>
        /// User reminders go to ScheduledUserReminder; any other message type goes to
        /// ScheduledServiceNotification, with its Message used as trace text.
        /// </summary>
        private void RaiseAppropriateReminderEvent(InstrumentNotificationMessageEventArgs notification)
        {
            UserReminderNotificationEventArgs reminderNotification = notification as UserReminderNotificationEventArgs;
            if (reminderNotification != null)
            {
                RaiseEvent(ScheduledUserReminder, reminderNotification, reminderNotification.Message);
                return;
            }
            RaiseEvent(ScheduledServiceNotification, notification, notification.Message);
        }

        #endregion INotificationsIO Interface

        #region INotificationReporter members

        /// <summary>
        /// Resetting the state to None moves everything that was pending into RemovedActivities,
        /// and those are then raised as hidden, giving the new run an empty tray display.
        /// </summary>
        public void PrepareForNewRun(int shelfCount)
        {
            _trayNotificationManager.UpdateState(HotelTrayPendingUserActivities.None);
            DoSendTrayNotifications(_trayNotificationManager.RemovedActivities, false, shelfCount);
        }

        /// <summary>
        /// Hides are sent before shows. For example, if RemovedActivities holds CloseDoor and
        /// NewActivities holds JammedTray, the door alert is hidden first, then the jam awaiter is
        /// created and the jam alert is shown.
        /// </summary>
        public void SendTrayNotifications(HotelTrayPendingUserActivities pendingUserActivities, int shelfCount)
        {
            _trayNotificationManager.UpdateState(pendingUserActivities);
            DoSendTrayNotifications(_trayNotificationManager.RemovedActivities, false, shelfCount);
            DoSendTrayNotifications(_trayNotificationManager.NewActivities, true, shelfCount);
        }

        /// <summary>
        /// Each call gets a fresh notification id, raises the event, pumps the UI queue and then
        /// blocks with no timeout. Only ActivityRequiredConfirm yields Confirm; Abort, None or any
        /// other code yields Abort.
        /// </summary>
        public ConfirmAbort ReportActivityRequiredAndWaitForConfirmOrAbort(string headline, string message)
        {
            string logMessage = string.Format(CultureInfo.InvariantCulture, "ActionRequired notification: {0}\n{1}", headline, message);
            _logger.Info(logMessage);

            bool hasRemovableTray = _hotelHandler?.HasRemovableTray ?? true;

            // The awaiter exists before the event is posted, so the UI can answer as soon as it
            // receives the id.
            Guid notificationId = _responseAwaiter.CreateAwaiter();
            RaiseEvent(ActivityRequiredConfirmAbort,
                new ActivityRequiredConfirmAbortNotificationEventArgs(notificationId, NotificationLevel.Alert, headline, message, true, NotificationConfirmationId.ActivityRequired, hasRemovableTray),
                logMessage);
            InstrumentHelper.DoEvents(); // to force the notification to be formatted and displayed
            NotificationResponseCode responseCode = _responseAwaiter.WaitForNotificationResponse(notificationId, System.Threading.Timeout.Infinite);

            if (responseCode == NotificationResponseCode.Abort)
            {
                _logger.Info(logMessage);
            }

            switch (responseCode)
            {
                case NotificationResponseCode.ActivityRequiredConfirm:
                    return ConfirmAbort.Confirm;

                default:
                    return ConfirmAbort.Abort;
            }
        }

        /// <summary>
        /// Dispatch the UI-related event to be rendered by the application UI Dispatcher, else risk exceptions.
        /// </summary>
        private void RaiseEvent<T>(EventHandler<T> eventItem, T e, string traceMessage) where T : EventArgs
        {
            // Copies the delegate to a local so an unsubscribe between the null check and the post
            // cannot leave a null handler. BeginInvoke only queues the call, so the raiser does
            // not wait for handlers. With no subscriber, the trace text is shown in an info
            // message box instead.
            EventHandler<T> handler = eventItem;
            if (handler != null)
            {
                CurrentUiDispatcher.BeginInvoke(handler, this, e);
            }
            else
            {
                CurrentUiDispatcher.BeginInvoke((Action)(() => _dialogService.ShowMessageBoxInfo($"Unhandled Notification: {traceMessage}")));
            }
        }

        /// <summary>
        /// Logs at error level and raises a Malfunction-level event without waiting for any
        /// response.
        /// </summary>
        public void ReportError(string contextMessage, string errorMessage)
        {
            string logMessage = string.Format(CultureInfo.InvariantCulture, "Error Detected: {0}:\n{1}", contextMessage, errorMessage);
            _logger.Error(logMessage);

            RaiseEvent(ErrorDetected, new ErrorNotificationEventArgs(contextMessage, errorMessage, NotificationLevel.Malfunction), logMessage);
        }

        /// <summary>
        /// Follows the same create, raise, pump and block sequence as the activity-required wait.
        /// Only a Retry response returns Retry; Abort, None and every other code return Abort.
        /// </summary>
        public AbortRetry ReportErrorAndWaitForAbortOrRetry(string contextMessage, string errorMessage)
        {
            string logMessage = string.Format(CultureInfo.InvariantCulture, "Error AbortRetry: {0}\n{1}", contextMessage, errorMessage);
            _logger.Info(logMessage);

            Guid notificationId = _responseAwaiter.CreateAwaiter();
            RaiseEvent(ErrorAbortRetry, new ErrorAbortRetryNotificationEventArgs(notificationId, contextMessage, errorMessage, NotificationLevel.Alert), logMessage);
            InstrumentHelper.DoEvents(); // to force the notification to be formatted and displayed

            NotificationResponseCode responseCode = _responseAwaiter.WaitForNotificationResponse(notificationId, System.Threading.Timeout.Infinite);

            if (responseCode == NotificationResponseCode.Abort)
            {
                _logger.Info(logMessage);
            }

            if (responseCode == NotificationResponseCode.Retry)
            {
                return AbortRetry.Retry;
            }

            return AbortRetry.Abort;
        }

        /// <summary>
        /// Logs and raises on both show and hide, using the reboot notification's id, so repeated
        /// calls raise repeated events.
        /// </summary>
        public void ShowRebootInstrument(bool show)
        {
            string logMessage = string.Format(CultureInfo.InvariantCulture, "Reboot instrument");
            _logger.Info(logMessage);
            RaiseEvent(RebootInstrument, new AutoNotificationEventArgs(_rebootInstrumentNotification.Id, NotificationLevel.Alert, show), logMessage);
        }

        #endregion INotificationReporter members
    }
}
