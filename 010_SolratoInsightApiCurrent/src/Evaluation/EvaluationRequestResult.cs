/*
 * Outcome of an evaluation request: success, error, or partial problem.
 */
namespace Solrato.Insight.Api.Current.Evaluation
{
    public enum EvaluationRequestResult
    {
        Success,
        Error,
        PartialProblem,
    }
}
