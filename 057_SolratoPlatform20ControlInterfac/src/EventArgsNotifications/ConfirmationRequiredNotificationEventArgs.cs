/*
 * Auto-notification that asks for a confirmation, adding a confirmation id and a removable-tray
 * flag to the base id, level and visibility. Both are set once in the constructor, and
 * ActivityRequiredConfirmAbortNotificationEventArgs extends it with a headline and a message.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for notification of confirmation required
    /// </summary>
    public class ConfirmationRequiredNotificationEventArgs : AutoNotificationEventArgs
    {
        public ConfirmationRequiredNotificationEventArgs(Guid id, Defines.NotificationLevel level, bool isVisible, Defines.NotificationConfirmationId confirmationId,
            bool hasRemovableTray) : base(id, level, isVisible) 
        {
            ConfirmationId = confirmationId;
            HasRemovableTray = hasRemovableTray;
        }

        public Defines.NotificationConfirmationId ConfirmationId { get; private set; }
        public bool HasRemovableTray { get; }
    }
}
