using System;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models.Template
{
    /// <summary>
    /// Provides methods to apply a <see cref="EvaluationExportEvaluationItemBaseTemplateModel"/> on a <see cref="EvaluationExportEvaluationItemBaseModel"/>.
    /// </summary>
    public static class EvaluationExportEvaluationItemBaseTemplateApplier
    {
        #region Public Methods

        /// <summary>
        /// Applies the specified template model on the evaluation item model.
        /// </summary>
        /// <param name="templateModel">The template model.</param>
        /// <param name="evaluationModel">The evaluation model.</param>
        public static void Apply(EvaluationExportEvaluationItemBaseTemplateModel templateModel, EvaluationExportEvaluationItemBaseModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }
            // Inclusion first through the base applier, then the image and table options shared by
            // all evaluation items.
            EvaluationExportBaseTemplateApplier.Apply(templateModel, evaluationModel);
            // Group selections are not copied here; the item keeps its own per-group inclusion.
            evaluationModel.ImagesIncluded = templateModel.ImagesIncluded;
            evaluationModel.ImageSize = templateModel.ImageSize;
            evaluationModel.IncludeExcludedData = templateModel.IncludeExcludedData;
            evaluationModel.TableColumnOption = templateModel.TableColumnOption;
            evaluationModel.ImagePosition = templateModel.ImagePosition;
            // Copied as stored; no range is checked here.
            evaluationModel.ImagesPerRow = templateModel.ImagesPerRow;
        }


        #endregion Public Methods
    }
}
