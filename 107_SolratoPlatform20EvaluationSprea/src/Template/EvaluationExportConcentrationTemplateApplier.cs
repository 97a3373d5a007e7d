using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides methods to apply a <see cref="EvaluationExportConcentrationTemplateModel"/> on a <see cref="EvaluationExportConcentrationModel"/>.
    /// </summary>
    public static class EvaluationExportConcentrationTemplateApplier
    {
        #region Public Methods

        /// <summary>
        /// Applies the specified template model on the evaluation model.
        /// </summary>
        /// <param name="templateModel">The template model.</param>
        /// <param name="evaluationModel">The evaluation model.</param>
        public static void Apply(EvaluationExportConcentrationTemplateModel templateModel, EvaluationExportConcentrationModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            EvaluationExportEvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel);
            // Applied after the shared image settings; the concentration parameter flag is the
            // only extra option.
            evaluationModel.IncludeParameters = templateModel.IncludeParameters;

        }

        #endregion Public Methods
    }
}
