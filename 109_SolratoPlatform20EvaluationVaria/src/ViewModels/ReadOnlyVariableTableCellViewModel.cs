/*
 * A cell with fixed text that cannot be focused and ignores writes, used to display data the user
 * cannot edit.
 */
using System.Linq.Expressions;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class ReadOnlyVariableTableCellViewModel : VariableTableCellViewModel
    {
        private readonly string _value;

        public override string Value
        {
            get => _value;
            set { }
        }

        public override bool IsFocusable => false;

        public ReadOnlyVariableTableCellViewModel(string value, bool isNumeric)
        {
            _value = value;
            IsNumeric = isNumeric;
        }
    }
}
