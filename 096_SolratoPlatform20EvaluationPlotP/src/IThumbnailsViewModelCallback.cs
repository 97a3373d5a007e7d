/*
 * Single notification raised when the selected thumbnail items change.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IThumbnailsViewModelCallback
    {
        void SelectedItemsChanged();
    }
}
