/*
 * Notifies the owner that a variable value has changed.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    public interface IVariableEditsCallback
    {
        void VariableChanged();
    }
}
