/*
 * Reports thumbnail type and logarithmic scale changes to the dashboard.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IDashboardThumbnailsViewModelCallback
    {
        void ThumbnailTypeChanged();
        void ThumbnailLogScaleChanged();
    }
}
