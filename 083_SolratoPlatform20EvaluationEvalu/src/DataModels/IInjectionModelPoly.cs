/*
 * Extends IInjectionModel with five named sub-injections, A to E, plus a lookup that picks one by
 * its NamedSubInjectionType.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectionModelPoly : IInjectionModel
    {
        ISubInjectionData A { get; }
        ISubInjectionData B { get; }
        ISubInjectionData C { get; }
        ISubInjectionData D { get; }
        ISubInjectionData E { get; }
        ISubInjectionData SubInjectionData(NamedSubInjectionType namedSubInjection);
    }
}
