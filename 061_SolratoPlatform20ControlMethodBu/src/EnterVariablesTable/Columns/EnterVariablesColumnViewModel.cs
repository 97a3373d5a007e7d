/*
 * Base class for the table's columns: each subclass supplies its header name and builds the cell
 * for a given row, receiving whether GxP locking applies to the cell and whether it is already
 * locked.
 */
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    public abstract class EnterVariablesColumnViewModel : ValidationBase, IEnterVariablesColumn
    {
        public static int MaxTextFieldLength => 50;

        public string CommandName { get; set; }

        public string SecondName { get; set; }

        public bool IsGroupEnd { get; set; }

        public bool IsReadOnly { get; set; }
        
        /// <inheritdoc />
        public abstract string Name { get; }
        public abstract IDynamicDataGridCellViewModel CellViewModel(VariableTableRowViewModel row, bool isGxPLockable, bool isGxPLocked);
    }
}
