/*
 * Presents a ReportToolTable as rows and columns of a dynamic data grid in which the user picks
 * the rows that go into a report. The table view model builds one row view model per table row.
 * Its column list is a selection column followed by one column view model per table column. The
 * grid asks RowColumnMapping for each cell, which casts the column and row back and lets the
 * column build the cell. Row selection and column visibility are not copied: every read goes to
 * the shared ReportToolTable. A row's Selected setter fires the shared ConnectedProperties, and
 * every row registered there then raises Selected changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    /// <summary>
    /// Adapts one table column to the grid; headings and Visible are read from the table on each
    /// access, so they follow later changes to the column selection.
    /// </summary>
    public class ReportToolSettingTableColumnViewModel : Common.PropertyChangedSupport.PropertyChangedNotifier,
        ICellMappingColumn
    {
        private readonly ReportToolTable _table;
        private readonly int _columnIndex;

        public string MajorHeadingText => _table.MajorHeading(_columnIndex);

        public string MinorHeadingTExt => _table.MinorHeading(_columnIndex);

        public bool Visible => _table.IsColumnSelected(_columnIndex);

        public ReportToolSettingTableColumnViewModel(ReportToolTable table, int columnIndex)
        {
            _table = table;
            _columnIndex = columnIndex;
        }

        /// <summary>
        /// Builds a new cell on every call from the formatted text and numeric flag at this row and
        /// column, and carries the row's acceptance state into it.
        /// </summary>
        IDynamicDataGridCellViewModel ICellMappingColumn.ValueFor(ReportToolSettingTableRowViewModel row)
        {
            var isNumericData = _table.IsCellNumeric(row.RowIndex, _columnIndex);
            return new ReportToolDataGridCellViewModel(new CellValue(_table.FormattedValue(row.RowIndex, _columnIndex), isNumericData),
                row.AcceptanceState, false);
        }
    }

    /// <summary>
    /// One grid row bound to the table by its index; it holds no selection state of its own.
    /// </summary>
    public class ReportToolSettingTableRowViewModel : Common.PropertyChangedSupport.PropertyChangedNotifier
    {
        private readonly ReportToolTable _table;
        private readonly ConnectedProperties _parentSelection;

        public int RowIndex { get; }

        public bool IsLockable { get; }

        public bool IsLocked { get; }

        /// <summary>
        /// Converts the table's acceptance value to the AcceptanceState enum by matching member
        /// names.
        /// </summary>
        public AcceptanceState AcceptanceState => _table.AcceptanceState(RowIndex).MapByName<AcceptanceState>();

        public bool Selected
        {
            get { return _table.IsRowSelected(RowIndex); }
            // Writes the selection into the table, then fires the shared update so every
            // registered row and cell re-reads its Selected value, not just this one.
            set
            {
                _table.SelecteRow(RowIndex, value);
                _parentSelection.TriggerUpdate();
            }
        }

        public ReportToolSettingTableRowViewModel(ReportToolTable table, int rowIndex,
            ConnectedProperties parentSelection, bool isLockable, bool isLocked)
        {
            _table = table;
            RowIndex = rowIndex;
            IsLockable = isLockable;
            IsLocked = isLocked;
            _parentSelection = parentSelection;
            // Registers this row with the shared ConnectedProperties so a selection change made
            // through any other participant also raises Selected changed here.
            parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => Selected));
        }
    }

    public class ReportToolSettingTableViewModel : Common.PropertyChangedSupport.PropertyChangedNotifier
    {
        private readonly ReportToolTable _table;
        private readonly List<ICellMappingColumn> _allColumns;

        public string Name => _table.Name;

        public List<ReportToolSettingTableRowViewModel> Rows { get; }
        public ObservableCollection<ICellMappingColumn> Columns { get; }
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        public ReportToolSettingTableViewModel(ReportToolTable table, ConnectedProperties parentSelection,
            bool isLockable, bool isLocked)
        {
            _table = table;
            // One row view model per table row, indexed 0 to RowCount - 1; a table with zero rows
            // gives an empty list.
            Rows = Enumerable.Range(0, table.RowCount)
                .Select(rowIndex => new ReportToolSettingTableRowViewModel(table, rowIndex, parentSelection, isLockable, isLocked)).ToList();
            // The selection column sits at index 0, ahead of the table columns, so
            // UpdateVisibleColumns keeps it first whenever it is visible.
            _allColumns = new List<ICellMappingColumn>()
            {
                new SelectionColumnViewModel(parentSelection)
            }.Concat(Enumerable.Range(0, table.ColumnCount)
                .Select(columnIndex => new ReportToolSettingTableColumnViewModel(table, columnIndex))).ToList();
            // Starts with only the columns visible at construction; later visibility changes reach
            // the grid only through UpdateVisibleColumns.
            Columns = new ObservableCollection<ICellMappingColumn>(_allColumns.Where(c => c.Visible));
            RowColumnMapping = new DynamicDataGridMappedValueHandler(CellViewModel);
        }

        /// <summary>
        /// Callback for the grid; a column that is not an ICellMappingColumn, or a row of another
        /// type, throws InvalidCastException.
        /// </summary>
        private IDynamicDataGridCellViewModel CellViewModel(object col, object row)
        {
            return ((ICellMappingColumn)col).ValueFor((ReportToolSettingTableRowViewModel)row);
        }

        /// <summary>
        /// Brings Columns in line with _allColumns in place, keeping the order of _allColumns,
        /// instead of rebuilding the collection. insertPosition counts the visible columns seen so
        /// far, so a newly visible column lands right after its visible predecessors. Example: all
        /// = [Sel, A, B, C], Columns = [Sel, C], and B becomes visible. Sel stays at 0 and the
        /// position moves to 1. A is hidden, so its Remove does nothing. B is inserted at 1, and C
        /// is already present, giving [Sel, B, C].
        /// </summary>
        internal void UpdateVisibleColumns()
        {
            var insertPosition = 0;
            for (var index = 0; index < _allColumns.Count(); index++)
            {
                var column = _allColumns[index];
                if (column.Visible)
                {
                    if (!Columns.Contains(column)) Columns.Insert(insertPosition, column);
                    insertPosition++;
                }
                else
                {
                    Columns.Remove(column);
                }
            }
        }

        internal void SelectAllRows() => _table.SelectAllRows();

        internal void DeselectAllRows() => _table.DeselectAllRows();

        internal SelectionState CurrentSelectionState() => _table.Rows.CurrentSelectionState();
    }
}
