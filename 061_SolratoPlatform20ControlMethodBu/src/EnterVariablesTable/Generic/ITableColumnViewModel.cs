/*
 * Declares a table column's header texts, its text length limit, its group-end and read-only
 * flags, and how it builds a row's cell view model from the GxP lock state.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
	public interface ITableColumnViewModel
	{
		int MaxTextFieldLength { get; }

		string Name { get; }

		string SubName { get; }

		bool IsGroupEnd { get; }

		bool IsReadOnly { get; }

		IDynamicDataGridCellViewModel CellViewModel(VariableTableRowViewModel row, bool isGxPLockable, bool isGxPLocked);
	}
}
