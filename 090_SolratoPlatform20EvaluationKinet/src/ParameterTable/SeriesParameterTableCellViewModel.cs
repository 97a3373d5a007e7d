/*
 * Adapts one row and column pair of a series parameter table to the dynamic data grid cell
 * contract as a read-only cell. Value, numeric flag and highlight are read from the row and column
 * on every access rather than stored, so the cell follows the current row state. Paste is refused,
 * focus is disabled, no errors are reported, and Created and ClipboardPaste do nothing.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ParameterTable
{
	public class SeriesParameterTableCellViewModel : PropertyChangedNotifier, IDynamicDataGridCellViewModel
	{
		private readonly SeriesParameterTableColumnViewModel _columnViewModel;

		private readonly SeriesParameterTableRowViewModel _rowViewModel;

		/// <summary>
		/// The row resolves its value by the column, e.g. through the column's Index; copying to
		/// the clipboard returns this same value.
		/// </summary>
		public object Value => _rowViewModel.GetValue(_columnViewModel);

		public bool IsNumeric => _columnViewModel.IsNumeric;

		public bool Highlight => _rowViewModel.Highlight;

		public object CopyToClipboardValue => this.Value;

		public bool AcceptsClipboardPaste => false;

		public bool IsFocusable => false;

		public bool HasErrors => false;

		/// <summary>
		/// Each cell gets its own identifier from the factory when it is constructed.
		/// </summary>
		public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

		public void Created()
		{
		}

		public SeriesParameterTableCellViewModel(SeriesParameterTableColumnViewModel columnViewModel, SeriesParameterTableRowViewModel rowViewModel)
		{
			_columnViewModel = columnViewModel;
			_rowViewModel = rowViewModel;
		}

		public void ClipboardPaste(string value)
		{
		}
	}
}
