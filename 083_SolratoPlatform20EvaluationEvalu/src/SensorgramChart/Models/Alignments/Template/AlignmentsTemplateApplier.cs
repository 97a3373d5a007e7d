/*
 * Copies a whole alignments template onto an evaluation's alignments model, in the order X, Y
 * zero, then Y normalization. Each axis goes through AlignmentTemplateApplier, which throws if
 * that axis's template alignment is null. A result replaces the evaluation's selection only when
 * it is not null, so an unmatched choice keeps the existing one. Normalization is applied only
 * when the template enables it.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.Template
{
    public static class AlignmentsTemplateApplier
    {
        public static void Apply(AlignmentsTemplateModel templateModel, AlignmentsModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
                throw new System.ArgumentNullException(nameof(templateModel));

            if (evaluationModel == null)
                throw new System.ArgumentNullException(nameof(evaluationModel));

            if (logger == null)
                throw new System.ArgumentNullException(nameof(logger));

            // X uses the X models and the X log messages (true).
            var xAligntment = AlignmentTemplateApplier.Apply(templateModel.SelectedXAxisAlignmentModel, evaluationModel.XAxisAlignmentModels, true, logger);
            if (xAligntment != null)
            {
                evaluationModel.SelectedXAlignment = xAligntment;   
            }

            var yAlignment = AlignmentTemplateApplier.Apply(templateModel.SelectedYAxisAlignmentModel, evaluationModel.YAxisAlignmentZeroModels, false, logger);
            if (yAlignment != null)
            {
                evaluationModel.SelectedYAlignmentZero = yAlignment;
            }

            // When the template has normalization off, the evaluation's flag is left as it was,
            // not set to false.
            if (templateModel.UseYNormalization)
            {
                evaluationModel.UseYNormalization = templateModel.UseYNormalization;
                // The normalize choice is matched against the normalize model list, not the zero
                // list.
                var normalizeAlignment = AlignmentTemplateApplier.Apply(templateModel.SelectedYAxisAlignmentModelNormalize, evaluationModel.YAxisAlignmentNormalizeModels, false, logger);
                if (normalizeAlignment != null)
                {
                    evaluationModel.SelectedYAlignmentNormalize = normalizeAlignment;
                }
            }
        }
    }
}
