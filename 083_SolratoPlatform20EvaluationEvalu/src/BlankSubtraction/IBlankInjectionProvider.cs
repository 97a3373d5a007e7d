/*
 * Contract for choosing the blank subtraction injection from a curve's injections and for telling
 * which named sub-injection the selected one is.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction
{
    public interface IBlankInjectionProvider
    {
        IInjectionModel BlankSubtractionInjection(InjectionsModel curveInjectionsModel);

        NamedSubInjectionType NamedSubInjectionForSelectedBlankSubtractionInjection { get; }
    }
}
