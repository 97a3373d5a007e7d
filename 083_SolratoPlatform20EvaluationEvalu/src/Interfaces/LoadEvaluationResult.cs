/*
 * Load outcome: OK, or unavailable features used by the evaluation.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum LoadEvaluationResult
    {
        OK,
        UnavailableFeaturesUsed
    }
}
