/*
 * Shows a set of curves as a data grid, with one row per curve model and one column per curve
 * point source, and keeps the grid and its backing table model in step. Rows come from the model's
 * selectable curves and are filtered by whether excluded data is shown. Columns are rebuilt from
 * the model's current columns, and the source groups list the columns that can still be added.
 * Selection flows both ways: the view sets SelectedTableItems, which pushes into the curve
 * selection, and selection events from the curves replace SelectedTableItems. Sort order and
 * column edits are written back to the model, and Dispose removes the event handlers the
 * constructor attached.
 */
#pragma warning disable SA1402 // FileMayOnlyContainASingleType
#pragma warning disable SA1649 // FileNameMustMatchTypeName
#pragma warning disable CS1591 // missing XML docs
namespace Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Input;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
    using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
    using Solrato.Platform20.Common.Resources.DataGridSorting;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
    using Solrato.Platform20.Evaluation.SensorgramBusiness.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

    /// <summary>
    /// Rows are ICurveModel instances; each cell is built by CellViewModelProvider from a column
    /// view model and a row, and the IColumnCalculator members let the column calculator query and
    /// change the formula columns.
    /// </summary>
    public sealed class SensorgramTableViewModel : TableViewModelBase<ICurveModel>, IColumnCalculator, IDisposable
    {
        private readonly SensorgramTableModel _model;
        private readonly CurveFilterModel _curveFilterModel;
        private readonly ICurvePointSourceDisplayNames _displayNames;
        /// <summary>
        /// Taken from the model's TableSelection; it supplies the rows and holds the selection that
        /// SelectedTableItems mirrors.
        /// </summary>
        private readonly SelectableCurves _curves;
        private readonly CurveMarkerAssignmentModel _markers;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;

        /// <summary>
        /// Seeded in the constructor from the current curve selection; the setter replaces the
        /// whole collection rather than changing it in place.
        /// </summary>
        private ObservableCollection<object> _selectedItems;

        /// <summary>
        /// Makes Dispose run only once, so handlers are not detached twice and the marker
        /// assignment view model is not disposed twice.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Does the column caption exist.
        /// </summary>
        /// <param name="caption">The caption.</param>
        /// <returns>True if it does.</returns>
        public bool DoColumnCaptionExist(string caption)
        {
            // Answers through the model's formula columns, so only calculated columns are checked
            // against the caption.
            return _model.AnyFormulasWithName(caption);
        }

        /// <summary>
        /// Gets the apply default sorting command.
        /// </summary>
        public ICommand ApplyDefaultSortingCommand => new DelegateCommand(ApplyDefaultSorting);

        /// <summary>
        /// Assigned once in the constructor; its SortOrderChanged event is attached in
        /// CreateColumnsSorting and detached in Dispose.
        /// </summary>
        public SequentialDataGridSorter TableColumnSorters { get; private set; }

        public MarkerAssignmentViewModel MarkerAssignmentViewModel { get; }

        /// <summary>
        /// A new list is built from _markers on every read, which is why a property change for
        /// MenuItems is raised after selection or cell updates.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems => TableMenuFactory.MarkerAssignmentAndCopyMenuItems(_markers);

        public int SelectedTableSettingTab { get; set; }

        public bool IsTableSettingsExpanded { get; set; }

        public ColumnCalculatorTableViewModel ColumnCalculatorTableViewModel { get; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View sets value")]
        // Since this is coming from the gui, we know that the viewmodel type will always support the ICurveModel interface.
        public ObservableCollection<object> SelectedTableItems
        {
            get
            {
                return _selectedItems;
            }

            set
            {
                // SequenceEqual compares item by item in order, so the same items in a different
                // order still count as a change.
                if (_selectedItems.SequenceEqual(value))
                {
                    // This is a massive important hack. We have these issues that the UI is slow to respond cqorrectly to large changes, so we
                    // need to avoid making them if don't actually help to solve the problem. In this case if we replace a large selection with
                    // a selection deep inside it the UI gets the selection correctly (so sort order is maintained, but the wrong items appear
                    // highlighted).
                    return;
                }

                _selectedItems = value;

                // Only items that are ICurveModel reach the curve selection; any other objects in
                // the collection are ignored.
                _curves.SetSelected(_selectedItems.OfType<ICurveModel>());

                RaisePropertyChanged(() => MenuItems);
                RaisePropertyChanged(() => SelectedTableItems);

                // Called last so the marker assignment panel sees the new selection already stored
                // in _curves.
                MarkerAssignmentViewModel.UpdateSelectionChanged();
            }
        }

        private static IMappedValueContainer CellViewModelProvider(object columnViewModel, object rowViewModel)
        {
            // The casts expect column view models of type CurvePointSourceTableColumnViewModel and
            // rows of type ICurveModel; any other type throws InvalidCastException.
            return new SensorgramTableCellViewModel((CurvePointSourceTableColumnViewModel)columnViewModel, (ICurveModel)rowViewModel);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SensorgramTableViewModel"/> class.
        /// </summary>
        public SensorgramTableViewModel(
            SensorgramTableModel sensorgramTableModel,
            CurveFilterModel curveFilterModel,
            CurveMarkerAssignmentModel sampleChartMarkerAssignmentModel,
            IShowHideMarkersCallback showHideMarkersCallback,
            IGxPFeature gxPFeature,
            ICurvePointSourceDisplayNames displayNames,
            SequentialDataGridSorter sorter,
            ColumnCalculatorTableViewModel columnCalculatorTableViewModel)
            : base(CellViewModelProvider, gxPFeature)
        {
            _model = sensorgramTableModel;
            _curves = sensorgramTableModel.TableSelection;
            _curveFilterModel = curveFilterModel;
            _markers = sampleChartMarkerAssignmentModel;
            _showHideMarkersCallback = showHideMarkersCallback;
            _displayNames = displayNames;
            ColumnCalculatorTableViewModel = columnCalculatorTableViewModel;
            this.TableColumnSorters = sorter;
            // The marker assignment view model is created with Visibility.Collapsed and shares the
            // marker model and callback with this table.
            MarkerAssignmentViewModel = new MarkerAssignmentViewModel(_markers, showHideMarkersCallback, gxPFeature, Visibility.Collapsed);

            // Sorting is set up before rows because UpdateRows calls SortingUpdated on the sorter,
            // which should already hold the model's order; columns and source groups follow the
            // rows.
            this.CreateColumnsSorting();

            this.UpdateRows();
            this.CreateColumnsFromModel();
            this.CreateColumnSourceGroups();

            _curves.ValuesChanged += HandleTableDataChanged;
            _curves.SelectionChanged += HandleUnderlyingSelectionChanged;

            // Assigned to the field, not the property, so the starting selection is not pushed
            // back into the curves.
            _selectedItems = new ObservableCollection<object>(_curves.Selected);
        }

        public void AddCalculatedColumn(object formulaColumn)
        {
            // The argument is cast with as, stored in the model as a formula column, then passed
            // through AddColumns, which filters it and calls ColumnsChanged.
            var f = formulaColumn as FormulaPointSource;
            _model.AddFormulaColumn(f);
            AddColumns(new List<ICurvePointSource> { f });
        }

        public void RenameCalculatedColumn(object formulaColumn)
        {
            // Columns is left as it is; ColumnsChanged only rewrites the model's column list from
            // the current grid columns.
            ColumnsChanged();
        }

        protected override void TargetSelectionChanged()
        {
            ColumnCalculatorTableViewModel.TargetSelectionChanged();
        }

        void IColumnCalculator.DeleteColumn()
        {
            // Explicit interface member that forwards to the base class DeleteColumn.
            DeleteColumn();
        }

        private void CreateColumnsSorting()
        {
            ApplySortingFromModel();
            // The model's order is applied before the handler is attached, so the SortRequested
            // calls made during construction do not write back into the model.
            TableColumnSorters.SortOrderChanged += HandleSortOrderChanged;
        }

        private void CreateColumnsFromModel()
        {
            // Each model column is wrapped in a new column view model built from its Source and
            // the shared display names.
            SetColumns(_model.CurrentColumns.Select(c => new CurvePointSourceTableColumnViewModel(c.Source, _displayNames)).ToList());
        }

        private void CreateColumnSourceGroups()
        {
            var curves = _curveFilterModel.FilteredCurves.ToList();

            // Report point keys are gathered across all filtered curves and deduplicated, so each
            // key gives one column in each of the absolute, relative and slope groups.
            var reportPoints = curves.SelectMany(c => c.ReportPoints.Keys).Distinct().ToList();

            var fieldsInjectionGroup = new List<CurvePointSourceColumnGroup>();
            // The groups appear in this order: general, inject, absolute, relative, slope, then
            // blanks.
            fieldsInjectionGroup.Add(CurvePointSourceColumnFactory.CreatedGeneralColumnsGroup());
            fieldsInjectionGroup.Add(CurvePointSourceColumnFactory.CreateInjectColumns(curves, _displayNames));
            fieldsInjectionGroup.Add(CurvePointSourceColumnFactory.CreateAbsoluteReportPointColumns(reportPoints));
            fieldsInjectionGroup.Add(CurvePointSourceColumnFactory.CreateRelativeReportPointColumns(reportPoints));
            fieldsInjectionGroup.Add(CurvePointSourceColumnFactory.CreateSlopeReportPointColumns(reportPoints));
            fieldsInjectionGroup.Add(CreateBlanksGroup());

            SourceRoots = fieldsInjectionGroup;
        }

        private static CurvePointSourceColumnGroup CreateBlanksGroup()
        {
            // The blanks group holds a single choice, the subtraction curve column.
            var ret = new CurvePointSourceColumnGroup("Blanks") { Items = { new SubtractionCurveColumnChoice() } };

            return ret;
        }

        internal void UpdateRows()
        {
            // When excluded data is hidden, only curves whose markers are Included become rows.
            var visibleCurves =
                _showHideMarkersCallback.IsExcludedDataShown
                ? _curves.Values.ToList()
                : _curves.Values.Where(c => c.Markers.Included).ToList();

            SetRows(visibleCurves);
            // Lets the sorter know that the rows were replaced.
            TableColumnSorters.SortingUpdated();
        }

        internal void UpdateAvailableUserDefinedVariableColumns()
        {
            // The cast relies on SourceRoots holding the List assigned in
            // CreateColumnSourceGroups; the factory call receives the groups and the current
            // columns, and ColumnsChanged then writes the columns back to the model.
            CurvePointSourceColumnFactory.UpdateUserDefinedVariableColumns(_curveFilterModel.FilteredCurves.ToList(), _displayNames, (List<CurvePointSourceColumnGroup>)this.SourceRoots, Columns);
            ColumnsChanged();
        }

        internal void UpdateAfterExcludedDataVisibleChanged()
        {
            UpdateRows();
            MarkerAssignmentViewModel.ExcludeDataUpdated();
        }

        internal void ShowBlankSubtractionColumn()
        {
            AddColumns(new List<ICurvePointSource> { new SubtractionCurvePointSource() });
        }

        internal void SelectedVariableInjectChanged(InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            // An injection of type None adds no columns.
            if (injection.InjectionType == InjectionDataModelType.None)
            {
                return;
            }

            // Named sub-injections are ignored, so sub-injections of the same injection map to the
            // same set of columns.
            InjectionTypeAndIndexModel injectionTypeAndIndex = injection.ToTypeAndIndexIgnoreNamedSubInjection();

            AddColumns(GetColumns(injectionTypeAndIndex));
        }
        #region SensorgramTableViewModel context menu and DataGrid overwritten methods

        private void AddColumns(IEnumerable<ICurvePointSource> newList)
        {
            // Sources already among the model's columns are skipped, and ToList takes the filtered
            // set before AddColumn changes Columns. For example, given sources A and B where A is
            // already a model column, only B is added; ColumnsChanged runs even when nothing was
            // added.
            foreach (var source in newList.Where(s => !_model.CurrentColumns.Select(c => c.Source).Contains(s)).ToList())
            {
                AddColumn(source);
            }

            ColumnsChanged();
        }

        private void AddColumn(ICurvePointSource source)
        {
            var column = new CurvePointSourceTableColumnViewModel(source, _displayNames);
            // Reads as "some existing column has this name": such a column is not added again, so
            // names stay unique in Columns.
            if (!Columns.All(c => c.Name != column.Name))
            {
                return;
            }

            Columns.Add(column);
        }

        /// <summary>
        /// A column can be removed only when a target column is selected and that column is not a
        /// calculated column.
        /// </summary>
        protected override bool CanRemoveItem()
        {
            if (TargetSelected == null)
            {
                return false;
            }

            if (this.ColumnCalculatorTableViewModel.IsCalculatedColumnSelected())
            {
                return false;
            }

            return true;
        }

        #region IColumnCalculator implementation

        /// <summary>
        /// Forwards to the model, which decides whether any other column depends on the given
        /// source.
        /// </summary>
        public bool OtherColumnsDependOn(object source)
        {
            return _model.OtherColumnsDependOn(source);
        }

        #endregion IColumnCalculator implementation

        #endregion SensorgramTableViewModel context menu and DataGrid overwritten methods

        /// <summary>
        /// Each injection type gets its own fixed set of variable columns, the same set the table's
        /// inject column choices offer.
        /// </summary>
        private static IEnumerable<ICurvePointSource> GetColumns(InjectionTypeAndIndexModel injection)
        {
            // Yields one InjectVariableSource for each variable the factory lists for this
            // injection, and ToList evaluates the sequence once.
            return CurvePointSourceColumnFactory.InjectColumns(injection)
                .Select(v => (ICurvePointSource) new InjectVariableSource(injection, v))
                .ToList();
        }

        private void ApplySortingFromModel()
        {
            // The sorter's order is cleared, then the model's entries are requested from last to
            // first, with Inverted mapping to Descending and anything else to Ascending.
            TableColumnSorters.SortOrder.Clear();
            foreach (var tableSorting in _model.SortOrder.Reverse())
            {
                TableColumnSorters.SortRequested(new CurvePointSourceTableColumnViewModel(tableSorting.Source.Source, _displayNames), tableSorting.Inverted ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
        }

        internal void ExcludeChanged(IEnumerable<IKey> curveKeys)
        {
            // If excluded data shown, we need to update cell contents
            if (_showHideMarkersCallback.IsExcludedDataShown)
            {
                // With excluded data shown, rows stay in place and only the Excluded column cells
                // of the named curves are refreshed.
                UpdateColumnValues(VariableTypeColumn(GeneralVariableType.Excluded), GetCurveModelsFromCurveKeys(curveKeys));
            }
            else
            {
                // Otherwise we need to remove rows
                UpdateRows();
            }
        }

        internal void MarkersChanged(IEnumerable<IKey> curveKeys)
        {
            UpdateColumnValues(VariableTypeColumn(GeneralVariableType.Markers), GetCurveModelsFromCurveKeys(curveKeys));
        }

        private List<ICurveModel> GetCurveModelsFromCurveKeys(IEnumerable<IKey> curveKeys)
        {
            // Pairs every key with every curve and keeps the matching pairs, so the result is
            // ordered by key and then by curve order. A key that matches no curve contributes
            // nothing, and a repeated key gives the same curve twice.
            return curveKeys.SelectMany(h => _curves.Values, (h, c) => new { h, c })
                            .Where(c => c.c.CurveKey.Equals(c.h))
                            .Select(c => c.c)
                            .ToList();
        }

        /// <summary>
        /// Updates the marker names and colors.
        /// </summary>
        internal void MarkerDefinitionsChanged()
        {
            // All curves are refreshed, because a change to the marker definitions can alter the
            // names and colors shown in every row.
            UpdateColumnValues(VariableTypeColumn(GeneralVariableType.Markers), _curves.Values);
            MarkerAssignmentViewModel.RecreateMarkersList();
        }

        private void UpdateColumnValues(IEnumerable<CurvePointSourceTableColumnViewModel> columnsToUpdate, List<ICurveModel> changedCurves)
        {
            UpdateCellValues(columnsToUpdate, changedCurves);

            // The menu items depend on the markers, so the view is told to fetch a new list after
            // the cells change.
            RaisePropertyChanged(() => MenuItems);
        }

        private IEnumerable<CurvePointSourceTableColumnViewModel> VariableTypeColumn(GeneralVariableType variable)
        {
            // Selects the columns whose point source is a GeneralVariableSource with the requested
            // ColumnType.
            return FindColumns(c => c.PointSource is GeneralVariableSource && ((GeneralVariableSource)c.PointSource).ColumnType == variable);
        }

        protected override void ColumnsChanged()
        {
            // Each grid column is mapped to its model column through its point source, and the
            // model's column list is replaced in grid order.
            _model.UpdateColumnsFromViewModel(Columns.Select(c => _model.ColumnFromSource(c.PointSource)).ToList());
        }

        private void ApplyDefaultSorting()
        {
            // The model resets its order first, and ApplySortingFromModel then replays that order
            // into the sorter.
            _model.ApplyDefaultSortOrder();
            ApplySortingFromModel();
        }

        private void HandleSortOrderChanged(object sender, EventArgs e)
        {
            var sortOrder = new List<TableSorting>();
            foreach (var o in TableColumnSorters.SortOrder)
            {
                // An InvertedComparer is unwrapped to reach the inner comparer, while the
                // descending flag below is still read from the original comparer.
                var comparer = o.Comparer;
                if (comparer is InvertedComparer invertedComparer)
                {
                    comparer = invertedComparer.Comparer;
                }

                // Sorters that do not use a CurveSourceComparer, or whose source has no model
                // column, are dropped. For example, an inverted sort on a known source becomes a
                // TableSorting with Inverted set to true.
                if (comparer is CurveSourceComparer curveSourceComparer)
                {
                    var sortingColumn = _model.ColumnFromSource(curveSourceComparer.Source);
                    if (sortingColumn != null)
                    {
                        sortOrder.Add(new TableSorting(sortingColumn, o.Comparer is InvertedComparer));
                    }
                }
            }

            // The model's sort order is replaced as a whole on every change from the sorter.
            _model.SortOrder = sortOrder;
        }

        private void HandleTableDataChanged(object sender, EventArgs e)
        {
            UpdateRows();
        }

        private void HandleUnderlyingSelectionChanged(object sender, EventArgs e)
        {
            // Goes through the setter, so the new selection also raises the property change events
            // and refreshes the marker panel; the SequenceEqual check stops it when nothing
            // changed.
            SelectedTableItems = new ObservableCollection<object>(_curves.Selected);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "<MarkerAssignmentViewModel>k__BackingField")]
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // Detaches the handlers attached in the constructor and in CreateColumnsSorting, then
            // disposes the marker assignment view model this class created.
            _curves.ValuesChanged -= HandleTableDataChanged;
            _curves.SelectionChanged -= HandleUnderlyingSelectionChanged;
            TableColumnSorters.SortOrderChanged -= HandleSortOrderChanged;
            MarkerAssignmentViewModel.Dispose();

            _disposed = true;
        }
    }
}
