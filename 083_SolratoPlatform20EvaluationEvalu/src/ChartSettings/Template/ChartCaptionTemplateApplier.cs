/*
 * Copies the three caption settings from a template onto an evaluation's caption model,
 * overwriting what was there. Any null argument throws ArgumentNullException before anything is
 * copied. The logger is checked for null but not otherwise used.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.Template
{
    public static class ChartCaptionTemplateApplier
    {
        public static void Apply(ChartCaptionTemplateModel templateModel, ChartCaptionModel evaluationModel, IEvaluationTemplateLogger logger)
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

            evaluationModel.IsSystemCaptionShown = templateModel.IsSystemCaptionShown;
            evaluationModel.IsCustomCaptionShown = templateModel.IsCustomCaptionShown;
            evaluationModel.CustomCaption = templateModel.CustomCaption;
        }
    }
}
