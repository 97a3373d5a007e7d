/*
 * Base args for automatic instrument notifications: a Guid id, a notification level and a
 * visibility flag, set once in the constructor. The confirmation, tray, reagent-rack, standby and
 * message notifications all derive from it.
 */
namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    using System;

    /// <summary>
    /// Event args for instrument buffer change required/ready notifications
    /// </summary>
    public class AutoNotificationEventArgs : EventArgs
    {
        public AutoNotificationEventArgs(Guid id, Defines.NotificationLevel level, bool isVisible) 
        {
            Id = id;
            Level = level;
            IsVisible = isVisible;
        }

        public Guid Id { get; private set; }
        public Defines.NotificationLevel Level { get; private set; }
        public bool IsVisible { get; private set; }
    }
}
