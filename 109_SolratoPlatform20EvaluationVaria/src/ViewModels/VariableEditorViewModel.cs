/*
 * Drives a variable-editing grid in which each row wraps an edit-curve model and each column shows
 * one variable, with a group chooser for picking which columns are shown. Creating the columns
 * builds the source groups from the rows, creates every cell up front, then picks the initial
 * visible set from saved state or from whether values differ between rows. Each add or delete of a
 * shown column writes the whole visible list back to the model, and user-defined variables are
 * created per injection type and index through a dialog whose close event finishes the add. Apply
 * warns before committing model changes and then asks for the tool to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Threading;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.GroupChooserControl;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.VariableEditor.Models;
using Solrato.Platform20.Common.Resources.AttachedProperties;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public sealed partial class VariableEditorViewModel : EvaluationToolViewModelBase, IGroupChooserViewModel, IControlTypeChangeCallback
    {
        private readonly VariablesModel                       _model;
        private readonly IDialogService                       _dialogService;
        private readonly ColumnGroupFactory                   _columnFactory;
        private readonly List<ConcentrationUnitViewModel>     _concentrationUnitChoices;
        private readonly DelegateCommand                      _applyCommand;
        private          IColumnSource                        _sourceSelected;
        private          VariableTableColumnViewModel         _targetSelected;
        private readonly DelegateCommand                      _addItemCommand;
        private readonly DelegateCommand                      _delItemCommand;
        private readonly DelegateCommand                      _deleteUserDefinedCommand;
        private          AddUserDefinedDialogViewModel        _addUserDefinedDialogViewModel;
        private          bool                                 _isAddUserDefinedVariableActive;

        /// <summary>
        /// Runs only after the chained constructor, so the fields that constructor sets, such as
        /// the column factory used by the default sorting, are already available here.
        /// </summary>
        public VariableEditorViewModel(VariablesModel model, IDialogService dialogService, IGxPFeature gxPFeature) : this(dialogService, gxPFeature, model)
        {
            RowColumnMapping = new DynamicDataGridMappedValueHandler(CreateCell);
            // One run view model per concentration-unit model, in the order the model returns
            // them.
            Runs             = new ObservableCollection<EditRunConcentrationViewModel>(model.RunConcentrationUnits().Select(m => new EditRunConcentrationViewModel(m, GxPFeature)));
            SetUpDefaultSorting();

            _applyCommand             = new DelegateCommand(ApplyChanges, CanApplyChanges);
            _addItemCommand           = new DelegateCommand(AddColumn, CanAddColumn);
            _delItemCommand           = new DelegateCommand(DeleteColumn, CanDeleteColumn);
            AddUserDefinedCommand     = new DelegateCommand(AddUserDefinedVariable, CanAddUserDefinedVariable);
            _deleteUserDefinedCommand = new DelegateCommand(DeleteUserDefinedVariable, CanDeleteUserDefinedVariable);
        }

        /// <summary>
        /// Builds a view model through the chained constructor alone and disposes it at once, so
        /// its only effect is whatever that constructor and Dispose do to the model; the grid
        /// mapping, runs, sorting and commands set up by the public constructor are never created.
        /// </summary>
        public static void InitializeShownColumnsEntity(VariablesModel model, IDialogService dialogService, IGxPFeature gxPFeature)
        {
            using (var viewModel = new VariableEditorViewModel(dialogService, gxPFeature, model))
            {
            }
        }
        // Columns
        public ObservableCollection<VariableEditorRowViewModel> Rows { get; }
        public ObservableCollection<VariableTableColumnViewModel> Columns { get; private set; }
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; private set; }

        public AddUserDefinedDialogViewModel AddUserDefinedDialogViewModel
        {
            get => _addUserDefinedDialogViewModel;
            private set
            {
                _addUserDefinedDialogViewModel = value;
                RaisePropertyChanged(() => AddUserDefinedDialogViewModel);
            }
        }

        public ICommand ApplyCommand => _applyCommand;

       // Lower part of UI
        public ObservableCollection<EditRunConcentrationViewModel>  Runs { get; private set; }
        /// <summary>
        /// Returns a new list on every get, so callers can change it without affecting the stored
        /// choices.
        /// </summary>
        public List<ConcentrationUnitViewModel>                     ConcentrationUnitChoices => _concentrationUnitChoices.ToList();
        public ICustomSorter                                        CustomSort               { get; private set; }

        // GroupChooser
        public IEnumerable SourceRoots { get; private set; }

        public object SourceSelected
        {
            get => _sourceSelected;
            set
            {
                // Reference equality skips the command refresh when the chooser re-selects the
                // same object; any value that is not an IColumnSource throws an
                // InvalidCastException on the cast below.
                if (ReferenceEquals(_sourceSelected, value))
                {
                    return;
                }

                _sourceSelected = (IColumnSource)value;

                _addItemCommand.RaiseCanExecuteChanged();
            }
        }

        public IEnumerable TargetRoots => Columns;

        public object TargetSelected
        {
            get => _targetSelected;
            set
            {
                if (ReferenceEquals(_targetSelected, value))
                {
                    return;
                }

                _targetSelected = (VariableTableColumnViewModel)value;

                // Both delete commands depend on the selected target, so both are re-evaluated.
                _delItemCommand.RaiseCanExecuteChanged();
                _deleteUserDefinedCommand.RaiseCanExecuteChanged();
            }
        }

        public bool TargetAsList => true;
        public bool CanReorderTargets => false;
        public ICommand AddItemCommand => _addItemCommand;
        public ICommand DelItemCommand => _delItemCommand;
        public ICommand MoveItemUpCommand => null;
        public ICommand MoveItemDownCommand => null;

        public ICommand AddUserDefinedCommand { get; }
        public ICommand DeleteUserDefinedCommand => _deleteUserDefinedCommand;

        /// <summary>
        /// Recomputed from the model on each read, so VariableEdited must raise the change for
        /// bindings and the apply command to see it.
        /// </summary>
        public override bool HasChanges => _model.AnyChangesPerformed();

        public void VariableEdited()
        {
            RaisePropertyChanged(() => HasChanges);
            _applyCommand.RaiseCanExecuteChanged();
        }

        public bool IsAddUserDefinedVariableActive
        {
            get => _isAddUserDefinedVariableActive;
            set
            {
                if (value == _isAddUserDefinedVariableActive)
                {
                    return;
                }
                _isAddUserDefinedVariableActive = value;
                RaisePropertyChanged(() => IsAddUserDefinedVariableActive);
            }
        }

        // Initialization
        private void SetUpDefaultSorting()
        {
            // Every column gets a comparer bound to that column, which compares rows by that
            // column's cell in each row.
            CustomSort = new SequentialDataGridSorter(column => new ColumnComparer((VariableTableColumnViewModel)column));

            // Three ascending requests are issued in the order channel, cycle, run, which sets the
            // sequence the sequential sorter works with.
            CustomSort.SortRequested(_columnFactory.ChannelColumn, ListSortDirection.Ascending);
            CustomSort.SortRequested(_columnFactory.CycleColumn, ListSortDirection.Ascending);
            CustomSort.SortRequested(_columnFactory.RunColumn, ListSortDirection.Ascending);
        }

        private class ColumnComparer : IComparer
        {
            private readonly VariableTableColumnViewModel _column;

            public ColumnComparer(VariableTableColumnViewModel column) => _column = column;

            public int Compare(object a, object b)
            {
                var ca = _column.CellViewModel((VariableEditorRowViewModel)a);
                var cb = _column.CellViewModel((VariableEditorRowViewModel)b);

                // Numbers are compared as numbers only when both cells are numeric and both values
                // parse; for example 9 and 10 give 9 before 10, whereas a text comparison could
                // put 10 first.
                if (ca.IsNumeric && cb.IsNumeric && double.TryParse(ca.Value, out var da) && double.TryParse(cb.Value, out var db))
                {
                    return da.CompareTo(db);
                }

                // Fallback for text, or for numeric cells whose value does not parse, such as an
                // empty cell.
                return Common.Comparer.NaturalSortComparer.Default.Compare(ca.Value, cb.Value);
            }
        }

        private static ObservableCollection<VariableEditorRowViewModel> CreateRows(VariablesModel model)
        {
            return new ObservableCollection<VariableEditorRowViewModel>(model.AllEditCurveModels().Select(c => new VariableEditorRowViewModel(c)));
        }

        // Bottom bar
        private void ApplyChanges()
        {
            // With nothing changed the dialog is skipped and the tool closes straight away.
            if (_model.AnyChangesPerformed())
            {
                if (!WarnUserOfApplyConsequences())
                {
                    // Cancelling leaves the model untouched and also keeps the tool open, because
                    // the close request below is never reached.
                    return;
                }

                _model.ApplyChanges();
            }

            OnCloseRequested();
        }

        private bool WarnUserOfApplyConsequences()
        {
            var    message              = "Changes to variables will update or remove calculations in evaluation items.";
            var    applyChangesButton   = "_Apply changes";
            var    cancelChangesButton  = "_Cancel";

            // Cancel is the default button, and any response other than Yes, including closing the
            // box another way, is treated as a refusal.
            var response = _dialogService.ShowMessageBox(message,
                                                         new[]
                                                         {
                                                             new DialogCommandButtonViewModel(applyChangesButton, DialogResponse.Yes),
                                                             new DialogCommandButtonViewModel(cancelChangesButton, DialogResponse.Cancel, isDefault: true)
                                                         }, DialogImage.Warning);
            return response == DialogResponse.Yes;
        }

        private bool CanApplyChanges()
        {
            return HasChanges;
        }

        private bool CanAddColumn()
        {
            return _sourceSelected != null;
        }

        private void AddColumn()
        {
            if (_sourceSelected == null)
            {
                return;
            }
            // A source may stand for several columns, and each is added on its own so ones already
            // shown are skipped.
            foreach (var column in _sourceSelected.Columns)
            {
                AddColumn(column);
            }
        }

        private void AddColumn(VariableTableColumnViewModel column)
        {
            // Prevents a duplicate and an unnecessary save when the column is already shown.
            if (Columns.Contains(column))
            {
                return;
            }

            // Keeps the shown columns in the same relative order as all columns. For example, with
            // all columns A, B, C, D and shown A, D, adding C (index 2) is inserted before D
            // (index 3), giving A, C, D.
            var allColumns = AllColumns().ToList();
            var originalIndex = allColumns.IndexOf(column);
            for (var i = 0; i < Columns.Count; ++i)
            {
                if (allColumns.IndexOf(Columns[i]) > originalIndex)
                {
                    Columns.Insert(i, column);
                    SaveColumns();
                    return;
                }
            }

            // Reached when no shown column comes later in the full order, or when nothing is
            // shown, so the column goes to the end.
            Columns.Add(column);
            SaveColumns();
        }

        private bool CanDeleteColumn()
        {
            return TargetSelected != null;
        }

        private void DeleteColumn()
        {
            Columns.Remove(_targetSelected);
            SaveColumns();
        }

        private void SaveColumns()
        {
            // Saves the full list of shown columns in display order, not just the change.
            _model.SaveColumns(Columns.Select(CreateColumnSaveModel));
        }

        private static ColumnSaveModel CreateColumnSaveModel(VariableTableColumnViewModel columnViewModel)
        {
            return new ColumnSaveModel(columnViewModel.MajorHeadingText,
                                       columnViewModel.MinorHeadingText,
                                       columnViewModel.TypeAndIndexAndSubIndex,
                                       columnViewModel.MinorHeadingText,
                                       columnViewModel.Numeric);
        }

        public IEnumerable<VariableTableColumnViewModel> AllColumns()
        {
            // Flattens every column group in the source tree, shown or not, in group order; this
            // order is the reference for where AddColumn inserts.
            return SourceRoots.OfType<ColumnGroup>().SelectMany(g => g.Items);
        }

        public VariableTableColumnViewModel FindColumn(string columnName) => FindColumn(null, columnName);

        public VariableTableColumnViewModel FindColumn(string majorName, string minorName)
        {
            // Single throws if no column, or more than one column, matches the names.
            return AllColumns().Single(c => c.IsColumnNamed(majorName, minorName));
        }

        private void CreateColumns()
        {
            // SourceRoots must exist before AllColumns can enumerate anything, so this assignment
            // comes first.
            SourceRoots = _columnFactory.CreateGroups(Rows);

            // Cells for every column and row are created here, before any column is shown, so each
            // cell exists before the user can edit it.
            PreCreateAllCellsToPreventLostEdits(AllColumns());
            Columns = new ObservableCollection<VariableTableColumnViewModel>(AllColumns().Where(IsColumnShownAtStart));
            // Saves at once, so the model holds a column list even when the initial set came from
            // the defaults.
            SaveColumns();
        }

        private bool IsColumnShownAtStart(VariableTableColumnViewModel column)
        {
            // Once a column list has been saved, that choice wins over the default rule, even for
            // user-defined or varying columns.
            if (_model.IsColumnsSaved())
            {
                return _model.IsColumnShowed(column.MajorHeadingText, column.MinorHeadingText);
            }

            return ShouldBeShownAsDefault(column);
        }

        private bool ShouldBeShownAsDefault(VariableTableColumnViewModel column)
        {
            return IsUserDefined(column) || ValuesVaries(column);
        }

        private bool ValuesVaries(VariableTableColumnViewModel column)
        {
            // With zero or one row no variation is possible, so such a column is hidden by default
            // unless it is user-defined.
            if (Rows.Count <= 1)
            {
                return false;
            }
            // A null value counts as an empty string. For example, null in one row and an empty
            // string in another count as equal, so the column is not treated as varying.
            var firstValue = column.CellViewModel(Rows.First()).Value ?? "";
            return !Rows.All(r => Equals(firstValue, column.CellViewModel(r).Value ?? ""));
        }

        private static bool IsUserDefined(VariableTableColumnViewModel column)
        {
            return column is UserVariableColumnViewModel || column is AddedUserVariableColumnViewModel;
        }

        private void PreCreateAllCellsToPreventLostEdits(IEnumerable<VariableTableColumnViewModel> columns)
        {
            foreach (var column in columns)
            {
                PreCreateAllCellsToPreventLostEdits(column);
            }
        }

        private void PreCreateAllCellsToPreventLostEdits(VariableTableColumnViewModel column)
        {
            foreach (var row in Rows)
            {
                //Just create cell by calling value on it.
                var unused = column.CellViewModel(row);
            }
        }

        void IControlTypeChangeCallback.ControlChanged(Guid run, string solution)
        {
            // Every column of that type is notified, including columns that are not currently
            // shown.
            foreach (var column in AllColumns().OfType<SolutionWithControlColumnViewModel>())
            {
                column.ControlChanged(run, solution);
            }
        }

        private bool CanAddUserDefinedVariable()
        {
            // Builds the full option list on each query, so the command is enabled only while at
            // least one row has an injection type that allows user-defined variables.
            return CreateInjectOptions().Any();
        }

        private void AddUserDefinedVariable()
        {
            var options = CreateInjectOptions();
            // The dialog stays open until it raises RequestClosed; the handler below completes or
            // discards the add.
            AddUserDefinedDialogViewModel = new AddUserDefinedDialogViewModel(options);
            AddUserDefinedDialogViewModel.RequestClosed += AddUserDefinedDialogViewModelOnRequestClosed;
            IsAddUserDefinedVariableActive = true;
        }

        private void AddUserDefinedDialogViewModelOnRequestClosed(object sender, EventArgs eventArgs)
        {
            if (AddUserDefinedDialogViewModel.DialogResult)
            {
                // The name is trimmed, so leading or trailing spaces are not kept in the new
                // variable name.
                AddUserDefinedVariable(AddUserDefinedDialogViewModel.VariableName?.Trim(), AddUserDefinedDialogViewModel.VariableInject.Inject, AddUserDefinedDialogViewModel.IsNumeric);
            }
            // Unsubscribes so this dialog instance cannot trigger the handler again; each add
            // creates a new dialog and attaches a new handler.
            AddUserDefinedDialogViewModel.RequestClosed -= AddUserDefinedDialogViewModelOnRequestClosed;

            IsAddUserDefinedVariableActive = false;
        }

        private bool CanDeleteUserDefinedVariable()
        {
            return _targetSelected != null && _targetSelected.IsUserAddedColumn;
        }

        private void DeleteUserDefinedVariable()
        {
            var reed = _targetSelected;

            // The column is removed from the shown list, from every source group and from the
            // model before the shown list is saved, so it cannot be re-added from the chooser.
            Columns.Remove(reed);
            foreach (var group in SourceRoots.OfType<ColumnGroup>())
            {
                group.RemoveColumn(reed);
            }
            _model.DeleteUserDefinedVariable(reed.VariableModels());
            SaveColumns();
        }

        internal List<UserDefinedVariableInjectOption> CreateInjectOptions()
        {
            // Collects each distinct injection type and index across all rows whose type allows
            // user-defined variables, and makes one option for each, with its command name and the
            // names already in use for it.
            return Rows.SelectMany(c => c.InjectionModels)
                       .Where(inj => VariableEditHelper.InjectsWithUserDefinedVariables.Contains(inj.InjectionTypeAndIndexModel.InjectionType))
                       .Select(inj => inj.InjectionTypeAndIndexModel)
                       .Distinct()
                       .Select(inj => new UserDefinedVariableInjectOption(ColumnGroupFactory.CommandName(inj, Rows), inj, UsedVariableNames(inj)))
                       .ToList();
        }

        private List<string> UsedVariableNames(InjectionTypeAndIndexModel inj)
        {
            var groupName = ColumnGroupFactory.CommandName(inj, Rows);
            // Names already in use come from two places: variable keys already stored on matching
            // row injections, and user-added columns in the group with the same command name. The
            // Distinct below merges duplicates between them.
            var usedVariableNames = Rows.SelectMany(r => r.InjectionModels)
                                        .Where(i => inj.Equals(i.InjectionTypeAndIndexModel))
                                        .SelectMany(i => i.UserDefinedVariables)
                                        .Select(im => im.Key);
            var usedColumnNames = SourceRoots.OfType<ColumnGroup>()
                                             .Where(g => g.Name.Equals(groupName))
                                             .SelectMany(g => g.Items)
                                             .OfType<AddedUserVariableColumnViewModel>()
                                             .Select(i => i.MinorHeadingText);
            return usedVariableNames.Concat(usedColumnNames).Distinct().ToList();
        }

        public void AddUserDefinedVariable(string variableName, InjectionTypeAndIndexModel inject, bool numerical)
        {
            // The factory receives the current groups and rows, and the new column is then placed
            // through the same ordered insert used by the chooser.
            var column = _columnFactory.AddUserDefinedVariable(SourceRoots.OfType<ColumnGroup>().ToList(), Rows, variableName, inject, numerical);
            AddColumn(column);
            // Cells for the new column are created for every row right away, matching what
            // CreateColumns does for the initial columns.
            PreCreateAllCellsToPreventLostEdits(column);
            _model.SetToChanged();
        }

        private static IDynamicDataGridCellViewModel CreateCell(object column, object row)
        {
            return ((VariableTableColumnViewModel)column).CellViewModel((VariableEditorRowViewModel)row);
        }

        bool IGroupChooserViewModel.IsLocked => IsLocked;
        bool IGroupChooserViewModel.IsLockable => IsLockable;
    }
}
