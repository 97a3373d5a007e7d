/*
 * Returns the template injection selected for a given assignable injection type.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template
{
    public interface ISelectableInjectionsTemplate
    {
        InjectionTypeAndIndexAndSubInjectionTemplateModel SelectedInjection(AssignableInjectionType assignableInjectionType);
    }
}
