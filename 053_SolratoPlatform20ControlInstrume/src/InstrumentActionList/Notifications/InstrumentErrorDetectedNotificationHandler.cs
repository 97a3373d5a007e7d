/*
 * Handles an instrument error notification that only carries a heading and description. Handling
 * returns a default result and cancelling does nothing, with no call on any instrument service.
 */
using Solrato.Platform20.Common.Notifications;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class InstrumentErrorDetectedNotificationHandler : INotificationHandler
    {
        #region - - -  PUBLIC INTERFACE  - - - 

        public string Heading { get; set; }

        public string Description { get; set; }

        public Guid NotificationId { get; set; }

        /// <summary>
        /// Heading and Description keep public setters, so their texts can be changed after
        /// construction.
        /// </summary>
        public InstrumentErrorDetectedNotificationHandler(String heading, String description)
        {
            Heading = heading;
            Description = description;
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
}
