/*
 * Extends the parent grouping view model contract with a notification that the grouping mode
 * changed.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;

namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
	public interface ISensorgramGroupingViewModelCallback : IParentGroupingViewModel
	{
		void GroupingModeChanged();
	}
}
