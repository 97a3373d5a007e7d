/*
 * Single call an implementer receives to refresh which thumbnail group is selected.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used to hide implementation from client viewmodel.")]
    public interface IGroupSelectionUpdater
    {
        void UpdateSelectedGroup();
    }
}
