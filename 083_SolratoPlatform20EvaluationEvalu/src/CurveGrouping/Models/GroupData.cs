/*
 * Enums choosing channel or flow cell grouping, and the fallback when no grouping choices are
 * included.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
	public enum GroupingChannelOrFlowCell
	{
		Channel,
		FlowCell,
	}

	public enum NoIncludedGroupingChoicesFallback
	{
		SingleCurve,
		AllCurves,
	}
}
