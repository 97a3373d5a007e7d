/*
 * An injection model that exposes sub-injection data A and B, plus a lookup by named sub-injection
 * type.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IInjectionModelDual : IInjectionModel
    {
        ISubInjectionDataDual A { get; }
        ISubInjectionDataDual B { get; }
        ISubInjectionDataDual SubInjectionData(NamedSubInjectionType namedSubInjection);
    }
}
