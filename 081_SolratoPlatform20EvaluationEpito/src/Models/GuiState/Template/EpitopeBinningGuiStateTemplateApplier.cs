/*
 * Applies an epitope binning GUI-state template to an evaluation's model by passing both, with the
 * logger, to the shared evaluation-item applier, which does all the work here.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState.Template
{
    internal static class EpitopeBinningGuiStateTemplateApplier
    {
        public static void Apply(EpitopeBinningGuiStateTemplateModel templateModel,
                                  EpitopeBinningGuiStateModel evaluationModel,
                                  IEvaluationTemplateLogger logger)
        {
            EvaluationItemGuiStateTemplateApplier.Apply(templateModel, evaluationModel, logger);
        }
    }
}
