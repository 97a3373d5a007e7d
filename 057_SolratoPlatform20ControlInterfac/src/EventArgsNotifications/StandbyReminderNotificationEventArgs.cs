/*
 * Auto-notification for a standby reminder. It adds only the reminder type to the id, level and
 * visibility held by AutoNotificationEventArgs, and every value is fixed at construction.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for instrument standby reminder notifications
    /// </summary>
    public class StandbyReminderNotificationEventArgs : AutoNotificationEventArgs
    {
        public StandbyReminderType ReminderType { get; }

        public StandbyReminderNotificationEventArgs(Guid id, StandbyReminderType reminderType, Defines.NotificationLevel level, bool isVisible) : base(id, level, isVisible)
        {
            ReminderType = reminderType;
        }     
    }
}
