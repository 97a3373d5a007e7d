/*
 * Declares two callbacks: one receives a notification handler to remove, the other receives a
 * notification id for a reminder update.
 */
using System;
using Solrato.Platform20.Common.Notifications;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Notifications
{
    public delegate void RemoveNotificationCallback(INotificationHandler handler);

    public delegate void ReminderUpdateCallback(Guid instrumentNotificationId);
}
