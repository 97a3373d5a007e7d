using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    /// <summary>
    /// Contains methods for applying template to alignments model in <see cref="EpitopeBinningAlignmentsModel"/>.
    /// </summary>
    internal static class EpitopeBinningAlignmentsTemplateApplier
    {
        /// <summary>
        /// Applies the given <paramref name="templateModel"/> to the alignments model in <see cref="EpitopeBinningAlignmentsModel"/> .
        /// </summary>
        /// <param name="templateModel"> Template alignments model to apply. </param>
        /// <param name="evaluationModel"> Data model that <paramref name="templateModel"/> should be applied on. </param>
        /// <param name="logger"> The template logger. </param>
        public static void Apply(AlignmentsTemplateModel templateModel, EpitopeBinningAlignmentsModel evaluationModel, IEvaluationTemplateLogger logger)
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

            // Only the y-normalize-zero alignment is applied, and only when the template enables y
            // normalization; otherwise the current selection is kept.
            if (templateModel.UseYNormalization)
            {
                // The false argument is passed through as given. The result is null when no
                // matching alignment model is found.
                var yAlignmentNormalizeZeroModel = AlignmentTemplateApplier.Apply(
                    templateModel.SelectedYAxisAlignmentModelNormalizeZero,
                    evaluationModel.YAxisAlignmentNormalizeZeroModels,
                    false,
                    logger);

                // A null result leaves the current selection untouched instead of clearing it.
                if (yAlignmentNormalizeZeroModel != null)
                {
                    evaluationModel.SelectedYAlignmentNormalizeZero = yAlignmentNormalizeZeroModel;
                }
            }
        }
    }
}
