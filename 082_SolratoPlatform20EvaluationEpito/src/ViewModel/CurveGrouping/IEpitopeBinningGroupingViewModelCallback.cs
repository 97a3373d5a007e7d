using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping
{
  /// <summary>
  /// Adds a grouping-mode notification to the parent grouping view model contract.
  /// </summary>
  public interface IEpitopeBinningGroupingViewModelCallback : IParentGroupingViewModel
  {
    /// <summary>
    /// Called when the grouping mode changes.
    /// </summary>
    void GroupingModeChanged();
  }
}
