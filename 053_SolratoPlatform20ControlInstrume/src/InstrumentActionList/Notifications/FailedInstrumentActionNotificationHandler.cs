/*
 * Handles a notification about a failed instrument action by switching the main navigation to the
 * action history view with a filter; cancelling does nothing. Heading and Description have private
 * setters, so they are fixed once the constructor runs.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.Navigation;
using System;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class FailedInstrumentActionNotificationHandler : INotificationHandler
    {
        #region - - -  PUBLIC INTERFACE  - - - 

        public string Heading { get; private set; }

        public string Description { get; private set; }

        public Guid NotificationId { get; set; }

        public FailedInstrumentActionNotificationHandler(IMainNavigationControl mainNavigationControl, String heading, String description)
        {
            _mainNavigationControl = mainNavigationControl;
            Heading = heading;
            Description = description;
        }

        #endregion

        #region - - -  MEMBERS OF INotificationHandler  - - - 

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // A null navigation control is allowed: navigation is then skipped, but a default
            // result is still returned.
            _mainNavigationControl?.ShowActionHistoryViewWithFilter();

            return new NotificationHandlingResult();
        }

        public void CancelNotification(Notification notification)
        {
        }

        #endregion

        #region - - -  PRIVATE  - - - 

        /// <summary>
        /// Used only by HandleNotification.
        /// </summary>
        private IMainNavigationControl _mainNavigationControl;

        #endregion
    }
}
