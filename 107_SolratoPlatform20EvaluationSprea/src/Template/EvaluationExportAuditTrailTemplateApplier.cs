using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides methods to apply a <see cref="EvaluationExportAuditTrailTemplateModel"/> on a <see cref="EvaluationExportAuditTrailModel"/>.
    /// </summary>
    public static class EvaluationExportAuditTrailTemplateApplier
    {
        #region Public Methods

        /// <summary>
        /// Applies the specified template model on the evaluation model.
        /// </summary>
        /// <param name="templateModel">The template model.</param>
        /// <param name="evaluationModel">The evaluation model.</param>
        public static void Apply(EvaluationExportAuditTrailTemplateModel templateModel, EvaluationExportAuditTrailModel evaluationModel)
        {
            // Checked here so the error names this method's parameter before the base applier
            // runs.
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            // The audit trail has no own options, so only the shared inclusion flag is applied.
            EvaluationExportBaseTemplateApplier.Apply(templateModel, evaluationModel);
        }

        #endregion Public Methods
    }
}
