/*
 * Bundles the control report points with the flow channel, flow cell and grouping flag that
 * CreatePosControlsList reads to filter and build a row's positive control choices.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
  using System.Collections.Generic;
  using Solrato.Platform20.Common.Comparer;
  using DataModels;

  public class AdjustedTableRowControlArguments
  {
    public IReadOnlyCollection<ReportPointModel> ControlReportPoints { get; }
    public short FlowChannel { get; }
    public FlowCellType FlowCell { get; }
    public bool GroupByConcentration { get; }

    /// <summary>
    /// Stores the given references as they are, with no null checks.
    /// </summary>
    public AdjustedTableRowControlArguments(IReadOnlyCollection<ReportPointModel> controlReportPoints, short flowChannel, FlowCellType flowCell, bool groupByConcentration)
    {
      ControlReportPoints = controlReportPoints;
      FlowChannel = flowChannel;
      FlowCell = flowCell;
      GroupByConcentration = groupByConcentration;
    }
  }
}
