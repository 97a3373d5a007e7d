/*
 * Enumerates the four kinds of item a search can return.
 */
namespace Solrato.Platform20.Common.AssayManagement.Business
{
    public enum SearchItemType
    {
        Evaluation,
        EvaluationMethod,
        Method,
        Run
    }
}
