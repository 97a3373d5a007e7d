/*
 * Applies a template's blank definition key to an evaluation's key, but only when the template
 * setting is among the options available in that evaluation. A match needs the same type, an
 * ordinally equal solution and a concentration within the shared tolerance; the template's
 * ignore-solution setting is not compared. On a match all four settings are copied and true is
 * returned; otherwise the evaluation key is left unchanged and false is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding.Template
{
    public static class BlankDefinitionTypeKeyTemplateApplier
    {
        public static bool Apply(BlankDefinitionTypeKeyTemplateModel templateModel, 
            BlankDefinitionTypeKey evaluationModel, 
            IEnumerable<BlankDefinitionTypeKey> availableOptions, 
            IEvaluationTemplateLogger logger)
        {
            // All four arguments are checked up front, so a null throws ArgumentNullException
            // before any option is examined.
            if (templateModel == null)
            {
                throw new ArgumentNullException(nameof(templateModel));
            }

            if (evaluationModel == null)
            {
                throw new ArgumentNullException(nameof(evaluationModel));
            }

            if (availableOptions == null)
            {
                throw new ArgumentNullException(nameof(availableOptions));
            }

            if (logger == null)
            {
                throw new ArgumentNullException(nameof(logger));
            }

            if (!availableOptions.Any(c =>
                    c.BlankDefinitionTypes.Equals(templateModel.BlankDefinitionTypes) &&
                    string.Equals(c.Solution, templateModel.Solution, StringComparison.Ordinal) &&
                    Math.Abs(c.Concentration - templateModel.Concentration) <= BlankDefinitionTypeKey.ConcentrationTolerance))
            {
                return false;
            }

            evaluationModel.BlankDefinitionTypes = templateModel.BlankDefinitionTypes;
            evaluationModel.Solution = templateModel.Solution;
            evaluationModel.Concentration = templateModel.Concentration;
            evaluationModel.IsIgnoreSolution = templateModel.IsIgnoreSolution;

            return true;
        }
    }
}
