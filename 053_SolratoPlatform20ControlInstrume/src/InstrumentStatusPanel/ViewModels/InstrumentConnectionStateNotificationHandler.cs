/*
 * Handles a connection-state notification by filing an error report with the stored description
 * when a report service is present, then returning a default handling result.
 */
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces.Navigation;


namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public class InstrumentConnectionStateNotificationHandler : INotificationHandler
    {
        private readonly IErrorReport _errorReport;

        public InstrumentConnectionStateNotificationHandler(string heading, string description, IErrorReport errorReport)
        {
            Heading = heading;
            Description = description;
            _errorReport = errorReport;
        }

        public string Heading { get; set; }

        public string Description { get; set; }

        public System.Guid NotificationId { get; set; }
        
        public NotificationHandlingResult HandleNotification(Notification notification)
        {
            // Error reporting is optional; without a report service the notification is still
            // answered with a new, empty result.
            if (_errorReport != null)
            {
                // Description is read at handling time, so a value set through its setter after
                // construction is what gets reported.
                _errorReport.CreateErrorReport(Description);
            }

            return new NotificationHandlingResult();
        }

        public void CancelNotification(Notification notification)
        {
        }
    }
}
