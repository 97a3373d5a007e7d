/*
 * Delegate type that takes one Notification, returns nothing, and is named for close
 * notifications.
 */
using Solrato.Platform20.Common.Notifications;

namespace Solrato.Platform20.Control.ApplicationManagement.MethodRunRestore
{
    public delegate void CloseNotificationCallback(Notification notification);
}
