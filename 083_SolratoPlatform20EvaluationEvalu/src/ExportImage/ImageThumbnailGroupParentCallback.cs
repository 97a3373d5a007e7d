/*
 * Handles both thumbnail callback interfaces with empty methods, so selection and group change
 * notifications have no effect.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

    public class ImageThumbnailGroupParentCallback : IThumbnailGroupParentCallback, IThumbnailSelectionCallback
    {
        public void SelectedThumbnailsChanged()
        {
        }

        public void HandleGroupsChanged()
        {
        }
    }
}
