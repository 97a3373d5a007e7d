/*
 * Lets the owner learn that the affinity-range visibility flag changed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IAffinityRangeAllSeriesSettingsViewModelCallback
    {
        void AffinityRangeVisibleChanged();
    }
}
