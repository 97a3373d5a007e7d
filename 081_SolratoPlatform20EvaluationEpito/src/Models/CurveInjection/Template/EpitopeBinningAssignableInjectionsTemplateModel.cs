/*
 * Holds the injection a template selects for each of the three epitope binning slots and answers
 * slot lookups for the generic template interface. The template applier reads the selections
 * through SelectedInjection, so only the primary antibody, secondary antibody and antigen slots
 * can be asked for.
 */
using JetBrains.Annotations;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection.Template
{
    public class EpitopeBinningAssignableInjectionsTemplateModel : ISelectableInjectionsTemplate
    {
        [NotNull]
        public InjectionTypeAndIndexAndSubInjectionTemplateModel PrimaryAntibodyInjection { get; set; }

        [NotNull]
        public InjectionTypeAndIndexAndSubInjectionTemplateModel SecondaryAntibodyInjection { get; set; }

        [NotNull]
        public InjectionTypeAndIndexAndSubInjectionTemplateModel AntigenInjection { get; set; }

        [NotNull]
        public InjectionTypeAndIndexAndSubInjectionTemplateModel SelectedInjection(AssignableInjectionType assignableInjectionType)
        {
            // VariableInjection and ResponseInjection throw with a message that they are not
            // allowed here. Any other unlisted value falls to default and throws
            // ArgumentOutOfRangeException without a message.
            switch (assignableInjectionType)
            {
                case AssignableInjectionType.VariableInjection: throw new System.ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, "Value not allowed for epitope binning selectable injections.");
                case AssignableInjectionType.ResponseInjection: throw new System.ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, "Value not allowed for epitope binning selectable injections.");
                case AssignableInjectionType.PrimaryAntibodyInjection: return PrimaryAntibodyInjection;
                case AssignableInjectionType.SecondaryAntibodyInjection: return SecondaryAntibodyInjection;
                case AssignableInjectionType.AntigenInjection: return AntigenInjection;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, null);
            }
        }
    }
}
