/*
 * Applies a solvent correction export template to its evaluation model. The export base applier
 * copies the shared settings first. Then the five image layout settings are copied one by one:
 * whether images are included, image size, sort order, image position and images per row.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport.Template
{
    public static class EvaluationExportSolventCorrectionTemplateApplier
    {
        public static void Apply(EvaluationExportSolventCorrectionTemplateModel templateModel, EvaluationExportSolventCorrectionModel evaluationModel)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }

            EvaluationExportBaseTemplateApplier.Apply(templateModel, evaluationModel);

            evaluationModel.ImagesIncluded = templateModel.ImagesIncluded;
            evaluationModel.ImageSize = templateModel.ImageSize;
            evaluationModel.SortBy = templateModel.SortBy;
            evaluationModel.ImagePosition = templateModel.ImagePosition;
            evaluationModel.ImagesPerRow = templateModel.ImagesPerRow;
        }
    }
}
