/*
 * A single notification hook for a variables model, called after a variable edit.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public interface IVariablesModelCallback
    {
        void VariableEditPerformed();
    }
}
