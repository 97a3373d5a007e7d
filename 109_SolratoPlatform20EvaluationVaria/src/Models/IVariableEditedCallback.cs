/*
 * A single notification hook that is called after a variable edit is performed.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public interface IVariableEditedCallback
    {
        void EditPerformed();
    }
}
