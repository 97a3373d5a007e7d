/*
 * Copies a fit-settings template onto an evaluation's fit settings one parameter at a time.
 * Parameters are matched by exact ordinal name, and each pair is passed to
 * TemplateParameterItemTemplateApplier with the shared logger.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    internal static class FitSettingsTemplateApplier
    {
        public static void Apply(FitSettingsTemplateModel templateModel, FitSettingsModel evaluationModel, IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            foreach (var templateParameter in templateModel.TemplateParameters)
            {
                // Single throws if the evaluation has no parameter with this name or has more than
                // one. Evaluation parameters that are absent from the template are left untouched.
                var modeParameter = evaluationModel.TemplateParameters.Single(t => string.Equals(t.Name, templateParameter.Name, StringComparison.Ordinal));
                TemplateParameterItemTemplateApplier.Apply(templateParameter, modeParameter, logger);
            }
        }
    }
}
