/*
 * Keeps a results grid of series rows in step with column choices, row selection, sorting,
 * filtering and incremental value changes. Each row is a visible SeriesModel, and each cell is
 * built lazily by RowColumnMapping from a column and row pair. Selection is two-way: the
 * SelectedRows setter pushes the grid selection into SeriesModelSelection, and SelectionUpdated
 * pulls it back, with _selectionUpdating keeping the two from feeding each other. The public
 * change handlers each pick the affected columns by their Column type and refresh only those
 * cells, or rebuild all rows. Every row or cell update runs inside
 * InvokeAndRestoreHorizontalOffsetWhenIdle so the view can keep its horizontal scroll position.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Resources.Components;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ColumnCalculator;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.SeriesMenus;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.ResultsTable
{
    public sealed class ResultTableViewModel : ValidatingViewModel, IColumnSelectionCallback
    {
        private readonly ISeriesModelProvider _seriesModelProvider;
        private readonly CurveMarkerAssignmentModel _curveMarkerAssignmentModel;
        private readonly AcceptanceModel _acceptanceModel;
        private readonly IResultTableCallback _callback;
        private readonly ResultTableFilter _filter;
        /// <summary>
        /// Current grid selection in row order; replaced, not edited, whenever the selection
        /// changes in either direction.
        /// </summary>
        private ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
        private readonly SeriesModelSelection _seriesSelection;
        private readonly ResultTableModel _model;
        /// <summary>
        /// True while the SelectedRows setter writes into _seriesSelection; SelectionUpdated
        /// returns at once while it is set, so a call back into it mid-loop does not rebuild
        /// _selectedItems.
        /// </summary>
        private bool _selectionUpdating;
        /// <summary>
        /// Backing field of RestoreHorizontalOffsetWhenIdle; only
        /// InvokeAndRestoreHorizontalOffsetWhenIdle turns it on and off around an update.
        /// </summary>
        private bool _restoreHorizontalOffsetWhenIdle;
        private bool _isDisposed;
        /// <summary>
        /// Rebuilt as a new collection from the visible series on each row update, never edited in
        /// place.
        /// </summary>
        public ObservableCollection<SeriesModel> Rows { get; private set; } = new ObservableCollection<SeriesModel>();

        /// <summary>
        /// Gets/sets the items in the table that is currently selected.
        /// Is of type ObservableCollection so the View's GridView can be bind it
        /// to its Selected items.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View sets value")]
        public ObservableCollection<object> SelectedRows
        {
            get { return _selectedItems; }
            set
            {
                // A value with the same items in the same order changes nothing and raises no
                // SelectedRows change, but MenuItems is still raised below.
                if (!_selectedItems.SequenceEqual(value))
                {
                    _selectionUpdating = true;
                    _selectedItems = value;
                    // Each row is set selected or not by membership in the new value, so visible
                    // rows missing from it are deselected; selection of hidden series is not
                    // touched here.
                    foreach(var row in Rows)
                        _seriesSelection.SetSelection(row, _selectedItems.Contains(row));
                    _selectionUpdating = false;
                    // Runs once after the flag is cleared, so the full selection is applied in one
                    // pass rather than row by row.
                    _seriesSelection.UpdateAll();

                    RaisePropertyChanged(() => SelectedRows);
                }

                RaisePropertyChanged(() => MenuItems);
            }
        }

        public object ScrollIntoViewItem { get; set; }

        /// <summary>
        /// Built anew on each get, so raising MenuItems is enough to make the view fetch menus that
        /// match the current selection.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems
        {
            get
            {
                var menuViewModel = CreateMenuItemViewModels();
                // Copy is inserted at index 0, so it always comes first, ahead of any series
                // entries.
                menuViewModel.Insert(0, new MenuItemViewModel
                {
                    Header = "Copy",
                    Command = ApplicationCommands.Copy
                });

                return menuViewModel;
            }
        }

        private List<IMenuItemViewModel> CreateMenuItemViewModels()
        {
            List<IMenuItemViewModel> result = new List<IMenuItemViewModel>();

            // The deselect entry is only offered when at least one series is selected.
            if (_seriesSelection.SelectedSeriesModels.Any())
                result.Add(CreateDeselectAllSeriesMenuItem());

            // Series menu entries come from the selection model, not from _selectedItems, so they
            // also cover selected series that are not shown as rows.
            result.AddRange(SeriesMenuItems.CreateMenuItemsForSelection(_curveMarkerAssignmentModel, _seriesSelection.SelectedSeriesModels.ToList(), _acceptanceModel));

            return result;
        }

        private IMenuItemViewModel CreateDeselectAllSeriesMenuItem()
        {
            var menuItemViewModel = new MenuItemViewModel
            {
                Header = "Deselect all series",
                Command = new DelegateCommand(ClearSelection)
            };
            return menuItemViewModel;
        }

        private void ClearSelection()
        {
            // UpdateAll must follow the clear to push the change out; SelectionUpdated is the path
            // by which the grid selection is refreshed.
            _seriesSelection.ClearAllSelections();
            _seriesSelection.UpdateAll();
        }

        /// <summary>
        /// Called after the series selection changes elsewhere; rebuilds the grid selection from
        /// Rows, so only visible selected series appear, in row order.
        /// </summary>
        internal void SelectionUpdated()
        {
            if(_selectionUpdating)
                return;
            var newSelection = new ObservableCollection<object>(Rows.Where(r => _seriesSelection.IsSelected(r)));
            // An unchanged selection returns early, so no property change fires and the grid is
            // not reset needlessly.
            if (_selectedItems.SequenceEqual(newSelection))
                return;

            RaisePropertyChanged(() => MenuItems);

            _selectedItems = newSelection;
            RaisePropertyChanged(() => SelectedRows);
        }

        internal void ScrollSelectionIntoView()
        {
            // Yields null when nothing is selected; the view is told through the property change.
            ScrollIntoViewItem = _selectedItems?.FirstOrDefault();
            RaisePropertyChanged(() => ScrollIntoViewItem);
        }

        /// <summary>
        /// Order matters: the columns must be rebuilt first so the search criteria can find the new
        /// classification column before the callback is told.
        /// </summary>
        void IColumnSelectionCallback.SelectedColumnsChanged()
        {
            UpdateTableColumns();
            SetupSearchCriteria();
            _callback.ShownColumnsChanged();
        }

        private void UpdateTableColumns()
        {
            // One ColumnGroup per selected group, each with its own copy of the group's items.
            ColumnGroups = new ObservableCollection<ColumnGroup>(
                ColumnSelectionViewModel.SelectedGroups().Select(
                    g => new ColumnGroup(g.Name, new ObservableCollection<object>(g.Items))));
            RaisePropertyChanged(() => ColumnGroups);

            SortableColumns = new ObservableCollection<ResultTableColumnViewModel>(ColumnSelectionViewModel.SelectedColumns());
            RaisePropertyChanged(() => SortableColumns);

            // Captured before Columns is replaced so filter settings can be carried over; on the
            // first call from the constructor Columns is null, so nothing is carried over.
            var oldColumns = Columns ?? new ObservableCollection<object>();
            InvokeAndRestoreHorizontalOffsetWhenIdle(() => Columns = new ObservableCollection<object>(SortableColumns));
            RestoreFilterContexts(oldColumns);

            // Only the first sub-column of a group shows the group heading; the others get an
            // empty string. With sub-columns A, B and C, A shows the group's TopColumn text and B
            // and C show "".
            foreach (var columnGroup in ColumnGroups)
            {
                var firstColumn = columnGroup.SubColumns.FirstOrDefault();
                foreach (var column in columnGroup.SubColumns)
                {
                    var table = column as ResultTableColumnViewModel;
                    if (table != null)
                        table.MajorHeadingText = firstColumn == column ? columnGroup.TopColumn.ToString() : "";
                }
            }

            RaisePropertyChanged(() => Columns);
        }

        /// <summary>
        /// A new column takes the filter context of the old column that Equals it; new columns with
        /// no match keep their own context.
        /// </summary>
        private void RestoreFilterContexts(IReadOnlyCollection<object> oldColumns)
        {
            foreach (var newColumn in Columns.OfType<ResultTableColumnViewModel>())
            {
                // The cast assumes a matching old entry is a ResultTableColumnViewModel, which
                // holds when both lists come from SortableColumns.
                var oldColumn = (ResultTableColumnViewModel)oldColumns.FirstOrDefault(c => Equals(c, newColumn));
                if (oldColumn != null)
                    oldColumn.CopyFilterContextTo(newColumn);
            }
        }

        public ObservableCollection<ColumnGroup> ColumnGroups { get; private set; }
        public ObservableCollection<object> Columns { get; private set; }

        public ResultTableColumnViewModel CurrentSortingColumn
        {
            // Reads the sort column from the sorter, so it reflects sorting started anywhere; it
            // is raised again on each SortOrderChanged.
            get { return (ResultTableColumnViewModel)TableColumnSorters.SortColumn; }
            set
            {
                // A null from the view is ignored, so the current sort stays in place.
                if(value != null)
                    TableColumnSorters.SortRequested(value);
            }
        }

        /// <summary>
        /// Restores the horizontal offset when the update finished.
        /// E.g., if the columns changed and contain a scrollbar, then the horizontal offset
        ///       would normally be reset to zero. If RestoreHorizontalOffsetWhenIdle is set to
        ///       true, column updates will keep the existing horizontal offset.
        /// </summary>
        public bool RestoreHorizontalOffsetWhenIdle
        {
            get
            {
                return _restoreHorizontalOffsetWhenIdle;
            }
            set
            {
                // Each real change raises a property change, so one wrapped update makes the view
                // see true and then false.
                if (Equals(value, _restoreHorizontalOffsetWhenIdle))
                    return;
                _restoreHorizontalOffsetWhenIdle = value;
                RaisePropertyChanged(() => RestoreHorizontalOffsetWhenIdle);
            }
        }

        /// <summary>
        /// Sets the flag for the length of the action and clears it in finally, so it is reset even
        /// when the action throws.
        /// </summary>
        private void InvokeAndRestoreHorizontalOffsetWhenIdle(Action action)
        {
            RestoreHorizontalOffsetWhenIdle = true;
            try
            {
                action.Invoke();
            }
            finally
            {
                RestoreHorizontalOffsetWhenIdle = false;
            }
        }

        public ObservableCollection<ResultTableColumnViewModel> SortableColumns { get; private set; }

        /// <summary>
        /// Cell factory handed to RowColumnMapping; it casts its arguments, so only
        /// ResultTableColumnViewModel columns and SeriesModel rows may be mapped.
        /// </summary>
        private static IDynamicDataGridCellViewModel TableValue(object columnViewModel, object rowViewModel)
        {
            return new ResultTableCellViewModel((ResultTableColumnViewModel) columnViewModel, (SeriesModel) rowViewModel);
        }

        public ResultTableColumnSelectionViewModel ColumnSelectionViewModel { get; }

        public ResultColumnCalculatorTableViewModel ColumnCalculatorTableViewModel => ColumnSelectionViewModel.ColumnCalculatorTableViewModel;

        public ResultTableSorter TableColumnSorters { get; }


        /// <summary>
        /// Holds the value-mappings between a column and row.
        /// </summary>
        public DynamicDataGridMappedValueHandler RowColumnMapping { get; } = new DynamicDataGridMappedValueHandler(TableValue);

        /// <summary>
        /// Setup order: the column calculator is created first, the column selection wraps it and
        /// receives this object as its IColumnSelectionCallback, and the calculator then reads its
        /// table model and selected columns back from that selection through one provider.
        /// </summary>
        internal ResultTableViewModel(SeriesModelSelection seriesSelection, ResultTableModel model, CurveMarkerAssignmentModel curveMarkerAssignmentModel, AcceptanceModel acceptanceModel, IResultTableCallback callback, IGxPFeature gxPFeature, IDialogService dialogService, ISeriesModelProvider seriesModelProvider, bool isQualityPredictionColumnsAvailable)
        {
            _seriesSelection = seriesSelection;
            _model = model;
            _curveMarkerAssignmentModel = curveMarkerAssignmentModel;
            _acceptanceModel = acceptanceModel;
            _callback = callback;
            _seriesModelProvider = seriesModelProvider;
            _filter = new ResultTableFilter(seriesModelProvider, model, callback);
            var columnCalculatorTableViewModel = new ResultColumnCalculatorTableViewModel(new ResultTableCalculationDialogModel(model), gxPFeature, dialogService);
            ColumnSelectionViewModel = CreateColumnSelectionViewModel(model, gxPFeature, columnCalculatorTableViewModel, isQualityPredictionColumnsAvailable);
            var columnProvider = new KineticAffinityCalculationColumnProvider(ColumnSelectionViewModel);
            columnCalculatorTableViewModel.TableModel = columnProvider;
            columnCalculatorTableViewModel.SelectedColumns = columnProvider;
            // Builds the initial Columns, ColumnGroups and SortableColumns; Rows stays empty until
            // a series update arrives.
            UpdateTableColumns();

            // The sorter is created after the columns exist and reports sort changes through
            // SortOrderChanged.
            TableColumnSorters = new ResultTableSorter(model, ColumnSelectionViewModel);

            TableColumnSorters.SortOrderChanged += (s, a) => RaisePropertyChanged(() => CurrentSortingColumn);
        }


        private ResultTableColumnSelectionViewModel CreateColumnSelectionViewModel(ResultTableModel model, IGxPFeature gxPFeature, ResultColumnCalculatorTableViewModel columnCalculatorTableViewModel, bool isQualityPredictionColumnsAvailable)
        {
            return new ResultTableColumnSelectionViewModel(new ResultTableChoices(model, isQualityPredictionColumnsAvailable), this, gxPFeature, columnCalculatorTableViewModel);
        }

        /// <summary>
        /// Shows all classifications in the model, then clears the filter, then tells the callback
        /// the visible classifications changed.
        /// </summary>
        public void ResetFilter()
        {
            _model.ShowAllClassifications();
            _filter.ResetFilter();
            _callback.VisibleClassificationsChanged();
        }

        /// <summary>
        /// The filter is cleared first, the column selection gets every series, visible and hidden,
        /// and only then are rows rebuilt from the visible ones.
        /// </summary>
        public void SeriesUpdated()
        {
            _filter.ResetFilter();
            ColumnSelectionViewModel.SetSeries(_seriesModelProvider.VisibleAndHiddenSeriesModels.ToList());
            UpdateRows();
        }

        /// <summary>
        /// A null argument throws ArgumentNullException; otherwise every selected column is
        /// refreshed for the given series before rows are rebuilt.
        /// </summary>
        public void SeriesValuesUpdated(IEnumerable<SeriesModel> updatedSeries)
        {
            if(updatedSeries == null)
                throw new ArgumentNullException(nameof(updatedSeries));

            UpdateCells(ColumnSelectionViewModel.SelectedColumns().ToList(), updatedSeries.ToList());

            UpdateRows();
        }

        public void SeriesVisibilityChanged()
        {
            UpdateRows();
        }

        private void UpdateRows()
        {
            InvokeAndRestoreHorizontalOffsetWhenIdle(UpdateRowsImplementation);
        }

        /// <summary>
        /// Rows are replaced as a whole, then menus are refreshed, the sorter reapplies sorting to
        /// the new rows, and the classification search criteria are set up again.
        /// </summary>
        private void UpdateRowsImplementation()
        {
            Rows = new ObservableCollection<SeriesModel>(_seriesModelProvider.VisibleSeriesModels);
            RaisePropertyChanged(() => Rows);
            RaisePropertyChanged(() => MenuItems);
            TableColumnSorters.SortingUpdated();
            SetupSearchCriteria();
        }

        /// <summary>
        /// A row counts as changed when any of its curves has a key in changedCurves; if a row's
        /// curves have keys k1 and k2 and changedCurves holds only k2, that row's marker cells are
        /// refreshed.
        /// </summary>
        public void MarkersUpdated(List<IKey> changedCurves)
        {
            var markerColumns = ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(IsMarkersColumn).ToList();
            var changedRows = Rows.Where(r => r.Curves.Select(c => c.CurveKey).Intersect(changedCurves).Any()).ToList();
            UpdateCells(markerColumns, changedRows);
            RaisePropertyChanged(() => MenuItems);
        }

        public void ClassificationUpdated(List<SeriesModel> changedSeries)
        {
            // If the visible series differ from Rows in content or order, a full row rebuild is
            // done instead, which also sets up the search criteria and refreshes the menus.
            if(!Rows.SequenceEqual(_seriesModelProvider.VisibleSeriesModels))
            {
                UpdateRows();
                return;
            }
            SetupSearchCriteria();
            // Otherwise only the classification cells of the changed series are refreshed, after
            // the search criteria are renewed.
            UpdateCells(GetClassificationColumns(), changedSeries);
            RaisePropertyChanged(() => MenuItems);
        }

        private List<ResultTableColumnViewModel> GetClassificationColumns()
        {
            return ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(IsClassificationColumn).ToList();
        }

        private void SetupSearchCriteria()
        {
            // The first classification column found, or null when none is shown, is given to the
            // filter.
            _filter.AssignClassificationColumn(GetClassificationColumns().FirstOrDefault());
            _filter.SetupClassificationColumnSearchCriteria();
        }

        public void AcceptanceCertaintyUpdated(List<SeriesModel> changedSeries)
        {
            var acceptanceCertaintyColumns = ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(IsAcceptanceCertaintyColumn).ToList();
            UpdateCells(acceptanceCertaintyColumns, changedSeries);
            RaisePropertyChanged(() => MenuItems);
        }

        /// <summary>
        /// Fit changes can affect fitted parameter, quality and formula columns, so all of them are
        /// refreshed for every row.
        /// </summary>
        public void FitModelsUpdated()
        {
            var columns = ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(c => IsFitModelColumn(c) || IsQualityColumn(c) || IsFormulaColumn(c)).ToList();
            UpdateCells(columns, Rows.ToList());
        }

        public void MachineLearningUpdated()
        {
            var columns = ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(IsMachineLearningColumn).ToList();
            UpdateCells(columns, Rows.ToList());
        }

        /// <summary>
        /// Refreshes only the cells of the given series, not every row.
        /// </summary>
        public void KdFittedRmaxDividedByKdConstantRmaxUpdated(ReadOnlyCollection<SeriesModel> changedSeries)
        {
            var columns = ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(IsKdFittedRmaxDividedByKdConstantRmaxColumn).ToList();
            UpdateCells(columns, changedSeries.ToList());
        }

        /// <summary>
        /// Refreshes the ControlRmax general columns for every row.
        /// </summary>
        public void ConstantRmaxColumnsUpdated()
        {
            var columns = ColumnGroups.SelectMany(c => c.SubColumns).OfType<ResultTableColumnViewModel>().Where(IsConstantRmaxColumn).ToList();
            UpdateCells(columns, Rows.ToList());
        }

        private static bool IsFitModelColumn(ResultTableColumnViewModel c)
        {
            // RmaxDividedByExpectedRmax and KdFittedRmaxDividedByKdConstantRmax machine learning columns count as fit
            // model columns, so they are refreshed on fit changes too.
            return c.Column is FitModelParameterColumn || c.Column is UValueColumn ||
                   (c.Column is MachineLearningResultColumn machineLearningResultColumn &&
                    (machineLearningResultColumn.ColumnType == MachineLearningColumn.RmaxDividedByExpectedRmax ||
                     machineLearningResultColumn.ColumnType == MachineLearningColumn.KdFittedRmaxDividedByKdConstantRmax));
        }

        private static bool IsQualityColumn(ResultTableColumnViewModel c)
        {
            return c.Column is QualityResultColumn;
        }

        private static bool IsFormulaColumn(ResultTableColumnViewModel c)
        {
            return c.Column is FormulaColumn;
        }

        /// <summary>
        /// True only for a GeneralResultColumn of type ControlRmax; any other column kind is false.
        /// </summary>
        private static bool IsConstantRmaxColumn(ResultTableColumnViewModel c)
        {
            var result = c.Column as GeneralResultColumn;
            if (result == null)
                return false;
            return result.ColumnType == GeneralColumn.ControlRmax;
        }

        /// <summary>
        /// Marker columns are GeneralResultColumns of type CurveMarkers.
        /// </summary>
        private static bool IsMarkersColumn(ResultTableColumnViewModel c)
        {
            return c.Column is GeneralResultColumn && ((GeneralResultColumn)c.Column).ColumnType == GeneralColumn.CurveMarkers;
        }

        /// <summary>
        /// The first such column is the one the filter uses for classification search criteria.
        /// </summary>
        private static bool IsClassificationColumn(ResultTableColumnViewModel c)
        {
            return c.Column is MachineLearningResultColumn && ((MachineLearningResultColumn)c.Column).ColumnType == MachineLearningColumn.Classification;
        }

        private static bool IsAcceptanceCertaintyColumn(ResultTableColumnViewModel c)
        {
            return c.Column is MachineLearningResultColumn && ((MachineLearningResultColumn)c.Column).ColumnType == MachineLearningColumn.AcceptanceCertainty;
        }

        private static bool IsKdFittedRmaxDividedByKdConstantRmaxColumn(ResultTableColumnViewModel c)
        {
            return c.Column is MachineLearningResultColumn &&
                   ((MachineLearningResultColumn)c.Column).ColumnType == MachineLearningColumn.KdFittedRmaxDividedByKdConstantRmax;
        }

        /// <summary>
        /// True for every machine learning column, whatever its ColumnType.
        /// </summary>
        private static bool IsMachineLearningColumn(ResultTableColumnViewModel c)
        {
            return c.Column is MachineLearningResultColumn;
        }

        /// <summary>
        /// Wraps the cell refresh so the view keeps its horizontal scroll offset while the cells
        /// change.
        /// </summary>
        private void UpdateCells(List<ResultTableColumnViewModel> columns, List<SeriesModel> rows)
        {
            InvokeAndRestoreHorizontalOffsetWhenIdle(() =>
                                                     {
                                                         UpdateCellsImplementation(columns, rows);
                                                     });

        }

        /// <summary>
        /// Refreshes each column and row pair; an empty list of columns or rows does nothing.
        /// </summary>
        private void UpdateCellsImplementation(List<ResultTableColumnViewModel> columns, List<SeriesModel> rows)
        {
            foreach (var column in columns)
            {
                foreach (var row in rows)
                {
                    UpdateCellValue(column, row);
                }
            }
        }

        private void UpdateCellValue(ResultTableColumnViewModel column, SeriesModel row)
        {
            // Adds a cell for a pair not seen before, so refreshing an unused pair creates its
            // cell first.
            var cell = (ResultTableCellViewModel)RowColumnMapping.ReturnIfExistAddIfNot(column, row);
            cell.NotifyValueChanged();
        }

        /// <summary>
        /// Hands the fit models and purpose to the column selection, which decides the fit columns.
        /// </summary>
        public void UpdateResultTableFitColumns(IEnumerable<FitModel> fittingModelsToShow, KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            ColumnSelectionViewModel.UpdateFitModelColumns(fittingModelsToShow, kineticsAffinityPurpose);
        }

        public void AddDefaultLigandColumns(InjectionTypeAndIndexModel responseInjection, ReadOnlyCollection<SeriesModel> seriesModels)
        {
            ColumnSelectionViewModel.AddDefaultLigandColumns(responseInjection, seriesModels);
        }

        /// <summary>
        /// A second call returns at once; the column selection is disposed only when disposing is
        /// true, and the base class is always called once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            if (disposing)
                ColumnSelectionViewModel.Dispose();

            _isDisposed = true;

            base.Dispose(disposing);
        }
    }
}
