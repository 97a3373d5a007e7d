/*
 * Applies a sensorgram GUI-state template to a sensorgram GUI-state model by handing both, with
 * the logger, to the shared EvaluationItemGuiStateTemplateApplier.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState.Template
{
  internal static class SensorgramGuiStateTemplateApplier
  {
    public static void Apply(SensorgramGuiStateTemplateModel templateModel, SensorgramGuiStateModel evaluationModel, IEvaluationTemplateLogger logger)
    {
      EvaluationItemGuiStateTemplateApplier.Apply(templateModel, evaluationModel, logger);
    }
  }
}
