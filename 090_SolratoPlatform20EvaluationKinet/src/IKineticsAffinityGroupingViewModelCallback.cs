/*
 * Notifies the owner that the grouping mode has changed.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IKineticsAffinityGroupingViewModelCallback
    {
        void GroupingModeChanged();
    }
}
