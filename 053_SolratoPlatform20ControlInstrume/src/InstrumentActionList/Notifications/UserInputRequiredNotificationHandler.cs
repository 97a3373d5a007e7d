/*
 * Notification handler whose confirmation navigates to the instrument control view and selects the
 * running item. The heading and description are fixed at construction, the caller assigns
 * NotificationId so the alert can be found and removed later, and cancelling does nothing.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.Navigation;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications
{
    public class UserInputRequiredNotificationHandler : INotificationHandler
    {
        private readonly IMainNavigationControl _mainNavigationControl;

        public string Heading { get; private set; }

        public string Description { get; private set; }

        public System.Guid NotificationId { get; set; }

        public UserInputRequiredNotificationHandler(IMainNavigationControl mainNavigationControl, string heading, string description)
        {
            _mainNavigationControl = mainNavigationControl;
            Heading = heading;
            Description = description;
        }

        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // A null navigation control makes confirmation a no-op, yet an empty result is still
            // returned.
            _mainNavigationControl?.ShowInstrumentControlViewAndSelectRunningItem();

            return new NotificationHandlingResult();
        }

        public void CancelNotification(Notification notification)
        {
        }
    }
}
