/*
 * Holds one flag, read by the template mapper, applier and preview.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models.Template
{
  public class ChartRangesTemplateModel
  {
    public bool RemoveRangeAroundInject { get; set; }
  }
}
