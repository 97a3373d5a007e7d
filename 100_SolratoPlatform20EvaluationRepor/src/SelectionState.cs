/*
 * Three-way selection state, where Some marks a partial selection between None and All.
 */
namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models
{
  public enum SelectionState
  {
    None,
    Some,
    All
  }
}
