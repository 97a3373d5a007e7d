/*
 * Maps a single-channel flag to a grouping mode: true gives FlowCell, false gives Channel.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
  public static class GroupingChannelOrFlowCellExtensions
  {
    public static GroupingChannelOrFlowCell ToGroupingChannelOrFlowCell(this bool isSingleChannel)
      => isSingleChannel ? GroupingChannelOrFlowCell.FlowCell : GroupingChannelOrFlowCell.Channel;
  }
}
