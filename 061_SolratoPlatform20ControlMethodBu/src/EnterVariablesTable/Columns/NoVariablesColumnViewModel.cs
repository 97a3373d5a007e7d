/*
 * Supplies the placeholder column used when a table has no variables: the channel 0 row gets a
 * fixed "No variables" text cell, and rows of other channels get the shared empty cell.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    public class NoVariablesColumnViewModel : EnterVariablesColumnViewModel
    {
        /// <inheritdoc />
        public override string Name => "";
        public override IDynamicDataGridCellViewModel CellViewModel(VariableTableRowViewModel row, bool isGxPLockable, bool isGxPLocked)
        {
            if (row.Channel == 0)
            {
                return new NoVariablesTextCellViewModel();
            }
            else
            {
                return EmptyCellViewModel.Instance;
            }
        }
    }
}
