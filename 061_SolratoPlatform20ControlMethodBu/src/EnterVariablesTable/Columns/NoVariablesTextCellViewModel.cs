/*
 * Read-only text cell whose value is always "No variables"; assignments to Value are discarded,
 * and IsEditable reports false.
 */
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    internal class NoVariablesTextCellViewModel : TextCellViewModel
    {
        protected readonly VariableTableRowViewModel Row;
        
        /// <inheritdoc />
        public override string Value { get => "No variables"; set { } }

        /// <inheritdoc />
        public override bool IsEditable => false;

        public static bool IsFocusable => false;
    }
}
