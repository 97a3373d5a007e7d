namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for instrument message notifications from the methodRun to the ui
    /// </summary>
    public class InstrumentNotificationMessageEventArgs : AutoNotificationEventArgs
    {
        /// <summary>
        /// CanBeIgnored and Message can be changed after the notification is created.
        /// </summary>
        public InstrumentNotificationMessageEventArgs(Guid id, bool isVisible, bool canBeIgnored, Defines.NotificationLevel level, string message) : base(id, level, isVisible)
        {
            CanBeIgnored = canBeIgnored;
            Message = message;
        }

        public bool CanBeIgnored { get; set; }

        public string Message { get; set; }
    }
}
