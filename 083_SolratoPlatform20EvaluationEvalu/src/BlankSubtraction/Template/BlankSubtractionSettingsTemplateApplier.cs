/*
 * Copies template blank subtraction settings into an evaluation's settings. Search dimension and
 * scope are copied once the null checks pass. The blank type key is resolved only when a list of
 * available options is given, which lets ApplyWithoutSolutionAndConcentration pass null to skip
 * it. Key resolution is delegated to BlankDefinitionTypeKeyTemplateApplier, which reports through
 * the logger.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.Template
{
    public static class BlankSubtractionSettingsTemplateApplier
    {
        public static bool Apply(BlankSubtractionSettingsTemplateModel templateModel, BlankSubtractionSettings evaluationModel, 
            IEnumerable<BlankDefinitionTypeKey> availableOptions, IEvaluationTemplateLogger logger)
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

            evaluationModel.SelectedBlankDefinitionSearchDimension = templateModel.SelectedBlankDefinitionSearchDimension;
            evaluationModel.SelectedBlankDefinitionSearchScope = templateModel.SelectedBlankDefinitionSearchScope;
            // Null options leave the evaluation's type key untouched, and the apply counts as
            // successful.
            if (availableOptions == null)
            {
                return true;
            }

            if (templateModel.SelectedBlankDefinitionTypeKey == null)
            {
                evaluationModel.SelectedBlankDefinitionTypeKey = null;
                return true;
            }

            // The target starts from a new default key, so the nested applier fills a fresh object
            // instead of the existing one.
            evaluationModel.SelectedBlankDefinitionTypeKey = new BlankDefinitionTypeKey(BlankDefinitionTypeKey.CreateDefaultEntity());
            var result = BlankDefinitionTypeKeyTemplateApplier.Apply(templateModel.SelectedBlankDefinitionTypeKey, evaluationModel.SelectedBlankDefinitionTypeKey, availableOptions, logger);
            if (!result)
            {
                // On failure the partly filled key is dropped, so the evaluation ends with no
                // blank type rather than a partial one.
                evaluationModel.SelectedBlankDefinitionTypeKey = null;
            }
            return result;
        }

        /// <summary>
        /// Passes null options, which keeps the evaluation's current blank type key.
        /// </summary>
        public static bool ApplyWithoutSolutionAndConcentration(BlankSubtractionSettingsTemplateModel templateModel, BlankSubtractionSettings evaluationModel, IEvaluationTemplateLogger logger)
        {
            return Apply(templateModel, evaluationModel, null, logger);
        }
    }
}
