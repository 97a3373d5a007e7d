/*
 * Base view model for a table whose columns are picked in a group chooser. SourceRoots lists the
 * available choices, Columns doubles as the target list, and the add, delete and move commands
 * edit Columns. Adding asks the selected TableColumnChoice for new columns given the current ones,
 * and each move, delete or non-empty add calls the ColumnsChanged hook. Row replacement calls
 * RowsUpdated. Row and cell-value updates run while RestoreHorizontalOffsetWhenIdle is true, and
 * the selection setters refresh the commands whose availability depends on them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.GroupChooserControl;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public abstract class TableViewModelBase<TRow> : PropertyChangedNotifier, IGroupChooserViewModel
    {
        /// <summary>
        /// SetColumns and SetRows can replace both collections wholesale, so bindings must follow
        /// the property change and not only the collection events.
        /// </summary>
        public ObservableCollection<CurvePointSourceTableColumnViewModel> Columns { get; private set; } = new ObservableCollection<CurvePointSourceTableColumnViewModel>();
        public  ObservableCollection<TRow> Rows { get; private set; } = new ObservableCollection<TRow>();
        private IEnumerable _sourceRoots;
        private TableColumnChoice _sourceSelected;
        private readonly IGxPFeature _gxPFeature;
        private CurvePointSourceTableColumnViewModel _targetSelected;
        /// <summary>
        /// Backs RestoreHorizontalOffsetWhenIdle, which is true only while a row or cell update
        /// runs.
        /// </summary>
        private bool _restoreHorizontalOffsetWhenIdle;

        private readonly DelegateCommand _addCommand;
        private readonly DelegateCommand _delCommand;
        private readonly DelegateCommand _moveUpCommand;
        private readonly DelegateCommand _moveDownCommand;

        protected void SetColumns(IEnumerable<CurvePointSourceTableColumnViewModel> newColumns)
        {
            // TargetRoots returns Columns, so both properties are raised after the replacement.
            Columns = new ObservableCollection<CurvePointSourceTableColumnViewModel>(newColumns);
            RaisePropertyChanged(() => Columns);
            RaisePropertyChanged(() => TargetRoots);
        }

        protected void SetRows(IEnumerable<TRow> newRows)
        {
            InvokeAndRestoreHorizontalOffsetWhenIdle(() =>
            {
                SetRowsImplementation(newRows);
            });
        }

        private void SetRowsImplementation(IEnumerable<TRow> newRows)
        {
            // RowsUpdated runs after the change notification, so overrides see the new Rows.
            Rows = new ObservableCollection<TRow>(newRows);
            RaisePropertyChanged(() => Rows);
            RowsUpdated();
        }

        public virtual void RowsUpdated()
        {
        }

        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        public IEnumerable SourceRoots
        {
            get { return _sourceRoots; }
            protected set { SetAndRaise(value, () => SourceRoots, ref _sourceRoots); }
        }

        public object SourceSelected
        {
            get { return _sourceSelected; }
            set
            {
                // A value that is not a TableColumnChoice is stored as null, which disables the
                // add command.
                var castedValue = value as TableColumnChoice;
                _sourceSelected = castedValue;
                _addCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SourceSelected);
            }
        }

        public bool IsLocked
        {
            get { return _gxPFeature.IsLocked; }
        }

        public bool IsLockable
        {
            get { return _gxPFeature.IsLockable; }
        }

        public IEnumerable TargetRoots
        {
            get { return Columns; }
        }

        public object TargetSelected
        {
            get { return _targetSelected; }
            set
            {
                // Refreshes delete and move availability with the new selection already stored,
                // before the TargetSelectionChanged hook runs.
                var castedValue = value as CurvePointSourceTableColumnViewModel;
                _targetSelected = castedValue;
                _delCommand.RaiseCanExecuteChanged();
                _moveDownCommand.RaiseCanExecuteChanged();
                _moveUpCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => TargetSelected);
                TargetSelectionChanged();
            }
        }

        public bool TargetAsList
        {
            get { return true; }
        }

        public bool CanReorderTargets
        {
            get { return true; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic",
            Justification = "Binding from view.")]
        public bool RestoreHorizontalOffsetWhenIdle
        {
            get { return _restoreHorizontalOffsetWhenIdle; }
            set
            {
                // Raises only on a real change, so repeated assignments stay silent.
                if (Equals(value, _restoreHorizontalOffsetWhenIdle)) return;
                _restoreHorizontalOffsetWhenIdle = value;
                RaisePropertyChanged(() => RestoreHorizontalOffsetWhenIdle);
            }
        }

        private void InvokeAndRestoreHorizontalOffsetWhenIdle(Action action)
        {
            // The finally block resets the flag even when the action throws, so the view is not
            // left in restore mode.
            RestoreHorizontalOffsetWhenIdle = true;
            try
            {
                action();
            }
            finally
            {
                RestoreHorizontalOffsetWhenIdle = false;
            }
        }

        public System.Windows.Input.ICommand AddItemCommand
        {
            get { return _addCommand; }
        }

        public System.Windows.Input.ICommand DelItemCommand
        {
            get { return _delCommand; }
        }

        public System.Windows.Input.ICommand MoveItemUpCommand
        {
            get { return _moveUpCommand; }
        }

        public System.Windows.Input.ICommand MoveItemDownCommand
        {
            get { return _moveDownCommand; }
        }

        protected TableViewModelBase(Func<object, object, IMappedValueContainer> cellViewModelProvider, IGxPFeature gxPFeature)
        {
            _gxPFeature = gxPFeature;
            RowColumnMapping = DynamicDataGridMappedValueHandler.ForContainer(cellViewModelProvider);
            // The commands are created here because their predicates read the selections. The add
            // command is enabled whenever a choice is selected.
            _addCommand = new DelegateCommand(AddColumn, () => SourceSelected != null);
            _delCommand = new DelegateCommand(DeleteColumn, CanRemoveItem);
            _moveDownCommand = new DelegateCommand(MoveDown, CanMoveDown);
            _moveUpCommand = new DelegateCommand(MoveUp, CanMoveUp);
        }

        private void AddColumn()
        {
            AddColumnsFromChoice(_sourceSelected);
        }

        protected virtual bool CanRemoveItem()
        {
            return TargetSelected != null;
        }

        private bool CanMoveUp()
        {
            if (_targetSelected == null)
                return false;
            // An index of -1 (selection not among Columns) and an index of 0 (already first) both
            // disable moving up.
            if (Columns.IndexOf(_targetSelected) <= 0)
                return false;
            return true;
        }

        private bool CanMoveDown()
        {
            if (_targetSelected == null)
                return false;
            var idx = Columns.IndexOf(_targetSelected);
            if (idx < 0)
                return false;
            // With three columns, index 2 is the last and cannot move down. A selection not in
            // Columns (-1) is rejected above.
            if (idx >= Columns.Count-1)
                return false;
            return true;
        }

        private void MoveDown()
        {
            var idx = Columns.IndexOf(_targetSelected);
            if (idx < Columns.Count - 1)
            {
                Columns.Move(idx, idx+1);
            }
            // The selected column's index has changed, so both move commands are re-evaluated.
            _moveUpCommand.RaiseCanExecuteChanged();
            _moveDownCommand.RaiseCanExecuteChanged();
            ColumnsChanged();
        }

        private void MoveUp()
        {
            var idx = Columns.IndexOf(_targetSelected);
            if (idx > 0)
            {
                Columns.Move(idx, idx - 1);
            }
            _moveUpCommand.RaiseCanExecuteChanged();
            _moveDownCommand.RaiseCanExecuteChanged();
            ColumnsChanged();
        }

        public void DeleteColumn()
        {
            var idx = Columns.IndexOf(_targetSelected);
            Columns.Remove(_targetSelected);
            if (Columns.Any())
            {
                // Keeps the selection near the removed column. With three columns, deleting index
                // 2 selects the new last column (index 1), and deleting index 0 selects the former
                // second column, now at index 0.
                TargetSelected = Columns[Math.Min(Math.Max(idx, 0), Columns.Count - 1)];
            }
            _moveUpCommand.RaiseCanExecuteChanged();
            _moveDownCommand.RaiseCanExecuteChanged();
            ColumnsChanged();
        }

        protected virtual void AddColumnsFromChoice(TableColumnChoice sourceSelected)
        {
            if (sourceSelected == null)
            {
                throw new ArgumentNullException("sourceSelected");
            }
            
            // A copy of Columns is passed so the choice can skip columns already present. ToList
            // runs any deferred choice logic before Columns is changed and lets Any reuse the
            // result.
            var columnsToAdd = sourceSelected.CreateColumnsToAdd(Columns.ToList()).ToList();
            foreach (var columnToAdd in columnsToAdd)
            {
                Columns.Add(columnToAdd);
            }
            // ColumnsChanged fires only when at least one column was added.
            if (columnsToAdd.Any())
            {
                ColumnsChanged();
            }
        }

        /// <summary>
        /// Empty hook called after a move, a delete or a non-empty add; override it to react to the
        /// new column set.
        /// </summary>
        protected virtual void ColumnsChanged()
        {
        }

        protected virtual void TargetSelectionChanged()
        {
        }

        protected IEnumerable<CurvePointSourceTableColumnViewModel> FindColumns(Func<CurvePointSourceTableColumnViewModel, bool> predicate)
        {
            // Returns a snapshot list, so later column edits do not alter the result.
            return Columns.Where(predicate).ToList();
        }

        protected void UpdateCellValues(IEnumerable<CurvePointSourceTableColumnViewModel> columnsToUpdate, List<TRow> rowsToUpdate)
        {
            InvokeAndRestoreHorizontalOffsetWhenIdle(() =>
            {
                UpdateCellValuesImplementation(columnsToUpdate, rowsToUpdate);
            });
        }

        private void UpdateCellValuesImplementation(IEnumerable<CurvePointSourceTableColumnViewModel> columnsToUpdate, List<TRow> rowsToUpdate)
        {
            // Notifies the existing cell view model of each column and row pair. Pairs for which
            // the mapping returns no cell are skipped by the null-conditional call.
            foreach (var column in columnsToUpdate)
            {
                foreach (var row in rowsToUpdate)
                {
                    ((DefaultDataGridCellViewModel)RowColumnMapping.ReturnIfExist(column, row))?.OnValueChanged();
                }
            }
        }
    }
}
