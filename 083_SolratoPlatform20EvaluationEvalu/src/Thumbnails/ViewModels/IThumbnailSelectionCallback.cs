/*
 * Notifies the implementer that the selected thumbnails changed; IThumbnailGroupParentCallback
 * extends it.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Is abstract enough.")]
    public interface IThumbnailSelectionCallback
    {
        void SelectedThumbnailsChanged();
    }
}
