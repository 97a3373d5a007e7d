/*
 * Kinds of artifact a search can be restricted to via TypeFilter.
 */
namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    public enum SearchItemType
    {
        Evaluation,
        EvaluationMethod,
        Method,
        Run
    }
}
