/*
 * A text cell that reads and writes a VariableModel's value directly, with no parsing or
 * validation.
 */
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class EditableVariableTableCellViewModel : VariableTableCellViewModel
    {
        private readonly VariableModel _model;

        public override string Value
        {
            get => _model.Value;
            set
            {
                _model.Value = value;
                // Raised on every assignment, even when the text did not change.
                RaisePropertyChanged(() => Value);
            }
        }

        internal EditableVariableTableCellViewModel(VariableModel model)
        {
            _model = model;
            // Always non-numeric; the inject column builds numeric models as
            // NumericEditableVariableTableCellViewModel instead.
            IsNumeric = false;
        }
    }
}
