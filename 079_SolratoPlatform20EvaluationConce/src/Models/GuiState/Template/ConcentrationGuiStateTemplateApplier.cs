/*
 * Concentration-specific entry point for applying a GUI state template; it forwards its three
 * arguments unchanged to the shared EvaluationItemGuiStateTemplateApplier.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState.Template
{
    public static class ConcentrationGuiStateTemplateApplier
    {
        public static void Apply(IEvaluationItemGuiStateTemplate templateModel, IEvaluationItemGuiState evaluationModel, IEvaluationTemplateLogger logger)
        {
            EvaluationItemGuiStateTemplateApplier.Apply(templateModel, evaluationModel, logger);
        }
    }
}
