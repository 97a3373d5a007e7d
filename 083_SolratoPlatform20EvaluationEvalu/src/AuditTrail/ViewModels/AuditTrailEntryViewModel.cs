/*
 * Bindable wrapper around one audit action text. The text is set once at construction and has no
 * setter.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.ViewModels
{
    public class AuditTrailEntryViewModel : PropertyChangedNotifier
    {
        public string Action { get; }

        public AuditTrailEntryViewModel(string action)
        {
            Action = action;
        }
    }
}
