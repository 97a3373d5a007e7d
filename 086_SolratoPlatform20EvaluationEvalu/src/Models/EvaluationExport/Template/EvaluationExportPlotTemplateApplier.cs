/*
 * Applies a plot export template to an evaluation plot export model. After the null checks, the
 * evaluation-item base applier copies the shared settings, and then IncludeAdjustments, the single
 * plot-specific flag, is copied across.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public static class EvaluationExportPlotTemplateApplier
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static void Apply(EvaluationExportPlotTemplateModel templateModel, EvaluationExportPlotModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }

            // Shared evaluation-item settings are copied first; only IncludeAdjustments is
            // specific to plots.
            EvaluationExportEvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel);

            evaluationModel.IncludeAdjustments = templateModel.IncludeAdjustments;
        }
    }
}
