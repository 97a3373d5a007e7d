/*
 * Shows a value fixed at construction that cannot be focused, and ignores writes. The columns use
 * it when a variable or the GxP feature reports a lock.
 */
using System.Linq.Expressions;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class GxPLockedCellViewModel : VariableTableCellViewModel
    {
        private readonly string _value;

        public override string Value
        {
            get => _value;
            set { }
        }

        public override bool IsFocusable => false;

        public GxPLockedCellViewModel(string value, bool isNumeric)
        {
            _value = value;
            IsNumeric = isNumeric;
        }
    }
}
