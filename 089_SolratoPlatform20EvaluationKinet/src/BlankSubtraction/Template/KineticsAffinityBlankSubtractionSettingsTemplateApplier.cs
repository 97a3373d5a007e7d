/*
 * Copies a template's kinetics and affinity blank subtraction values onto an evaluation's
 * settings, after checking all three arguments for null.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction.Template
{
    internal static class KineticsAffinityBlankSubtractionSettingsTemplateApplier
    {
        public static void Apply(
            KineticsAffinityBlankSubtractionSettingsTemplateModel templateModel, 
            KineticsAffinityBlankSubtractionSettings evaluationModel, 
            IEvaluationTemplateLogger logger)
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

            // The two kinetics-specific values are overwritten directly, without going through the
            // logger.
            evaluationModel.BlankSubtractionMode = templateModel.BlankSubtractionMode;
            evaluationModel.IsKeepWithinLigand = templateModel.IsKeepWithinLigand;
            // The shared settings go through the common applier's variant without solution and
            // concentration, and the logger is passed on to it.
            BlankSubtractionSettingsTemplateApplier.ApplyWithoutSolutionAndConcentration(
                templateModel.BlankSubtractionSettings, evaluationModel.BlankSubtractionSettings, logger);
        }
    }
}
