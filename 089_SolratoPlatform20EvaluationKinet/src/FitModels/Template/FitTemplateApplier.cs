/*
 * Copies a fit template onto an evaluation fit model. It first rejects null arguments, then lets
 * the settings applier handle the settings, and finally decides whether fitting is allowed.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    internal static class FitTemplateApplier
    {
        public static void Apply(FitTemplateModel templateModel, FitModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null)
            {
                throw new ArgumentNullException("templateModel");
            }
            if (evaluationModel == null)
            {
                throw new ArgumentNullException("evaluationModel");
            }
            if (logger == null)
            {
                throw new ArgumentNullException("logger");
            }

            // Settings are applied before the fit flag is set. Any messages about this step go to
            // the logger.
            FitSettingsTemplateApplier.Apply(templateModel.Settings, evaluationModel.Settings, logger);

            // Fitting is allowed only if the template asks for a fit and the template identifier
            // supports it. A template with IsPerformFit true but an unsupported identifier gives
            // false.
            evaluationModel.IsAllowFit = templateModel.IsPerformFit && FitSettingsTemplateHelper.CheckPerformFitSupported(templateModel.Settings.Identifier);
        }
    }
}
