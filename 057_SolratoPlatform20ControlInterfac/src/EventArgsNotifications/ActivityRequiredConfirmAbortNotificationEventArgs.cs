/*
 * Confirmation-required notification that also carries a headline and a message for display. The
 * id, level, visibility, confirmation id and removable-tray flag go straight to
 * ConfirmationRequiredNotificationEventArgs; only the two strings are stored here.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for notification of wash confirmation required
    /// </summary>
    public class ActivityRequiredConfirmAbortNotificationEventArgs : ConfirmationRequiredNotificationEventArgs
    {
        public ActivityRequiredConfirmAbortNotificationEventArgs(Guid id, Defines.NotificationLevel level, string headline, string message, bool isVisible, 
            Defines.NotificationConfirmationId confirmationId, bool hasRemovableTray) : base(id, level, isVisible, confirmationId, hasRemovableTray) 
        {
            Headline = headline;
            Message = message;
        }

        public string Headline { get; }
        public string Message { get; }
    }
}
