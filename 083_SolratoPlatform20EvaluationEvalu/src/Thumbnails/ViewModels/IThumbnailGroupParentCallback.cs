/*
 * Extends IThumbnailSelectionCallback, so an implementer receives both selection changes and
 * notice that the groups changed.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Specialization of a base callback.")]
    public interface IThumbnailGroupParentCallback : IThumbnailSelectionCallback
    {
        void HandleGroupsChanged();
    }
}
