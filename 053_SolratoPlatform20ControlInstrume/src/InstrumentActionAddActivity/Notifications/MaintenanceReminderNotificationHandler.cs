using System;

using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Notifications
{
    /// <summary>
    /// Notification handler for one instrument reminder or service message; it carries the
    /// instrument's notification id so confirm, cancel and close can report back to the control
    /// software.
    /// </summary>
    public class MaintenanceReminderNotificationHandler : INotificationHandler
    {

        /// <summary>Access to the MainNavigationControl</summary>
        private readonly Interfaces.Navigation.IMainNavigationControl _mainNavigationControl;

        private readonly ReminderUpdateCallback _ignoreProcedure;
        private readonly ReminderUpdateCallback _closeProcedure;

        private readonly ReminderToolType _reminderToolType;

        /// <summary>
        /// Gets the heading for the given notification.
        /// </summary>
        /// <value>
        /// The heading.
        /// </value>
        public string Heading { get; private set; }

        /// <summary>
        /// Gets the description for the given notification.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the instrument notification Id.
        /// </summary>
        public Guid InstrumentNotificationId { get; private set; }

        /// <summary>Handler needs to remember notification id</summary>
        public Guid NotificationId { get; set; }

        /// <summary>
        /// Navigation control and both callbacks may be null; with no navigation control,
        /// confirming does nothing but return a result.
        /// </summary>
        public MaintenanceReminderNotificationHandler(ReminderToolType reminderToolType, Interfaces.Navigation.IMainNavigationControl mainNavigationControl, Guid instrumentNotificationId, string heading, string description,
            ReminderUpdateCallback ignoreProcedure, ReminderUpdateCallback closeProcedure)
        {
            _reminderToolType = reminderToolType;
            _mainNavigationControl = mainNavigationControl;
            _ignoreProcedure = ignoreProcedure;
            _closeProcedure = closeProcedure;

            InstrumentNotificationId = instrumentNotificationId;

            Heading = heading;
            Description = description;
        }

        /// <summary>Perform the specific action of the notification which has been confirmed by the user.</summary>
        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // Only reminders built with a navigation control (desorb and desorb & sanitize) open
            // the tool view; service messages get null and skip both steps.
            if (_mainNavigationControl != null)
            {
                _mainNavigationControl.ShowInstrumentControlViewAddAndSelectReminderTool(_reminderToolType);

                // The instrument reminder is closed only after the tool view has been shown, so a
                // confirm without navigation leaves the instrument reminder open.
                CloseInstrumentNotification();
            }

            return new NotificationHandlingResult();
        }

        /// <summary>
        /// Cancel maps to the instrument's "ignore", not "close", so the instrument can treat a
        /// dismissed reminder differently from a handled one.
        /// </summary>
        public void CancelNotification(Notification notification) => _ignoreProcedure?.Invoke(InstrumentNotificationId);

        /// <summary>
        /// Calls the Control.CloseReminder method with the instrument notification id
        /// that the notification handler has been given upon creation.
        /// </summary>
        public void CloseInstrumentNotification() => _closeProcedure?.Invoke(InstrumentNotificationId);

    }
}
