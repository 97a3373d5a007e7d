/*
 * Exposes one data column of a report table to the dynamic grid. Its headings and visibility are
 * read live from the table, and for each row it builds a cell holding the formatted value, a
 * numeric flag and the row's acceptance state.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolSettingTableColumnViewModel : PropertyChangedNotifier, ICellMappingColumn
    {
        private readonly ReportToolTable _table;
        private readonly int _columnIndex;

        public string MajorHeadingText => _table.MajorHeading(_columnIndex);
        public string MinorHeadingTExt => _table.MinorHeading(_columnIndex);
        
        public ReportToolSettingTableColumnViewModel(ReportToolTable table, int columnIndex)
        {
            _table = table;
            _columnIndex = columnIndex;
        }
        
        /// <summary>
        /// A new cell view model is created on every call and nothing is cached, so the cell shows
        /// the table's value at the time of the call.
        /// </summary>
        IDynamicDataGridCellViewModel ICellMappingColumn.ValueFor(ReportToolSettingTableRowViewModel row)
        {
            var isNumeric = _table.IsCellNumeric(row.RowIndex, _columnIndex);
            return new ReportToolDataGridCellViewModel(
                new CellValue(_table.FormattedValue(row.RowIndex, _columnIndex), isNumeric), row.AcceptanceState, false);
        }

        /// <summary>
        /// The owning table view model reads this when it filters its Columns list, so a change to
        /// column selection in the table shows only after UpdateVisibleColumns runs.
        /// </summary>
        public bool Visible => _table.IsColumnSelected(_columnIndex);
    }
}
