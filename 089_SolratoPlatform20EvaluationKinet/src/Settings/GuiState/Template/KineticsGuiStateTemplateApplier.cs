/*
 * Hands the kinetics template model and GUI-state model unchanged to the shared evaluation-item
 * GUI-state template applier, adding no kinetics-specific step of its own.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState.Template
{
    internal static class KineticsGuiStateTemplateApplier
    {
        public static void Apply(KineticsGuiStateTemplateModel templateModel, KineticsGuiStateModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            EvaluationItemGuiStateTemplateApplier.Apply(templateModel, evaluationModel, logger);
        }
    }
}
