using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionAddActivity.Notifications
{
    /// <summary>
    /// Keeps at most one displayed notification per instrument notification id for service
    /// messages.
    /// </summary>
    public class MaintenanceReminderNotificationManager
    {
        private readonly RemoveNotificationCallback _removeNotificationCallback;

        private readonly Dictionary<Guid, MaintenanceReminderNotificationHandler> _autoNotificationHandlers = new Dictionary<Guid, MaintenanceReminderNotificationHandler>();

        public MaintenanceReminderNotificationManager(RemoveNotificationCallback removeNotificationCallback)
        {
            _removeNotificationCallback = removeNotificationCallback;
        }

        /// <summary>
        /// Adds a maintenance reminder when one needs to be displayed in the notifications.<br/>
        /// Is also used, to replace an existing notification, should that already exist.
        /// </summary>
        /// <param name="instrumentNotificationId">The notification id from the instrument/control software.</param>
        /// <param name="handler">The notification handler to register.</param>
        public void AddOrReplaceNotification(Guid instrumentNotificationId, MaintenanceReminderNotificationHandler handler)
        {
            // The old handler is removed from the display before being replaced, otherwise a
            // repeated message with the same id would stay on screen twice.
            if (_autoNotificationHandlers.TryGetValue(instrumentNotificationId, out var oldHandler))
            {
                _removeNotificationCallback.Invoke(oldHandler);
            }

            // The indexer overwrites an existing entry, so adding and replacing share one path.
            _autoNotificationHandlers[instrumentNotificationId] = handler;
        }

        /// <summary>
        /// Removes a maintenance reminder notification when it is obsolete.
        /// </summary>
        /// <param name="instrumentNotificationId">The notification id from the instrument/control software.</param>
        public void RemoveNotification(Guid instrumentNotificationId)
        {
            // An unknown id is ignored, so hiding a message twice is harmless.
            if (_autoNotificationHandlers.TryGetValue(instrumentNotificationId, out var oldHandler))
            {
                _removeNotificationCallback.Invoke(oldHandler);

                _autoNotificationHandlers.Remove(instrumentNotificationId);
            }
        }
    }
}
