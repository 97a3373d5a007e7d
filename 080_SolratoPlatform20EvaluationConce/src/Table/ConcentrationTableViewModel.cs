/*
 * Presents concentration curve points as a dynamic data grid. Rows are built once from every
 * group's control-sample, sample and calibration points, then filtered on whether excluded data is
 * shown. Columns are matched from the model's current column list against the injected source
 * roots plus a formula group built on each lookup. Selection flows both ways with the model's
 * table selection, whose SelectionChanged event is subscribed in the constructor and released in
 * Dispose. The sorter's order and the model's SortOrder are kept in step in both directions.
 * Exclusion and marker changes refresh only the affected cells, or rebuild the visible rows when
 * excluded data is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public class ConcentrationTableViewModel : ValidationBase, IDynamicTableViewModel, IGroupChooserViewModelColumnProvider
    {
        private readonly ConcentrationTableModel _model;
        private readonly IConcentrationTableViewModelCallback _callback;
        private readonly IMarkersGuiState _guiState;
        private readonly SequentialDataGridSorter _tableColumnSorters;
        private readonly IReadOnlyCollection<ColumnsGroupSourceViewModel> _sourceRoots;
        private readonly ICurvePointSourceDisplayNames _displayNames;
        /// <summary>
        /// Makes Dispose unsubscribe from the model's selection event at most once.
        /// </summary>
        private bool _disposed;

        public ObservableCollection<IDynamicRowViewModel> Rows { get; private set; }
        public ObservableCollection<IDynamicColumnViewModel> Columns { get; private set; }
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; }

        public ObservableCollection<object> SelectedTableItems
        {
            // Builds a new collection on every read, taking only visible rows whose curve is in
            // the model's selection, so selected curves that are filtered out never appear here.
            get
            {
                var selectedCurves = _model.SelectedCurves;
                return new ObservableCollection<object>(Rows.Cast<ConcentrationRowViewModel>().Where(r => selectedCurves.Contains(r.Point.Curve)));
            }
            set
            {
                // Hands the chosen rows' curves to the model, then re-raises the property so the
                // grid rereads the model's version of the selection.
                _model.SelectionFromTable(value.Cast<ConcentrationRowViewModel>().Select(r => r.Point.Curve));
                RaisePropertyChanged(() => SelectedTableItems);
            }
        }

        public ICustomSorter TableColumnSorters { get { return _tableColumnSorters; } }

        /// <summary>
        /// Rebuilt on every read; raising MenuItems is how callers force the grid to fetch fresh
        /// marker assignment items.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems { get { return TableMenuFactory.MarkerAssignmentAndCopyMenuItems(_model.MarkerAssignments); } }

        public bool IsScrollIntoViewOnSelection { get { return false; } }
        public bool IsColumnHeaderTextWrapped { get { return true; } }
        public bool RestoreHorizontalOffsetWhenIdle { get { return false; } }

        public IEnumerable<ConcentrationColumnViewModel> ConcentrationColumns { get { return Columns.Cast<ConcentrationColumnViewModel>(); } }

        public IEnumerable<ConcentrationColumnViewModel> AllConcentrationColumns { get { return AllSourceRoots().Cast<ColumnsGroupSourceViewModel>().SelectMany(g => g.Items, (g, i) => (ConcentrationColumnViewModel) i.Column); } }

        public List<ConcentrationRowViewModel> AllRows { get; }

        /// <summary>
        /// Copies the injected roots and appends a formula group built from the current model on
        /// each call, so formula columns added after construction can still be matched.
        /// </summary>
        private IReadOnlyCollection<ColumnsGroupSourceViewModel> AllSourceRoots()
        {
            var sourceRoots = _sourceRoots.ToList();
            sourceRoots.Add(ConcentrationSourceRootFactory.CreateFormulaColumnGroup(_model, _displayNames));
            return sourceRoots.AsReadOnly();
        }

        /// <summary>
        /// Holds a deferred query over AllRows that is re-evaluated on each enumeration against the
        /// current GUI state; Rows keeps a snapshot of it.
        /// </summary>
        public IEnumerable<ConcentrationRowViewModel> VisibleRows { get; private set; }

        public ICommand ApplyDefaultSortingCommand { get { return new DelegateCommand(ApplyDefaultSorting); } }
        public ICommand SortOnSelectedCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    // Copies the current selection into a list before handing it to the sorter.
                    _tableColumnSorters.SortOnSelection(new List<object>(SelectedTableItems));
                });
            }
        }

        public TableSelectionMode SelectionMode { get { return TableSelectionMode.NormalMultiSelect; } }

        public ConcentrationTableViewModel(ConcentrationTableModel model, IEnumerable<ConcentrationGroupModel> groups, IMarkersGuiState guiState, IReadOnlyCollection<ColumnsGroupSourceViewModel> sourceRoots, IConcentrationTableViewModelCallback callback, ICurvePointSourceDisplayNames displayNames)
        {
            _model = model;
            _guiState = guiState;
            _sourceRoots = sourceRoots;
            _callback = callback;
            _displayNames = displayNames;
            // AllRows is only filled here, so the row set is fixed for the life of this view model
            // and only its visibility changes.
            AllRows = groups.SelectMany(RowsForGroup).ToList();
            VisibleRows = AllRows.Where(IsRowVisible);
            Rows = new ObservableCollection<IDynamicRowViewModel>(VisibleRows);
            var columns = model.CurrentColumns.Select(FindColumn);
            Columns = new ObservableCollection<IDynamicColumnViewModel>(columns);

            RowColumnMapping = new DynamicDataGridMappedValueHandler((c, r) => MapCell((ConcentrationColumnViewModel) c, (ConcentrationRowViewModel) r));
            // The sorter is created after Rows and Columns exist because applying the model's
            // order needs FindColumn.
            _tableColumnSorters = CreateColumnSorting();
            model.TableSelection.SelectionChanged += UpdateSelection;
        }

        public void ExcludedDataVisibleChanged()
        {
            UpdateVisibleRows();
        }

        private void UpdateVisibleRows()
        {
            VisibleRows = AllRows.Where(IsRowVisible);
            Rows = new ObservableCollection<IDynamicRowViewModel>(VisibleRows);
            RaisePropertyChanged(() => Rows);
            _tableColumnSorters.SortingUpdated();
            RaisePropertyChanged(() => MenuItems);
        }

        private bool IsRowVisible(ConcentrationRowViewModel r)
        {
            return _guiState.IsExcludedDataShown || r.Point.Curve.Markers.Included;
        }

        private void UpdateSelection(object sender, CurveSetChangedEventArgs e)
        {
            RaisePropertyChanged(() => SelectedTableItems);
            RaisePropertyChanged(() => MenuItems);
        }

        public void UpdateColumns()
        {
            Columns = new ObservableCollection<IDynamicColumnViewModel>(_model.CurrentColumns.Select(FindColumn));
            RaisePropertyChanged(()=>Columns);
            // Model-to-view direction; UpdateColumnModel is the reverse.
            ColumnsChanged();
        }

        private static IEnumerable<ConcentrationRowViewModel> RowsForGroup(ConcentrationGroupModel group)
        {
            // Row order is control samples, then samples, then every calibration curve's points,
            // including excluded points in each.
            return group.IncludedAndExcludedControlSamplePoints
                .Concat(group.IncludedAndExcludedSamplePoints)
                .Concat(group.CalibrationCurves.SelectMany(c => c.IncludedAndExcludedCalibrationPoints))
                .Select(p => new ConcentrationRowViewModel(p));
        }

        private SequentialDataGridSorter CreateColumnSorting()
        {
            // Its SortOrderChanged handler is attached only after the model's order is applied.
            // Initial sort requests therefore never write back to the model, and they never run
            // before _tableColumnSorters is assigned.
            var sorter = new SequentialDataGridSorter(FindRowComparer);
            ApplyModelSortOrder(sorter);
            sorter.SortOrderChanged += HandleSortOrderChanged;
            return sorter;
        }

        private void HandleSortOrderChanged(object sender, EventArgs e)
        {
            // Sorter entries that do not resolve to a concentration column are dropped rather than
            // stored as nulls.
            _model.SortOrder = _tableColumnSorters.SortOrder.Select(TableSorting).Where(c => c != null).ToList();
        }

        private static TableSorting TableSorting(SortedColumn sort)
        {
            // An InvertedComparer wrapping column X gives TableSorting(X.Model, true), while X
            // itself gives TableSorting(X.Model, false); any other comparer gives null.
            var sortKey = sort.Comparer;
            var inverted = sortKey as InvertedComparer;
            var isInverted = inverted != null;

            var key = (isInverted ? inverted.Comparer : sortKey) as ConcentrationColumnViewModel;
            if (key != null)
            {
                return new TableSorting(key.Model, isInverted);
            }

            return null;
        }

        private void ApplyDefaultSorting()
        {
            // Resets the model first so the sorter is rebuilt from the model's default order.
            _model.ApplyDefaultSortOrder();
            ApplyModelSortOrder(_tableColumnSorters);
        }

        private void ApplyModelSortOrder(SequentialDataGridSorter sorter)
        {
            // Clears the sorter, then issues requests from the model's last sort entry back to its
            // first. Entries whose column can no longer be found are skipped.
            sorter.SortOrder.Clear();
            foreach (var sort in _model.SortOrder.Reverse())
            {
                var column = FindColumn(sort.Source);
                if (column != null)
                {
                    sorter.SortRequested(column, sort.Inverted ? ListSortDirection.Descending : ListSortDirection.Ascending);
                }
            }
        }

        private ConcentrationColumnViewModel FindRowComparer(object o)
        {
            // Maps the column the sorter hands over back to the matching instance from the source
            // roots, compared by RepresentsSameColumn rather than by reference.
            return FindColumn(((ConcentrationColumnViewModel)o).Model);
        }

        private ConcentrationColumnViewModel FindColumn(CurveSourceColumnModel model)
        {
            // Rebuilds the source roots on every call and returns the first matching column, or
            // null when none matches.
            return AllSourceRoots().Cast<ColumnsGroupSourceViewModel>().SelectMany(g => g.Items, (g, i) => (ConcentrationColumnViewModel) i.Column)
                .FirstOrDefault(i => model.RepresentsSameColumn(i.Model));
        }

        private static IDynamicDataGridCellViewModel MapCell(ConcentrationColumnViewModel column, ConcentrationRowViewModel row)
        {
            return new DefaultDataGridCellViewModel(column.CellFor(row), false);
        }

        internal void UpdateTableSecondarySelection(IReadOnlyCollection<ConcentrationThumbnailGroupModel> selectedGroups)
        {
            // Only rows currently visible receive the secondary selection.
            foreach (var viewModel in Rows.Cast<ConcentrationRowViewModel>())
            {
                viewModel.Selected(selectedGroups);
            }
        }

        public void UpdateColumnModel()
        {
            // Writes the displayed column order back into the model, then tells the callback the
            // columns changed.
            _model.UpdateColumnsFromViewModel(Columns.Cast<ConcentrationColumnViewModel>().Select(c => c.Model).ToList());

            ColumnsChanged();
        }

        private void ColumnsChanged()
        {
            _callback.ColumnsChanged();
        }

        public bool DoColumnCaptionExist(string caption)
        {
            return _model.AnyFormulasWithName(caption);
        }

        public bool CanDeleteColumn(IDynamicColumnViewModel columnViewModel)
        {
            // Formula columns report that they cannot be deleted; every other source can be.
            return !(((ConcentrationColumnViewModel) columnViewModel).Model.Source is FormulaPointSource);
        }

        public void ExcludeUpdated()
        {
            // When excluded data is shown, the row set is unchanged, so only the Excluded column's
            // cells and the custom-group columns are refreshed. Otherwise hiding or showing points
            // changes the rows, and they are rebuilt.
            if (_guiState.IsExcludedDataShown)
            {
                UpdateColumnCells(GeneralVariableType.Excluded);
                UpdateConcentrationColumnCells();
            }
            else
            {
                UpdateVisibleRows();
            }

            RaisePropertyChanged(() => MenuItems);
        }

        public void MarkersUpdated()
        {
            // Only the Markers column's cells change; rows stay as they are.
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

        private void UpdateConcentrationColumnCells()
        {
            foreach (var column in FindConcentrationColumns())
            {
                UpdateColumnCells(column);
            }
        }

        private ConcentrationColumnViewModel FindColumn(GeneralVariableType columnType)
        {
            // Searches only the displayed columns, so a column type that is not shown is skipped,
            // and the first match wins.
            return Columns.Cast<ConcentrationColumnViewModel>().FirstOrDefault(c => c.Model.Source is GeneralVariableSource && ((GeneralVariableSource) c.Model.Source).ColumnType == columnType);
        }

        private IEnumerable<ConcentrationColumnViewModel> FindConcentrationColumns()
        {
            // Custom-group columns are the ones refreshed as concentration values after an
            // exclusion change.
            return Columns.Cast<ConcentrationColumnViewModel>().Where(c => c.Model.ColumnGroup == ColumnGroupType.Custom);
        }

        private void UpdateColumnCells(ConcentrationColumnViewModel column)
        {
            foreach (IDynamicRowViewModel row in Rows)
            {
                (RowColumnMapping.ReturnIfExist(column, row) as DefaultDataGridCellViewModel)?.OnValueChanged();
            }
        }
        /// <summary>
        /// The event is unsubscribed only on explicit disposal and only once, and the base Dispose
        /// is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _model.TableSelection.SelectionChanged -= UpdateSelection;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
