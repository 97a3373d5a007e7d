/*
 * Declares a data grid cell that can also revalidate, with an editable flag, per-cycle and GxP
 * lock flags, and hooks for channel use, lock-state changes and refresh.
 */
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common.GxP;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
	public interface IEnterVariablesCellViewModel :
		IDynamicDataGridCellViewModel,
		IRevalidator
	{
		bool IsEditable { get; }

		bool IsPerCycle { get; set; }

		bool IsGxPMarkedForLocking { get; set; }

		bool IsGxPLocked { get; set; }

		void ChannelUsedChanged(bool used);

		void GxPStateUpdated(GxpLockFlags flags);

		void Refresh();
	}
}
