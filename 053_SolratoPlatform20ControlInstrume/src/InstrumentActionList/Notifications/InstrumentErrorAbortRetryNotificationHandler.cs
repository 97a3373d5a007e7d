/*
 * Maps the two answers to an instrument error notification onto the instrument notifications
 * service. Handling it retries the instrument notification and cancelling it aborts it. Both use
 * InstrumentNotificationId, which the constructor does not set, so it stays Guid.Empty until
 * assigned.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class InstrumentErrorAbortRetryNotificationHandler : INotificationHandler
    {
        #region - - -  PUBLIC INTERFACE  - - - 

        public string Heading { get; set; }

        public string Description { get; set; }

        public Guid NotificationId { get; set; }

        /// <summary>
        /// Can only be set through the constructor; a null value makes both handler methods no-ops.
        /// </summary>
        public IInstrumentNotifications InstrumentNotifications { get; private set; }

        public Guid InstrumentNotificationId { get; set; }

        public InstrumentErrorAbortRetryNotificationHandler(String heading, String description, IInstrumentNotifications instrumentNotifications)
        {
            Heading = heading;
            Description = description;
            InstrumentNotifications = instrumentNotifications;
        }
        #endregion

        #region - - -  MEMBERS OF INotificationHandler  - - - 

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // Retry here takes no confirmation id, unlike the Confirm call in the confirm/abort
            // handler.
            InstrumentNotifications?.Retry(InstrumentNotificationId);

            return new NotificationHandlingResult();
        }

        public void CancelNotification(Notification notification)
        {
            InstrumentNotifications?.Abort(InstrumentNotificationId);
        }

        #endregion
    }
}
