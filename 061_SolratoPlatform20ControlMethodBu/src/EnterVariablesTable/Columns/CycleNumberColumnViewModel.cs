/*
 * Supplies the cycle-number column, showing a number only on the channel 0 row so each cycle is
 * numbered once; rows of other channels get the shared empty cell.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    public class CycleNumberColumnViewModel : EnterVariablesColumnViewModel
    {
        /// <inheritdoc />
        public override string Name => "No";
        public override IDynamicDataGridCellViewModel CellViewModel(VariableTableRowViewModel row, bool isGxPLockable, bool isGxPLocked)
        {
            if (row.Channel == 0)
            {
                // Cycles are stored zero-based and shown one-based, so Cycle 0 displays 1; the
                // create-new-cycle row gets null, which leaves its number blank.
                int? cycle = row.IsCreateNewCycleRow ? default(int?) : row.Cycle + 1;
                return new StaticIntegerCellViewModel(cycle);
            }
            else
            {
                return EmptyCellViewModel.Instance;
            }
        }
    }
}
