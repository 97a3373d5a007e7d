/*
 * Extends the parent grouping contract with a notification that the grouping mode changed.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public interface IPlotGroupingViewModelCallback : IParentGroupingViewModel
    {
        void GroupingModeChanged();
    }
}
