/*
 * Read-only table cell that joins one column with one curve row. Its displayed and copied value is
 * asked of the column for that row on each call, while pasting does nothing and setting a value
 * throws NotSupportedException.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table
{
    internal class PlotTableCellViewModel : PropertyChangedNotifier, IMappedValueContainer
    {
        private readonly CurvePointSourceTableColumnViewModel _column;
        private readonly ICurveModel _row;

        public PlotTableCellViewModel(CurvePointSourceTableColumnViewModel column, ICurveModel row)
        {
            _column = column;
            _row = row;
            // Whether the cell is numeric is read from the column once, here, and does not follow
            // later changes to the column.
            IsNumeric = column.IsNumeric;
        }

        public object Value() => _column.ValueFor(_row);

        public bool IsNumeric { get; private set; }

        public object CopyToClipboardValue() => Value();

        public static bool AcceptsClipboardPaste => false;

        public void ClipboardPaste(string value)
        {
        }

        public bool SetValue(object value) => throw new System.NotSupportedException();
    }
}
