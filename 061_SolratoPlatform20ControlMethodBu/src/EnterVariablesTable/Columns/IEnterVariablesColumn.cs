/*
 * Declares a column that builds a row's grid cell view model, given whether the cell is GxP
 * lockable and already locked.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
	public interface IEnterVariablesColumn
	{
		IDynamicDataGridCellViewModel CellViewModel(
			VariableTableRowViewModel row,
			bool isGxPLockable,
			bool isGxPLocked);
	}
}
