/*
 * Lists the two variable editor modes; EvaluationMethod has underlying value 0, Evaluation 1.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public enum VariableEditorMode
    {
        EvaluationMethod,
        Evaluation,
    }
}
