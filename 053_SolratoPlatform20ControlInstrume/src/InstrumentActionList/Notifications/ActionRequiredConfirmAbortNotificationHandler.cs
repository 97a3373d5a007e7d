/*
 * Connects a UI notification to an instrument notification. Handling it confirms the instrument
 * notification with the configured confirmation id, and cancelling it aborts that instrument
 * notification. Both calls pass InstrumentNotificationId, which the constructor leaves as
 * Guid.Empty until a caller assigns it. A null instrument notifications service turns both calls
 * into no-ops.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class ActionRequiredConfirmAbortNotificationHandler : INotificationHandler
    {
        #region - - -  PUBLIC INTERFACE  - - - 

        public string Heading { get; set; }

        public string Description { get; set; }

        public Guid NotificationId { get; set; }

        public IInstrumentNotifications InstrumentNotifications { get; }

        public Guid InstrumentNotificationId { get; set; }

        /// <summary>
        /// Defaults to ActivityRequired in the constructor; assign another id before
        /// HandleNotification to confirm with that id instead.
        /// </summary>
        public NotificationConfirmationId UseConfirmationId { get; set; }

        public bool IsVisible { get; set; }

        public ActionRequiredConfirmAbortNotificationHandler(String heading, String description, IInstrumentNotifications instrumentNotifications)
        {
            Heading = heading;
            Description = description;
            InstrumentNotifications = instrumentNotifications;
            UseConfirmationId = NotificationConfirmationId.ActivityRequired;
            IsVisible = false;
        }
        #endregion

        #region - - -  MEMBERS OF INotificationHandler  - - - 

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            InstrumentNotifications?.Confirm(InstrumentNotificationId, UseConfirmationId); 
            
            // A new default result is returned whether or not Confirm was called.
            return new NotificationHandlingResult();
        }


        public void CancelNotification(Notification notification)
        {
            InstrumentNotifications?.Abort(InstrumentNotificationId);
        }

        #endregion
    }
}
