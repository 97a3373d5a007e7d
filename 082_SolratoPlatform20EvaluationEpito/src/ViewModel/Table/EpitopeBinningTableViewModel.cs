/*
 * Shows epitope-binning curves as rows of a dynamic data grid and keeps row visibility, cell
 * values, selection, the column set and the multi-column sort order in step with a shared
 * EpitopeBinningTableModel. Change notices arrive through triggers registered on a child updater.
 * The refreshes they cause, and row replacement through UpdateAllRows, run through an
 * UpdatePauser, so callers can suspend and resume them around bulk work. Selection, sort order and
 * column layout are written back to the model. Column view models are found again from model
 * columns by matching against the group sources plus a formula group that is requested on each
 * lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Resources.AttachedProperties;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Table
{
    public class EpitopeBinningTableViewModel : ValidationBase, IDynamicTableViewModel, IGroupChooserViewModelColumnProvider
    {
        private readonly IUpdateModule _updater;
        private readonly EpitopeBinningTableModel _model;
        private readonly IMarkersGuiState _guiState;
        private readonly SequentialDataGridSorter _tableColumnSorters;
        private readonly IReadOnlyCollection<ColumnsGroupSourceViewModel> _sourceRoots;
        private readonly string _concentrationUnit;
        private readonly EpitopeBinningHeadingVisibilityProvider _visibilityProvider;
        /// <summary>
        /// Trigger-driven refreshes, UpdateEpitopeBinningColumns, ExcludedDataVisibleChanged and
        /// UpdateAllRows all pass through this pauser, so SuspendTableUpdates and
        /// ResumeTableUpdates govern them; UpdateColumnModel and ShowSubtractedCurvesColumn do not.
        /// </summary>
        private readonly UpdatePauser Pauser = new UpdatePauser();
        private bool _disposed;

        public ObservableCollection<IDynamicRowViewModel> Rows { get; private set; }
        public ObservableCollection<IDynamicColumnViewModel> Columns { get; }
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        /// <summary>
        /// Each read builds a new collection holding only the rows currently in Rows whose curve
        /// the model reports as selected, so a selected curve that is filtered out is not returned.
        /// The setter hands the curves to the model and then raises the change so the grid re-reads
        /// this filtered set.
        /// </summary>
        public ObservableCollection<object> SelectedTableItems
        {
            get
            {
                var selectedCurves = _model.SelectedCurves;
                return new ObservableCollection<object>(Rows.Cast<EpitopeBinningRowViewModel>()
                    .Where(r => selectedCurves.Contains(r.Curve)));
            }
            set
            {
                _model.SelectionFromTable(value.Cast<EpitopeBinningRowViewModel>()
                    .Select(r => r.Curve));
                RaisePropertyChanged(() => SelectedTableItems);
            }
        }

        public ICustomSorter TableColumnSorters => _tableColumnSorters;

        public List<IMenuItemViewModel> MenuItems => TableMenuFactory.MarkerAssignmentAndCopyMenuItems(_model.MarkerAssignments);

        public bool IsScrollIntoViewOnSelection => false;

        public bool IsColumnHeaderTextWrapped => true;

        public bool RestoreHorizontalOffsetWhenIdle => false;

        public IReadOnlyCollection<EpitopeBinningRowViewModel> AllRows { get; private set; }
        public IEnumerable<EpitopeBinningRowViewModel> VisibleRows { get; private set; }

        /// <summary>
        /// A new command instance is created on every property read.
        /// </summary>
        public ICommand ApplyDefaultSortingCommand => new DelegateCommand(ApplyDefaultSorting);

        /// <summary>
        /// The selection is copied into a list at execution time, before the sorter uses it.
        /// </summary>
        public ICommand SortOnSelectedCommand => new DelegateCommand(() =>
            _tableColumnSorters.SortOnSelection(new List<object>(SelectedTableItems)));

        public TableSelectionMode SelectionMode { get; set; }

        /// <summary>
        /// Every item in every group must carry an EpitopeBinningColumnViewModel, or the cast
        /// throws. AllSourceRoots is called again on each enumeration.
        /// </summary>
        public IEnumerable<EpitopeBinningColumnViewModel> AllColumnViewModels =>
            AllSourceRoots().SelectMany(g => g.Items).Select(i => (EpitopeBinningColumnViewModel) i.Column);

        /// <summary>
        /// The formula column group is requested from the factory on every call and appended after
        /// the fixed source roots. Working on a copy leaves _sourceRoots itself unchanged.
        /// </summary>
        private IReadOnlyCollection<ColumnsGroupSourceViewModel> AllSourceRoots()
        {
            var list = _sourceRoots.ToList();
            list.Add(EpitopeBinningSourceRootFactory.CreateFormulaColumnGroup(
                _model, _concentrationUnit, _visibilityProvider));
            return list.AsReadOnly();
        }


        public EpitopeBinningTableViewModel(IUpdateModule updater,
            EpitopeBinningTableModel model,
            IReadOnlyCollection<EpitopeBinningRowViewModel> allRows,
            IMarkersGuiState guiState,
            IReadOnlyCollection<ColumnsGroupSourceViewModel> sourceRoots,
            string concentrationUnit,
            EpitopeBinningHeadingVisibilityProvider visibilityProvider)
        {
            // The null-conditional calls below cover CreateChild returning null. The updater
            // argument itself must not be null.
            _updater = updater.CreateChild("TableUpdater");
            // Both exclusion triggers, applied or not, lead to the same CurveExcluded refresh.
            _updater?.RegisterUpdateDependency(
                new[] { UpdateTriggers.EpitopeBinningCurveExcluded, UpdateTriggers.EpitopeBinningCurveExcludedNotApplied },
                new Updater(() => RunAction(CurveExcluded)), Enumerable.Empty<Trigger>());
            _updater?.RegisterUpdateDependency(
                new[] { UpdateTriggers.EpitopeBinningCurveMarkersChanged },
                new Updater(() => RunAction(CurveMarkersChanged)), Enumerable.Empty<Trigger>());
            _updater?.RegisterUpdateDependency(
                new[] { UpdateTriggers.HeatMapAndTableSelectionChanged },
                new Updater(() => RunAction(UpdateSelection)), Enumerable.Empty<Trigger>());
            _model = model;
            _guiState = guiState;
            _sourceRoots = sourceRoots;
            _concentrationUnit = concentrationUnit;
            _visibilityProvider = visibilityProvider;
            SelectionMode = TableSelectionMode.NormalMultiSelect;
            AllRows = allRows;
            // VisibleRows is a deferred query, so it re-reads _guiState each time it is
            // enumerated. Rows holds a snapshot taken now.
            VisibleRows = AllRows.Where(IsRowVisible);
            Rows = new ObservableCollection<IDynamicRowViewModel>(VisibleRows);
            var allColumns = _model.CurrentColumns.Select(FindColumn);
            Columns = new ObservableCollection<IDynamicColumnViewModel>(allColumns);
            // Subscribing after the initial fill means building the column list raises no
            // heading-visibility updates.
            Columns.CollectionChanged += ColumnsOnCollectionChanged;
            RowColumnMapping = new DynamicDataGridMappedValueHandler(
                (c, r) => MapCell((EpitopeBinningColumnViewModel)c, (EpitopeBinningRowViewModel)r));
            // The sorter is built last because ApplyModelSortOrder resolves columns through
            // _model, _sourceRoots and the formula group, which are all assigned above.
            _tableColumnSorters = CreateColumnSorting();
        }

        public void ExcludedDataVisibleChanged()
        {
            RunAction(UpdateVisibleRows);
        }

        public void UpdateAllRows(IReadOnlyCollection<EpitopeBinningRowViewModel> allRows)
        {
            Pauser.Run(UpdateAllRowsInternal, allRows);
        }

        private void UpdateAllRowsInternal(IReadOnlyCollection<EpitopeBinningRowViewModel> allRows)
        {
            AllRows = allRows;
            UpdateVisibleRows();
            // The selection is raised again because its getter filters against the newly built
            // Rows.
            RaisePropertyChanged(() => SelectedTableItems);
        }

        public void SuspendTableUpdates()
        {
            Pauser.SuspendUpdates();
        }

        public void ResumeTableUpdates()
        {
            Pauser.ResumeUpdates();
        }

        private void RunAction(Action action)
        {
            Pauser.Run(action);
        }

        /// <summary>
        /// Rows is replaced rather than mutated, so a property change for Rows is raised
        /// explicitly. The sorter is then told to re-sort the new instance, and the menu items are
        /// refreshed.
        /// </summary>
        private void UpdateVisibleRows()
        {
            VisibleRows = AllRows.Where(IsRowVisible);
            Rows = new ObservableCollection<IDynamicRowViewModel>(VisibleRows);
            RaisePropertyChanged(() => Rows);
            _tableColumnSorters.SortingUpdated();
            RaisePropertyChanged(() => MenuItems);
        }

        /// <summary>
        /// For example, with excluded data hidden, a row whose curve markers are not Included is
        /// dropped; with excluded data shown, every row stays.
        /// </summary>
        private bool IsRowVisible(EpitopeBinningRowViewModel r) => _guiState.IsExcludedDataShown || r.Curve.Markers.Included;

        private void UpdateSelection()
        {
            RaisePropertyChanged(() => SelectedTableItems);
            RaisePropertyChanged(() => MenuItems);
        }

        private SequentialDataGridSorter CreateColumnSorting()
        {
            // Column objects handed to the sorter are mapped back to this table's column view
            // models through FindRowComparer.
            var sorter = new SequentialDataGridSorter(FindRowComparer);
            ApplyModelSortOrder(sorter);
            // The handler is attached after the model order has been applied, so applying the
            // initial order does not write back into the model.
            sorter.SortOrderChanged += HandleSortOrderChanged;
            return sorter;
        }

        private void HandleSortOrderChanged(object sender, EventArgs e)
        {
            // The grid's sort chain is translated into model sortings. Entries whose comparer is
            // not a column of this table become null and are dropped.
            _model.SortOrder = _tableColumnSorters.SortOrder.Select(TableSorting)
                .Where(c => c != null)
                .ToList();
        }

        /// <summary>
        /// A descending sort appears as an InvertedComparer wrapping the column, so the column is
        /// unwrapped and Inverted is set to true. An ascending sort uses the column directly. Any
        /// other comparer yields null.
        /// </summary>
        private static TableSorting TableSorting(SortedColumn sort)
        {
            var comparer = sort.Comparer;
            var ic = comparer as InvertedComparer;
            var isInverted = ic != null;
            var value = (isInverted ? ic.Comparer : comparer) as EpitopeBinningColumnViewModel;
            if (value == null)
            {
                return null;
            }

            return new TableSorting(value.Model, isInverted);
        }

        private void ApplyDefaultSorting()
        {
            _model.ApplyDefaultSortOrder();
            ApplyModelSortOrder(_tableColumnSorters);
        }
        /// <summary>
        /// The sorter's order is cleared and rebuilt by one SortRequested call per model sorting,
        /// taken in reverse model order. Sortings whose source no longer resolves to a column are
        /// skipped. Enumerable.Reverse buffers the model list before the loop runs.
        /// </summary>
        private void ApplyModelSortOrder(SequentialDataGridSorter sorter)
        {
            sorter.SortOrder.Clear();
            foreach (var tableSorting in _model.SortOrder.Reverse())
            {
                var column = FindColumn(tableSorting.Source);
                if (column != null)
                {
                    sorter.SortRequested(column, tableSorting.Inverted ? ListSortDirection.Descending : ListSortDirection.Ascending);
                }
            }
        }

        /// <summary>
        /// The cast throws if the sorter passes anything other than an
        /// EpitopeBinningColumnViewModel. The result is null if no column represents the same
        /// model.
        /// </summary>
        private EpitopeBinningColumnViewModel FindRowComparer(object o) => FindColumn(((EpitopeBinningColumnViewModel)o).Model);

        public bool DoColumnCaptionExist(string caption)
        {
            return _model.AnyFormulasWithName(caption);
        }

        /// <summary>
        /// Returns false for columns whose source is a FormulaPointSource and true for every other
        /// column.
        /// </summary>
        public bool CanDeleteColumn(IDynamicColumnViewModel columnViewModel)
        {
            return !(((EpitopeBinningColumnViewModel) columnViewModel).Model.Source is
                Solrato.Platform20.Evaluation.EvaluationManagement
                .ColumnCalculator.Models.FormulaPointSource);
        }

        /// <summary>
        /// The first match by RepresentsSameColumn wins, and null is returned when none matches.
        /// Model columns are compared by meaning rather than by reference.
        /// </summary>
        private EpitopeBinningColumnViewModel FindColumn(CurveSourceColumnModel model)
        {
            return AllColumnViewModels.FirstOrDefault(i => model.RepresentsSameColumn(i.Model));
        }

        private static IDynamicDataGridCellViewModel MapCell(EpitopeBinningColumnViewModel column, EpitopeBinningRowViewModel row)
        {
            return new DefaultDataGridCellViewModel(column.CellFor(row), false);
        }

        /// <summary>
        /// The model takes the displayed column order as shown, then dependents are notified
        /// through the TableColumnSelectionChanged trigger.
        /// </summary>
        public void UpdateColumnModel()
        {
            _model.UpdateColumnsFromViewModel(Columns.Cast<EpitopeBinningColumnViewModel>()
                .Select(c => c.Model).ToList());
            _updater?.Trigger(
                UpdateTriggers.TableColumnSelectionChanged);
        }

        /// <summary>
        /// When excluded data is shown, no row appears or disappears, so only the Excluded column
        /// and the Custom-group columns need their cells refreshed. Otherwise rows must be filtered
        /// again.
        /// </summary>
        private void CurveExcluded()
        {
            if (_guiState.IsExcludedDataShown)
            {
                UpdateColumnCells(GeneralVariableType.Excluded);
                UpdateEpitopeBinningColumnCells();
            }
            else
            {
                UpdateVisibleRows();
            }
        }

        private void CurveMarkersChanged()
        {
            RunAction(UpdateAfterCurveMarkersChanged);
        }
        public void UpdateEpitopeBinningColumns()
        {
            RunAction(UpdateEpitopeBinningColumnCells);
        }

        internal void ShowSubtractedCurvesColumn()
        {
            AddSubtractedCurvesColumn();
        }

        private void AddSubtractedCurvesColumn()
        {
            // Only the fixed source roots are searched, the type must match exactly, and First
            // throws if no subtraction column exists.
            var column = _sourceRoots.SelectMany(g => g.Items)
                .Select(i => (EpitopeBinningColumnViewModel)i.Column)
                .First(i => i.Model.Source.GetType() == typeof(
                                Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource.
                                    SubtractionCurvePointSource));
            // The Contains guard keeps the column from being added twice. Adding it raises
            // CollectionChanged and then writes the new layout to the model.
            if (!Columns.Contains(column))
            {
                Columns.Add(column);
                UpdateColumnModel();
            }
        }

        private void UpdateAfterCurveMarkersChanged()
        {
            UpdateColumnCells(GeneralVariableType.Markers);
            RaisePropertyChanged(() => MenuItems);
        }

        private void UpdateColumnCells(GeneralVariableType columnType)
        {
            var column = FindColumn(columnType);
            if (column != null)
            {
                UpdateColumnCells(column);
            }
        }

        private void UpdateEpitopeBinningColumnCells()
        {
            foreach (var column in FindEpitopeBinningColumns())
            {
                UpdateColumnCells(column);
            }
        }

        /// <summary>
        /// Only displayed columns are searched, so a hidden column of this type is not refreshed.
        /// Columns without a model or with another source type never match.
        /// </summary>
        private EpitopeBinningColumnViewModel FindColumn(GeneralVariableType columnType)
        {
            return Columns.Cast<EpitopeBinningColumnViewModel>()
                    .FirstOrDefault(c => (c.Model?.Source as GeneralVariableSource)?.ColumnType == columnType);
        }

        private IEnumerable<EpitopeBinningColumnViewModel> FindEpitopeBinningColumns()
        {
            return Columns.Cast<EpitopeBinningColumnViewModel>()
                    .Where(c => c.Model.ColumnGroup == ColumnGroupType.Custom);
        }
        /// <summary>
        /// Only cells the mapping returns that are DefaultDataGridCellViewModel instances are
        /// notified, and only for rows currently in Rows.
        /// </summary>
        private void UpdateColumnCells(EpitopeBinningColumnViewModel column)
        {
            foreach (var row in Rows)
            {
                if (RowColumnMapping.ReturnIfExist(column, row) is DefaultDataGridCellViewModel cell)
                {
                    cell.OnValueChanged();
                }
            }
        }

        /// <summary>
        /// Any change to the column list, whatever its kind, makes every displayed column re-raise
        /// its major-heading visibility.
        /// </summary>
        private void ColumnsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in Columns.Cast<EpitopeBinningColumnViewModel>())
            {
                column.RaiseIsMajorHeadingVisibleChanged();
            }
        }

        /// <summary>
        /// Unsubscribing and disposing the child updater happen once, guarded by _disposed. The
        /// base Dispose is still called on every invocation.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Columns.CollectionChanged -= ColumnsOnCollectionChanged;
                    _updater?.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
