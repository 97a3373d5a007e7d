/*
 * Error notification args holding a context message, the error text and a notification level, all
 * set once in the constructor. ErrorAbortRetryNotificationEventArgs builds on it by adding a Guid
 * id.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for instrument error notifications
    /// </summary>
    public class ErrorNotificationEventArgs : EventArgs
    {
        public ErrorNotificationEventArgs(string contextMessage, string errorMessage, Defines.NotificationLevel level)
        {
            ContextMessage = contextMessage;
            ErrorMessage = errorMessage;
            Level = level;
        }

        public string ContextMessage { get; private set; }
        public string ErrorMessage { get; private set; }
        public Defines.NotificationLevel Level { get; private set; }
    }
}
