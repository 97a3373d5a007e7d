/*
 * Responds to a notification by switching the main navigation to the instrument control view with
 * the running item selected, then returns a default result. Heading and description are fixed at
 * construction, while the notification id stays publicly settable. Cancelling does nothing.
 */
using System;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.Navigation;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Notifications
{
    public class UserInputRequiredNotificationHandler : INotificationHandler
    {
        #region Fields

        private IMainNavigationControl _mainNavigationControl;

        #endregion

        #region Constructors

        public UserInputRequiredNotificationHandler(IMainNavigationControl mainNavigationControl,
                                                    string heading,
                                                    string description)
        {
            _mainNavigationControl = mainNavigationControl;
            Heading = heading;
            Description = description;
        }

        #endregion Constructors

        #region Notification specific

        public string Heading { get; private set; }

        public string Description { get; private set; }

        public Guid NotificationId { get; set; }

        #endregion

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // Without a navigation control, nothing is shown, but a result is still returned.
            if (_mainNavigationControl != null)
            {
                _mainNavigationControl.ShowInstrumentControlViewAndSelectRunningItem();
            }           

            return new NotificationHandlingResult();
        }

        /// <summary>
        /// There is no state to undo, so cancelling is a no-op.
        /// </summary>
        public void CancelNotification(Notification notification)
        {
        }
    }
}
