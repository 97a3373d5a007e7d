/*
 * Marks how a tree node compares with its counterpart in another tree.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.GenericTree.Model
{
    public enum ComparedNodeResult
    {
        None, Equal, NotEqual, Added, Removed
    }
}
