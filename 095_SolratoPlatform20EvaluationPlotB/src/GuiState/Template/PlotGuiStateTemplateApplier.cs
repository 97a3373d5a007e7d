/*
 * Applies a plot GUI state template to a plot model by handing both to the shared evaluation-item
 * applier, with no plot-specific steps added.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState.Template
{
    internal static class PlotGuiStateTemplateApplier
    {
        public static void Apply(PlotGuiStateTemplateModel templateModel, PlotGuiStateModel evaluationModel,
            IEvaluationTemplateLogger logger)
        {
            EvaluationItemGuiStateTemplateApplier.Apply(templateModel, evaluationModel, logger);
        }
    }
}
