/*
 * Carries the Notification that NotificationManager has just added to or removed from one of its
 * lists.
 */
using System;

namespace Solrato.Platform20.Common.Notifications
{
    public class NotificationEventArgs : EventArgs
    {
        public Notification Notification { get; private set; }

        public NotificationEventArgs(Notification notification)
        {
            Notification = notification;
        }
    }
}
