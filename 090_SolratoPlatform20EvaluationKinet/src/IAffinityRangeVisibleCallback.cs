/*
 * Notifies the owner that the affinity range visibility has changed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IAffinityRangeVisibleCallback
    {
        void AffinityRangeVisibleChanged();
    }
}
