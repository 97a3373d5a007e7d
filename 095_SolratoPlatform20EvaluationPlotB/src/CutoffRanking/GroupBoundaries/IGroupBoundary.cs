/*
 * Contract for a group boundary carrying an optional response value.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries
{
  public interface IGroupBoundary
  {
    double? Response { get; set; }
  }
}
