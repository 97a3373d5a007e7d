/*
 * Reports thumbnail type changes and asks the owner to rescale if needed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IKineticsThumbnailsViewModelCallback
    {
        void ThumbnailTypeChanged();
        void RescaleIfNeeded();
    }
}
