using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides methods to apply a <see cref="EvaluationExportEpitopeBinningTemplateModel"/> on a <see cref="EvaluationExportEpitopeBinningModel"/>.
    /// </summary>
    public static class EvaluationExportEpitopeBinningTemplateApplier
    {
        #region Public Methods

        /// <summary>
        /// Applies the specified template model on the evaluation model.
        /// </summary>
        /// <param name="templateModel">The template model.</param>
        /// <param name="evaluationModel">The evaluation model.</param>
        public static void Apply(EvaluationExportEpitopeBinningTemplateModel templateModel, EvaluationExportEpitopeBinningModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            // Binning has no own options; only the shared item settings are applied.
            EvaluationExportEvaluationItemBaseTemplateApplier.Apply(templateModel, evaluationModel);
        }

        #endregion Public Methods
    }
}
