/*
 * Overwrites an evaluation model's injection type and index with a template's values. Setting
 * InjectionType goes through the model's setter, which converts the type and stores it in the
 * wrapped entity; Index then writes the entity directly. Each argument must be non-null.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    internal static class InjectionTypeAndIndexTemplateApplier
    {
        public static void Apply(
            InjectionTypeAndIndexTemplateModel templateModel,
            InjectionTypeAndIndexModel evaluationModel,
            IEvaluationTemplateLogger logger)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));
            if (logger == null) throw new ArgumentNullException(nameof(logger));

            evaluationModel.InjectionType = templateModel.InjectionType;
            evaluationModel.Index = templateModel.Index;
        }
    }
}
