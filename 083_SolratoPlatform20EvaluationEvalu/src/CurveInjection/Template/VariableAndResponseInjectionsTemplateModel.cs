/*
 * Holds a template's response and variable injections and lets callers pick one by
 * AssignableInjectionType through ISelectableInjectionsTemplate.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public class VariableAndResponseInjectionsTemplateModel : ISelectableInjectionsTemplate
    {
        public InjectionTypeAndIndexAndSubInjectionTemplateModel ResponseInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionTemplateModel VariableInjection { get; set; }

        public InjectionTypeAndIndexAndSubInjectionTemplateModel SelectedInjection(
            AssignableInjectionType assignableInjectionType)
        {
            // Only VariableInjection and ResponseInjection are valid here. The PrimaryAntibody,
            // SecondaryAntibody and Antigen kinds throw ArgumentOutOfRangeException with an
            // explanatory message, and any other value throws the same exception without one. The
            // returned object is the stored instance, so changes made to it change this template.
            switch (assignableInjectionType)
            {
                case AssignableInjectionType.VariableInjection:
                    return VariableInjection;
                case AssignableInjectionType.ResponseInjection:
                    return ResponseInjection;
                case AssignableInjectionType.PrimaryAntibodyInjection:
                    throw new ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, "Value not allowed for variable and response injections.");
                case AssignableInjectionType.SecondaryAntibodyInjection:
                    throw new ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, "Value not allowed for variable and response injections.");
                case AssignableInjectionType.AntigenInjection:
                    throw new ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, "Value not allowed for variable and response injections.");
                default:
                    throw new ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, null);
            }
        }
    }
}
