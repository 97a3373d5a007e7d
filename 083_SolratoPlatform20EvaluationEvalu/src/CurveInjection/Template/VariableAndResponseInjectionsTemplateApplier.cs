/*
 * Applies a saved variable and response injection choice to an evaluation, but only where the
 * chosen injection is offered. Response and variable are handled separately. Each is copied
 * through InjectionTypeAndIndexAndSubInjectionTemplateApplier when allowed; otherwise a message
 * goes to the logger and that side of the evaluation model is left as it was. The result is false
 * when either side was rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public static class VariableAndResponseInjectionsTemplateApplier
    {
        public static bool Apply(
            VariableAndResponseInjectionsTemplateModel templateModel,
            VariableAndResponseInjectionsModel evaluationModel,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> allInjections,
            IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> variableInjections,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            var isApplicationSucceeded = true;

            // A side is accepted when there is no list to check against (null), when an offered
            // injection matches all three fields, or when the template's type is the enum default.
            // For example, a template response with index 2 against a list holding only index 1 of
            // the same type and sub-injection is rejected, yet the variable side below is still
            // applied.
            if (allInjections == null || Contains(allInjections, templateModel.ResponseInjection) || templateModel.ResponseInjection.InjectionType == default(InjectionDataModelType))
            {
                InjectionTypeAndIndexAndSubInjectionTemplateApplier.Apply(templateModel.ResponseInjection, evaluationModel.ResponseInjection);
            }
            else
            {
                logger.Add(EvaluationTemplateMessageType.ResponseInjectionNotAvailable);
                isApplicationSucceeded = false;
            }
            
            if (variableInjections == null || Contains(variableInjections, templateModel.VariableInjection) || templateModel.VariableInjection.InjectionType == default(InjectionDataModelType))
            {
                InjectionTypeAndIndexAndSubInjectionTemplateApplier.Apply(templateModel.VariableInjection, evaluationModel.VariableInjection);
            }
            else
            {
                logger.Add(EvaluationTemplateMessageType.VariableInjectionNotAvailable);
                isApplicationSucceeded = false;
            }

            return isApplicationSucceeded;
        }

        /// <summary>
        /// Matches on type, index and named sub-injection; an empty list never matches.
        /// </summary>
        private static bool Contains(IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> evaluationInjections, InjectionTypeAndIndexAndSubInjectionTemplateModel templateInjection)
        {
            return evaluationInjections.Any(e =>
                e.InjectionType == templateInjection.InjectionType
                && e.Index == templateInjection.Index
                && e.NamedSubInjection == templateInjection.NamedSubInjection);
        }
    }
}
