/*
 * Notifies an owner that the grouping mode changed and reads its current group count.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public interface IConcentrationGroupingViewModelCallback
    {
        void GroupingModeChanged();

        int GroupCount { get; }
    }
}
