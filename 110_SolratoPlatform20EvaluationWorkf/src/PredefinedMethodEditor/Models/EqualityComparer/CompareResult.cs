/*
 * Three-valued comparison outcome, with None kept separate from Equal and NotEqual.
 */
namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer
{
    public enum CompareResult
    {
        None,
        Equal,
        NotEqual
    }
}
