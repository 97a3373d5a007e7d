/*
 * Supplies notification handlers that do nothing when handled or cancelled, plus a manager that
 * hands out one such handler per instrument notification id. The manager keeps its handlers in a
 * dictionary, so repeated requests for the same id return the same instance, and any Heading,
 * Description or NotificationId set on it earlier persists.
 */
using Solrato.Platform20.Common.Notifications;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class AutoNotificationHandler : INotificationHandler
    {
        #region - - -  PUBLIC INTERFACE  - - - 

        public string Heading { get; set; }

        public string Description { get; set; }

        public Guid NotificationId { get; set; }

        public AutoNotificationHandler(string heading, string description)
        {
            Heading = heading;
            Description = description;
        }

        public AutoNotificationHandler()
        {
            // Used as Null Object
            Heading = "";
            Description = "";
        }

        #endregion

        #region - - -  MEMBERS OF INotificationHandler  - - - 

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            return new NotificationHandlingResult();
        }

        public void CancelNotification(Notification notification)
        {
        }

        #endregion
    }

    public class AutoNotificationManager
    {

        /// <summary>
        /// Example: the first call with id A creates and stores a handler with empty texts, a
        /// second call with A returns that stored handler, and a call with id B creates a separate
        /// one. Nothing in this class removes entries.
        /// </summary>
        public AutoNotificationHandler GetOrCreateAutoNotificationHandler(Guid instrumentNotificationId)
        {
            if (_autoNotificationHandlers.TryGetValue(instrumentNotificationId, out AutoNotificationHandler handler))
            {
                return handler;
            }

            // Built with empty texts, like the parameterless constructor, so callers fill in
            // Heading and Description themselves.
            handler = new AutoNotificationHandler("", "");
            _autoNotificationHandlers[instrumentNotificationId] = handler;
            return handler;
        }

        private readonly Dictionary<Guid, AutoNotificationHandler> _autoNotificationHandlers = new Dictionary<Guid, AutoNotificationHandler>();
    }
}
