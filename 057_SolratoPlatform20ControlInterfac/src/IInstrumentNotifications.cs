using System;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsNotifications;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Interface for User Attention Required callbacks.
    /// </summary>
    public interface IInstrumentNotifications
    {
        /// <summary>
        /// Close hotel door notification.
        /// </summary>
        event EventHandler<AutoNotificationEventArgs> CloseHotelDoor;

        /// <summary>
        /// Remove used tray notification.
        /// </summary>
        event EventHandler<TrayPositionAutoNotificationEventArgs> RemoveTray;

        /// <summary>
        /// Load tray (change tray) notification.
        /// </summary>
        event EventHandler<TrayPositionAutoNotificationEventArgs> LoadTray;

        /// <summary>
        /// Remove empty reagent rack notification.
        /// </summary>
        event EventHandler<InsertReagentRackAutoNotificationEventArgs> InsertReagentRack;

        /// <summary>
        /// Confiramtion required for jammed tray notification.
        /// </summary>
        event EventHandler<ConfirmationRequiredNotificationEventArgs> JammedTray;

        /// <summary>
        /// Scheduled service notification like standby reminders
        /// </summary>
        event EventHandler<StandbyReminderNotificationEventArgs> StandbyReminder;

        /// <summary>
        /// Scheduled reminder notification to host.
        /// </summary>
        event EventHandler<UserReminderNotificationEventArgs> ScheduledUserReminder;

        /// <summary>
        /// Scheduled service notification
        /// </summary>
        event EventHandler<InstrumentNotificationMessageEventArgs> ScheduledServiceNotification;

        /// <summary>
        /// Error detected notifcation.
        /// </summary>
        event EventHandler<ErrorNotificationEventArgs> ErrorDetected;

        /// <summary>
        /// Error detected notfication letting client know that more info can be presented about the error.
        /// </summary>
        event EventHandler<ErrorAbortRetryNotificationEventArgs> ErrorAbortRetry;

        /// <summary>
        /// User interaction required to abort current action notification.
        /// </summary>
        event EventHandler<ActivityRequiredConfirmAbortNotificationEventArgs> ActivityRequiredConfirmAbort;

        /// <summary>
        /// Close hotel door.
        /// </summary>
        event EventHandler<AutoNotificationEventArgs> CloseHotelDoorReminder;

        /// <summary>
        /// Load tray reminder - sample compartment is empty and should be reloaded.
        /// </summary>
        event EventHandler<TrayPositionAutoNotificationEventArgs> LoadTrayReminder;

        /// <summary>
        /// Remove used tray - tray with racks is ejected and used.
        /// </summary>
        event EventHandler<TrayPositionAutoNotificationEventArgs> RemoveTrayReminder;

        /// <summary>
        /// Reboot instrument notification - instrument is expected to report a failure and reboot when this event is received.
        /// </summary>
        event EventHandler<AutoNotificationEventArgs> RebootInstrument;

        /// <summary>
        /// The confirmation notification.
        /// </summary>
        /// <param name="notificationId">The notificationId.</param>
        /// <param name="confirmationId">The confirmationId.</param>
        void Confirm(Guid notificationId, NotificationConfirmationId confirmationId);

        /// <summary>
        /// The abort notification.
        /// </summary>
        /// <param name="notificationId">The notificationId.</param>
        void Abort(Guid notificationId);

        /// <summary>
        /// The retry notification.
        /// </summary>
        /// <param name="notificationId">The notificationId.</param>
        void Retry(Guid notificationId);

        /// <summary>
        /// The ignore reminder notification.
        /// </summary>
        /// <param name="notificationId">The notificationId.</param>
        void IgnoreReminder(Guid notificationId);

        /// <summary>
        /// The close reminder notification.
        /// </summary>
        /// <param name="notificationId">The notificationId.</param>
        void CloseReminder(Guid notificationId);
    }
}
