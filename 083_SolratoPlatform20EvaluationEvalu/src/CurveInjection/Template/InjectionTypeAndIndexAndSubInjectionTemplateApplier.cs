/*
 * Copies a template's injection type, index and named sub-injection into an existing evaluation
 * injection model. The values are packed into a new model and passed to Assign, so the caller's
 * evaluationModel stays the same instance.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public static class InjectionTypeAndIndexAndSubInjectionTemplateApplier
    {
        public static void Apply(InjectionTypeAndIndexAndSubInjectionTemplateModel templateModel, InjectionTypeAndIndexAndSubInjectionModel evaluationModel)
        {
            if (templateModel == null) throw new ArgumentNullException(nameof(templateModel));
            if (evaluationModel == null) throw new ArgumentNullException(nameof(evaluationModel));

            var injection = new InjectionTypeAndIndexAndSubInjectionModel(templateModel.InjectionType, templateModel.Index, templateModel.NamedSubInjection);
            evaluationModel.Assign(injection);
        }
    }
}
