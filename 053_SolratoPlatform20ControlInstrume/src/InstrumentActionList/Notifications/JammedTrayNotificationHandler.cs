/*
 * Answers a jammed tray notification through the control software by confirming the instrument
 * notification with the JammedTray confirmation id. Handling and cancelling make the same call, so
 * the instrument gets the same confirmation whichever way the notification is closed.
 * InstrumentNotificationId has to be assigned first, and a null control software turns both into
 * no-ops.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class JammedTrayNotificationHandler : INotificationHandler
    {
        private IControlSoftware _controlSoftware;

        #region - - -  PUBLIC INTERFACE  - - - 

        public string Heading { get; set; }

        public string Description { get; set; }

        public Guid NotificationId { get; set; }

        public Guid InstrumentNotificationId { get; set; }

        public JammedTrayNotificationHandler(String heading, String description, IControlSoftware controlSoftware)
        {
            Heading = heading;
            Description = description;
            _controlSoftware = controlSoftware;
        }
        #endregion
        
        #region - - -  MEMBERS OF INotificationHandler  - - - 

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            _controlSoftware?.ConfirmNotification(InstrumentNotificationId, NotificationConfirmationId.JammedTray);

            return new NotificationHandlingResult();
        }


        public void CancelNotification(Notification notification)
        {
            // Cancelling confirms rather than aborting, unlike the abort/retry and confirm/abort
            // handlers.
            _controlSoftware?.ConfirmNotification(InstrumentNotificationId, NotificationConfirmationId.JammedTray);
        }


        #endregion
    }
}
