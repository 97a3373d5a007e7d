/*
 * Immutable pair of alert text and severity for the info panel's alert list; both values are set
 * once in the constructor.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    public class AlertPanelViewModel : PropertyChangedNotifier
    {
        public string Text { get; }
        public AlertSeverity Severity { get; }

        public AlertPanelViewModel(string alertMessage, AlertSeverity severity)
        { 
            Text = alertMessage;
            Severity = severity;
        }
    }
}
