/*
 * User reminder notification carrying a UserReminderType. It passes true for CanBeIgnored to the
 * base message args, so every user reminder starts out ignorable, though that settable property
 * can be changed later.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for user reminder notifications
    /// </summary>
    public class UserReminderNotificationEventArgs : InstrumentNotificationMessageEventArgs
    {
        public UserReminderNotificationEventArgs(Guid id, bool isVisible, UserReminderType reminderType, Defines.NotificationLevel level, string message) : base(id, isVisible, true, level, message)
        {
            ReminderType = reminderType;
        }

        public UserReminderType ReminderType { get; private set; }
    }
}
