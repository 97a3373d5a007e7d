/*
 * Declares one callback, ErrorsChanged, which takes no arguments and returns nothing.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public interface INumericEditableVariableTableCellViewModelCallback
    {
        void ErrorsChanged();
    }
}
