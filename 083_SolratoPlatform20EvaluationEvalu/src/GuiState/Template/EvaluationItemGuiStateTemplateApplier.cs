/*
 * Copies a GUI-state template onto an evaluation item's GUI state. After the null checks it sets
 * three display flags directly. It then pairs each dashboard element template with the evaluation
 * element of equal Identifier and hands each pair, with the logger, to the dashboard element
 * applier.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.GuiState.Template
{
    public static class EvaluationItemGuiStateTemplateApplier
    {
        #region Public Methods

        public static void Apply(
            IEvaluationItemGuiStateTemplate templateModel,
            IEvaluationItemGuiState evaluationModel,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            // These flags are set before the loop, so an exception from a later element leaves
            // them already changed.
            evaluationModel.IsExcludedDataShown = templateModel.IsExcludedDataShown;
            evaluationModel.IsCurveMarkersShown = templateModel.IsCurveMarkersShown;
            evaluationModel.IsSettingsVisible = templateModel.IsSettingsVisible;

            foreach (var dashboardElementGuiStateTemplate in templateModel.DashboardElementGuiStates)
            {
                // Single throws unless exactly one element has the template's Identifier.
                // Evaluation elements that no template matches are left untouched.
                var dashboardElementGuiState = evaluationModel.DashboardElementGuiStates
                    .Single(s => s.Identifier.Equals(dashboardElementGuiStateTemplate.Identifier));

                DashboardElementGuiStateTemplateApplier.Apply(
                    dashboardElementGuiStateTemplate,
                    dashboardElementGuiState,
                    logger);
            }
        }

        #endregion
    }
}
