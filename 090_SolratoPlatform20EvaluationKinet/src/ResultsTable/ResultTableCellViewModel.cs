/*
 * Represents one grid cell as a pairing of a column with a series row, and stores no value of its
 * own. Value, the numeric flag and the clipboard text are computed by the column from the row on
 * every read, and acceptance state comes straight from the row. Pasting is refused and errors are
 * never reported. The owner must call NotifyValueChanged for bound views to pick up new row data.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public class ResultTableCellViewModel : PropertyChangedNotifier, IDynamicDataGridCellViewModel
    {
        private readonly ResultTableColumnViewModel _column;
        private readonly SeriesModel _row;

        public void Created()
        {
        }

        public bool IsNumeric => _column.IsNumeric(_row);

        public object CopyToClipboardValue => _column.GetCopyToClipboardValue(_row);

        public bool AcceptsClipboardPaste => false;

        public void ClipboardPaste(string value)
        {
        }

        public bool IsFocusable => true;

        public bool HasErrors => false;

        public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

        public object Value => _column.GetValue(_row);

        public AcceptanceState AcceptanceState => _row.AcceptanceState;

        public ResultTableCellViewModel(ResultTableColumnViewModel column, SeriesModel row)
        {
            _column = column;
            _row = row;
        }

        /// <summary>
        /// Both properties are computed on each read and have no setters, so bindings only refresh
        /// when these change events are raised.
        /// </summary>
        public void NotifyValueChanged()
        {
            RaisePropertyChanged(() => Value);
            RaisePropertyChanged(() => AcceptanceState);
        }

    }
}
