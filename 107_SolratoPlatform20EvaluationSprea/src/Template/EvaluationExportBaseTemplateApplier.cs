using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides methods to apply a <see cref="EvaluationExportBaseTemplateModel"/> on a <see cref="EvaluationExportBaseModel"/>.
    /// </summary>
    public static class EvaluationExportBaseTemplateApplier
    {
        #region Public Methods

        /// <summary>
        /// Applies the specified template model on the evaluation model.
        /// </summary>
        /// <param name="templateModel">The template model.</param>
        /// <param name="evaluationModel">The evaluation model.</param>
        public static void Apply(EvaluationExportBaseTemplateModel templateModel, EvaluationExportBaseModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            // Only inclusion is copied; the target keeps its item id, so a template may be applied
            // to an item with a different id.
            evaluationModel.IsIncluded = templateModel.IsIncluded;
        }

        #endregion Public Methods
    }
}
