/*
 * Builds the grid model for one report table: a row view model for each table row, and a full
 * column list made of a leading selection column followed by one column per table column. Columns
 * holds only the visible subset of that list and stays in the list's order. Callers must call
 * UpdateVisibleColumns after column visibility changes in the table. The grid asks
 * RowColumnMapping for each cell, and the column object builds it for the row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolSettingTableViewModel : PropertyChangedNotifier
    {
        private readonly ReportToolTable _table;
        public string Name => _table.Name;

        public List<ReportToolSettingTableRowViewModel> Rows { get; }

        private readonly List<ICellMappingColumn> _allColumns;
        public ObservableCollection<ICellMappingColumn> Columns { get; }

        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }
        
        public ReportToolSettingTableViewModel(ReportToolTable table, ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            _table = table;
            
            // rows and columns
            Rows = Enumerable.Range(0, table.RowCount)
                .Select(rowIndex => new ReportToolSettingTableRowViewModel(
                    table, rowIndex, parentSelection, isLockable, isLocked)).ToList();
            
            // The selection column comes first and is always visible, so it stays at position 0 of
            // Columns.
            _allColumns = new List<ICellMappingColumn>
            {
                    new SelectionColumnViewModel(parentSelection)
            }.Concat(
                Enumerable.Range(0, table.ColumnCount)
                    .Select(columnIndex => new ReportToolSettingTableColumnViewModel(
                        table, columnIndex))).ToList();

             Columns = new ObservableCollection<ICellMappingColumn>(_allColumns.Where(c => c.Visible));
            
            RowColumnMapping = new DynamicDataGridMappedValueHandler(CellViewModel);
        }

        /// <summary>
        /// The casts expect the grid to pass back objects from Columns and Rows; any other object
        /// throws InvalidCastException.
        /// </summary>
        private IDynamicDataGridCellViewModel CellViewModel(object col, object row)
        {
            var gridColumn = (ICellMappingColumn) col;
            var tableRow = (ReportToolSettingTableRowViewModel) row;

            return gridColumn.ValueFor(tableRow);
        }

        internal void UpdateVisibleColumns()
        {
            // visibleColumnIndex counts the visible columns passed so far, which is where a newly
            // visible column must be inserted. Example: with all columns [S, A, B, C], Columns [S,
            // C] and B now visible, S gives index 1, A is skipped, B is inserted at 1 giving [S,
            // B, C], and C moves the index to 3.
            var visibleColumnIndex = 0;
            for (var i = 0; i < _allColumns.Count(); ++i)
            {
                var column = _allColumns[i];
                if (column.Visible)
                {
                    if (!Columns.Contains(column))
                        Columns.Insert(visibleColumnIndex, column);
                    ++visibleColumnIndex;
                }
                else
                {
                    // Remove does nothing when the column is already absent.
                    Columns.Remove(column);
                }
            }
        }


        internal void SelectAllRows()
        {
            _table.SelectAllRows();
        }

        internal void DeselectAllRows()
        {
            _table.DeselectAllRows();
        }

        internal SelectionState CurrentSelectionState()
        {
            return _table.Rows.CurrentSelectionState();
        }
    }
}
