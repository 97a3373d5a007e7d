/*
 * Answers whether the injection at a given injection type and index is available.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IAvailableInjectionsProvider
    {
        bool IsInjectionAvailable(InjectionTypeAndIndexModel injectionTypeAndIndexModel);
    }
}
