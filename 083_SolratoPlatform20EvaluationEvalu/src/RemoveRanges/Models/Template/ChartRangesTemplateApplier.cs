/*
 * Copies the template's RemoveRangeAroundInject flag onto an evaluation model and throws
 * ArgumentNullException when either argument is null; every call that does not throw returns true.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models.Template
{
  public static class ChartRangesTemplateApplier
  {
    public static bool Apply(ChartRangesTemplateModel templateModel, IChartRangesModel evaluationModel)
    {
      if (templateModel == null)
      {
        throw new ArgumentNullException(nameof(templateModel));
      }

      if (evaluationModel == null)
      {
        throw new ArgumentNullException(nameof(evaluationModel));
      }

      evaluationModel.RemoveRangeAroundInject = templateModel.RemoveRangeAroundInject;

      return true;
    }
  }
}
