/*
 * Table row view exposing only a settable secondary-selection flag, so rows can be marked without
 * knowing their type.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used by client viewmodel to hide implementation.")]
    public interface IDynamicRowViewModel
    {
        bool IsSecondarySelected { get; set; }
    }
}
