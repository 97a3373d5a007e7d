/*
 * Implements the cell callback with an ErrorsChanged that does nothing, for use where a callback
 * instance is required but no reaction is needed.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
	public class NullNumericEditableVariableTableCellViewModelCallback : INumericEditableVariableTableCellViewModelCallback
	{
		public void ErrorsChanged()
		{
		}
	}
}
