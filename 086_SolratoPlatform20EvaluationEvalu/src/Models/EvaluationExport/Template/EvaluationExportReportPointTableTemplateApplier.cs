/*
 * Applies a report point table export template to its evaluation model. The kind has no settings
 * of its own, so after the null checks only the shared export base settings are copied.
 */
using System;
using System.Diagnostics.CodeAnalysis;


namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public static class EvaluationExportReportPointTableTemplateApplier
    {
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The type of the argument matches the type of the class.")]
        public static void Apply(EvaluationExportReportPointTableTemplateModel templateModel, EvaluationExportReportPointTableModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }

            // The export base applier is used, not the evaluation-item one, because it matches the
            // template's base class.
            EvaluationExportBaseTemplateApplier.Apply(templateModel, evaluationModel);
        }
    }
}
