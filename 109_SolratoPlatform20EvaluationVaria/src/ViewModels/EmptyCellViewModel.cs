/*
 * A read-only, non-numeric cell with empty text, used where a row has no data for a column.
 */
namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class EmptyCellViewModel : ReadOnlyVariableTableCellViewModel
    {
        public EmptyCellViewModel() : base("", false)
        {
        }
    }
}
