namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for error notification with "Abort/Retry" choice. It is used
    /// on Service when failed start a WorkSchedule and require user confirmation.
    /// </summary>
    public class ErrorAbortRetryNotificationEventArgs : ErrorNotificationEventArgs 
    {
        /// <summary>
        /// Adds an Id to an error notification so the user's Abort or Retry answer can be matched
        /// to it.
        /// </summary>
        public ErrorAbortRetryNotificationEventArgs(Guid id, string contextMessage, string errorMessage,
                                        Defines.NotificationLevel level) : base(contextMessage, errorMessage, level)
        {
            Id = id;
        }

        public Guid Id { get; private set; }
    }
}
