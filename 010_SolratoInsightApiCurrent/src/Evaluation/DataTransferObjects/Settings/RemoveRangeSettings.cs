/*
 * Flags for removing ranges in selected groups that match by cycle, flow cell or channel; the flag
 * for the start and end of injections may be null.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
  public class RemoveRangeSettings
  {
    public bool RemoveRangeInSelectedGroupsWithMatchingCycle { get; set; }
    public bool RemoveRangeInSelectedGroupsWithMatchingFlowCell { get; set; }
    public bool RemoveRangeInSelectedGroupsWithMatchingChannel { get; set; }
    public bool? RemoveRangesAtStartAndEndOfInjections { get; set; }
  }
}
