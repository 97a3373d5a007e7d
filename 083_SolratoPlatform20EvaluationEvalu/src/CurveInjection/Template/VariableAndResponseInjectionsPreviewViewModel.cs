/*
 * Turns a variable and response injections template into a preview section titled Injection
 * assignment, with one text row per injection. The response row is added only when the
 * constructor's flag says there is a response injection, and it comes before the variable row.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public class VariableAndResponseInjectionsPreviewViewModel : PropertyChangedNotifier
    {
        private VariableAndResponseInjectionsTemplateModel Model { get; set; }
        private bool HasResponseInjection { get; set; }

        public VariableAndResponseInjectionsPreviewViewModel(VariableAndResponseInjectionsTemplateModel model, bool hasResponseInjection)
        {
            Model = model;
            HasResponseInjection = hasResponseInjection;
        }

        public PreviewSection CreateSection()
        {
            var section = new PreviewSection("Injection assignment");

            if (HasResponseInjection)
            {
                section.Add(new PreviewRow("Response injection", ToText(Model.ResponseInjection)));
            }
            
            section.Add(new PreviewRow("Variable injection", ToText(Model.VariableInjection)));

            return section;
        }

        /// <summary>
        /// Builds a short-lived view model only to reuse its ToString, so the preview shows the
        /// same text as InjectionTypeAndIndexAndSubInjectionViewModel.
        /// </summary>
        private static string ToText(InjectionTypeAndIndexAndSubInjectionTemplateModel injection)
        {
            return new InjectionTypeAndIndexAndSubInjectionViewModel(
                injection.InjectionType,
                injection.Index,
                injection.NamedSubInjection).ToString();
        }
    }
}
