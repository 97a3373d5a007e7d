/*
 * Selects which sub-injections to list: All or ForAnalysis.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public enum SubInjectionFilter
    {
        All,
        ForAnalysis
    }
}
