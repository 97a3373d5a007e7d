/*
 * Presents the plot's table curves as a filterable, sortable grid: one row per shown curve and one
 * column per curve point source. Column lists and sort order are written back to the plot's table
 * model, and the constructor rebuilds both from that model. Outside events (boundary mode, curve
 * analysis reset, marker, exclusion, classification and variable changes) each refresh only the
 * columns or rows they affect. Rows are rebuilt in UpdateShownRows, which also refills _rowMap,
 * the curve-key lookup that selection and partial cell updates depend on. AllRows holds the rows
 * before filtering, and the binder prediction columns build their search criteria and filters from
 * it.
 */
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using Solrato.Platform20.Common.Collections;
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
    using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
    using Solrato.Platform20.Common.Resources.DataGridSorting;
    using Solrato.Platform20.Common.Services;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Models;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
    using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
    using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning;
    using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table;

    public class PlotTableViewModel : TableViewModelBase<PlotTableRowViewModel>, IDisposable, IColumnCalculator, IFilterApplyCallback, IFilterColumnsProvider
    {
        /// <summary>
        /// Created once and reused for the life of the view model: UpdateBoundariesColumns removes
        /// it from a group list by reference and then refills it, so it must stay the same
        /// instance.
        /// </summary>
        private readonly CurvePointSourceColumnGroup _boundariesGroup = new CurvePointSourceColumnGroup("Boundaries");
        private readonly Solrato.Platform20.Evaluation.PlotPresentation.Utilities.PlotCurvePointSourceDisplayNames _displayNames;
        /// <summary>
        /// The same source instance is handed to each current X value column choice built in
        /// AddXColumnGroup.
        /// </summary>
        private readonly ICurvePointSource _currentXValueSource;
        private readonly PlotModel _model;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly IPlotTableCallback _callback;
        /// <summary>
        /// Rows and several column choices are built from these curves; its ValuesChanged handler
        /// is attached in the constructor and detached in Dispose.
        /// </summary>
        private readonly SelectableCurves _tableCurves;
        private readonly CurveMarkerAssignmentModel _markerAssignmentModel;

        private readonly FilterColumnsHandler _filterColumnsHandler;
        private bool _disposed;
        /// <summary>
        /// Replaced only by UpdateAfterModelCurveSelectionChanged; the SelectedTableItems setter
        /// never writes it.
        /// </summary>
        private ObservableCollection<object> _selectedItems = new ObservableCollection<object>();
        /// <summary>
        /// Maps each shown curve's key to its row and is rebuilt on every UpdateShownRows;
        /// Dictionary.Add throws on a repeated key, so shown curves need distinct keys.
        /// </summary>
        private Dictionary<IKey, PlotTableRowViewModel> _rowMap;

        /// <summary>
        /// Assigned only by CreateCurveAnalysisGroupChoice, and removed from SourceRoots by
        /// reference in CurveAnalysisModeReset.
        /// </summary>
        private CurvePointSourceColumnGroup _curveAnalysisGroup;

        public bool IsScrollIntoViewOnSelection => true;

        public bool IsColumnHeaderTextWrapped => false;

        public ObservableCollection<PlotTableRowViewModel> AllRows { get; private set; }

        public ColumnCalculatorTableViewModel ColumnCalculatorTableViewModel { get; }

        /// <summary>
        /// Cell factory handed to the base table: it pairs the column view model with the row's
        /// curve, and both casts throw if other types are passed.
        /// </summary>
        private static IMappedValueContainer TableValue(object columnViewModel, object rowViewModel)
        {
            return new PlotTableCellViewModel((CurvePointSourceTableColumnViewModel)columnViewModel, ((PlotTableRowViewModel)rowViewModel).Curve);
        }

        public ObservableCollection<object> SelectedTableItems
        {
            get
            {
                return _selectedItems;
            }

            // The new value is not stored here; the selected curves go to the callback, and the
            // grid's selection changes only when UpdateAfterModelCurveSelectionChanged replaces
            // the field. An unchanged sequence returns early, so the same selection raises no
            // callback.
            set
            {
                if (_selectedItems.SequenceEqual(value))
                {
                    return;
                }

                List<ICurveModel> curves =
                    value.Cast<PlotTableRowViewModel>().Select(r => r.Curve).ToList();
                _callback.SelectedCurvesChangedFromTable(curves);
            }
        }

        /// <summary>
        /// Builds a new list on every read, so RaisePropertyChanged for MenuItems is what brings
        /// the menu up to date with marker assignments.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems
        {
            get
            {
                return TableMenuFactory.MarkerAssignmentAndCopyMenuItems(_markerAssignmentModel);
            }
        }

        public SequentialDataGridSorter TableColumnSorters { get; private set; }

        /// <summary>
        /// The current selection is copied into a new list before it is passed to the sorter.
        /// </summary>
        public ICommand SortOnSelectedCommand =>
            new DelegateCommand(() => TableColumnSorters.SortOnSelection(new List<object>(SelectedTableItems)));

        public ICommand ApplyDefaultSortingCommand => new DelegateCommand(ApplyDefaultSorting);

        private PlotTableModel TableModel => _model.TableModel;

        public ICommand ResetFilterCommand { get; }

        /// <summary>
        /// Order matters: _displayNames must be set before UpdateConcentrationUnit writes to it,
        /// _filterColumnsHandler before the first UpdateFilter, and the sorter before
        /// CreateColumnSorting and UpdateRowData, whose UpdateShownRows calls SortingUpdated with
        /// no null check. UpdateFilter's null-conditional sorter call covers the earlier
        /// CreateColumnsFromModel.
        /// </summary>
        public PlotTableViewModel
            (
            PlotModel model,
            CurveMarkerAssignmentModel markerAssignmentModel,
            IShowHideMarkersCallback showHideMarkersCallback,
            ICurvePointSource currentXValueSource,
            IPlotTableCallback plotTableCallback,
            Solrato.Platform20.Evaluation.PlotPresentation.Utilities.PlotCurvePointSourceDisplayNames displayNames,
            SequentialDataGridSorter sorter,
            ColumnCalculatorTableViewModel columnCalculatorTableViewModel)
            : base(TableValue, model.GxPFeature)
        {
            _model = model;
            _showHideMarkersCallback = showHideMarkersCallback;
            _currentXValueSource = currentXValueSource;
            _callback = plotTableCallback;
            _tableCurves = _model.TableCurves;
            _markerAssignmentModel = markerAssignmentModel;
            ColumnCalculatorTableViewModel = columnCalculatorTableViewModel;
            _tableCurves.ValuesChanged += HandleTableDataChanged;
            _filterColumnsHandler = new FilterColumnsHandler(_model.MachineLearningModel.BlsMachineLearningModel, this);
            _displayNames = displayNames;
            UpdateConcentrationUnit();
            CreateColumnsFromModel();
            TableColumnSorters = sorter;
            CreateColumnSorting();
            UpdateRowData();
            ResetFilterCommand = new DelegateCommand(ResetFilter);
        }

        /// <summary>
        /// The model resets its stored order first, then the sorter is reloaded from it so grid and
        /// model agree.
        /// </summary>
        private void ApplyDefaultSorting()
        {
            _model.ApplyDefaultSortOrder();
            ApplySortingFromModel();
        }

        /// <summary>
        /// Returns null for a null source, and also when no column's point source Equals the given
        /// one.
        /// </summary>
        public CurvePointSourceTableColumnViewModel GetColumn(ICurvePointSource columnPointSource)
        {
            return
                columnPointSource != null
                    ? Columns.FirstOrDefault(c => c.PointSource.Equals(columnPointSource))
                    : null;
        }

        /// <summary>
        /// The model's order is loaded before HandleSortOrderChanged is attached, so the handler
        /// only sees changes made after the initial load.
        /// </summary>
        private void CreateColumnSorting()
        {
            ApplySortingFromModel();
            TableColumnSorters.SortOrderChanged += HandleSortOrderChanged;
        }

        /// <summary>
        /// Clears the sorter and requests each stored sort again, walking the model's list from
        /// last to first: an order of [A, B] is requested as B, then A. Inverted entries become
        /// Descending. A new column view model is built for each request instead of reusing those
        /// in Columns.
        /// </summary>
        private void ApplySortingFromModel()
        {
            TableColumnSorters.SortOrder.Clear();
            foreach (TableSorting sorting in TableModel.SortOrder.Reverse())
            {
                TableColumnSorters.SortRequested(new FilteredCurvePointSourceTableColumnViewModel(sorting.Source.Source, _displayNames, this, _tableCurves.Values), sorting.Inverted ? ListSortDirection.Descending : ListSortDirection.Ascending);
            }
        }

        protected override void TargetSelectionChanged()
        {
            ColumnCalculatorTableViewModel.TargetSelectionChanged();
        }

        /// <summary>
        /// A column can be removed only when one is targeted, it is not a curve analysis column,
        /// and the column calculator reports no calculated column selected.
        /// </summary>
        protected override bool CanRemoveItem()
        {
            if (TargetSelected == null)
            {
                return false;
            }

            if (((CurvePointSourceTableColumnViewModel)TargetSelected).PointSource is NormalizedCurveAnalysisSource)
            {
                return false;
            }

            return !ColumnCalculatorTableViewModel.IsCalculatedColumnSelected();
        }

        public bool OtherColumnsDependOn(object source)
        {
            return TableModel.AnyFormulasThatDependOn(source);
        }

        /// <summary>
        /// Rebuilds every column choice group from scratch in a fixed order: general (with the
        /// current X column), inject, absolute, relative and slope report points, adjusted report
        /// points when any adjustment is active, boundaries when a boundary mode is set, and binder
        /// prediction when that feature is available. SourceRoots is always a List, which the casts
        /// in BoundaryModeChanged, CurveAnalysisModeReset and
        /// UpdateAvailableUserDefinedVariableColumns rely on.
        /// </summary>
        private void CreateAvailableColumns()
        {
            var newSourceRoots = new List<CurvePointSourceColumnGroup>();

            CurvePointSourceColumnGroup generalColumnsGroup = CurvePointSourceColumnFactory.CreatedGeneralColumnsGroup();
            AddXColumnGroup(generalColumnsGroup);
            newSourceRoots.Add(generalColumnsGroup);
            newSourceRoots.Add(CurvePointSourceColumnFactory.CreateInjectColumns(_tableCurves.Values, _displayNames));
            newSourceRoots.Add(CurvePointSourceColumnFactory.CreateAbsoluteReportPointColumns(_model.ReportPoints));
            newSourceRoots.Add(CurvePointSourceColumnFactory.CreateRelativeReportPointColumns(_model.ReportPoints));
            newSourceRoots.Add(CurvePointSourceColumnFactory.CreateSlopeReportPointColumns(_model.ReportPoints));

            if (_model.ReportPointAdjustmentModel.AnyAdjustmentActive)
            {
                newSourceRoots.Add(CreateAdjustedReportPointColumns(_model.ReportPoints));
            }

            // On this fresh list the Remove inside finds nothing; the shared group is only
            // cleared, refilled and appended.
            UpdateBoundariesColumns(newSourceRoots);

            if (_model.PlotFeatureAvailability.IsBinderPredictionColumnsAvailable)
            {
                newSourceRoots.Add(CreateMachineLearningColumns());
            }

            SourceRoots = newSourceRoots;
        }

        /// <summary>
        /// One adjusted choice per report point, all sharing the model's adjustment settings.
        /// </summary>
        private CurvePointSourceColumnGroup CreateAdjustedReportPointColumns(IEnumerable<ReportPointDataModelKey> reportPoints)
        {
            var adjustedReportPoints = new CurvePointSourceColumnGroup("Report points adjusted");
            foreach (ReportPointDataModelKey reportPoint in reportPoints)
            {
                adjustedReportPoints.Items.Add(new AdjustedReportPointColumnChoice(reportPoint, _model.ReportPointAdjustmentModel));
            }

            return adjustedReportPoints;
        }

        /// <summary>
        /// The caption names the active curve analysis source in lower case with the current
        /// culture, so a source named "Fit" gives "Curve analysis fit"; with no source the caption
        /// is "Curve analysis" alone.
        /// </summary>
        private void CreateCurveAnalysisGroupChoice()
        {
            NormalizedCurveAnalysisSource curveAnalysisSource = TableModel.GetCurveAnalysisCurvePointSource();
            if (curveAnalysisSource == null)
            {
                _curveAnalysisGroup = new CurvePointSourceColumnGroup("Curve analysis");
            }
            else
            {
                _curveAnalysisGroup = new CurvePointSourceColumnGroup("Curve analysis " + curveAnalysisSource.Name.ToLower(CultureInfo.CurrentCulture));
            }
        }

        /// <summary>
        /// Drops the shared group from the list and empties it, then returns early for mode None,
        /// so no boundaries group is left. Manual and control-based cut-off add one cut-off column,
        /// binding level screen adds cut-off, slope, slow dissociation and R larger than Rmax, and
        /// ranking adds rank and rank value. Any other mode appends the group with no items.
        /// </summary>
        private void UpdateBoundariesColumns(List<CurvePointSourceColumnGroup> plotColumnGroups)
        {
            plotColumnGroups.Remove(_boundariesGroup);
            _boundariesGroup.Items.Clear();
            if (_model.BoundariesSettings.BoundariesMode == BoundariesMode.None)
            {
                return;
            }

            switch (_model.BoundariesSettings.BoundariesMode)
            {
                case BoundariesMode.CutOffManual:
                case BoundariesMode.CutOffControlBased:
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.CutOff, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    break;

                case BoundariesMode.CutOffBindingLevelScreen:
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.CutOff, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.Slope, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.SlowDissociation, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.RLargerThanRmax, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    break;

                case BoundariesMode.Ranking:
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.Ranking, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    _boundariesGroup.Items.Add(new BoundaryColumnChoice(BoundaryColumnType.RankingValue, _model.BoundariesSettings, _model.CurrentAxisValues, _displayNames));
                    break;
            }

            plotColumnGroups.Add(_boundariesGroup);
        }

        /// <summary>
        /// Every sorted column is cast to CurvePointSourceTableColumnViewModel. SortingUpdated runs
        /// only when at least one boundary sort was actually removed.
        /// </summary>
        private void RemoveBoundaryDependantSortings()
        {
            if (TableColumnSorters.SortOrder.Any(c => ((CurvePointSourceTableColumnViewModel)c.Column).PointSource is BoundaryValuesSource))
            {
                TableColumnSorters.SortOrder.RemoveAll(c => ((CurvePointSourceTableColumnViewModel)c.Column).PointSource is BoundaryValuesSource);
                TableColumnSorters.SortingUpdated();
            }
        }

        /// <summary>
        /// Same pattern as the boundary version, for sorts on normalized curve analysis columns.
        /// </summary>
        private void RemoveCurveAnalysisDependantSortings()
        {
            if (TableColumnSorters.SortOrder.Any(c => ((CurvePointSourceTableColumnViewModel)c.Column).PointSource is NormalizedCurveAnalysisSource))
            {
                TableColumnSorters.SortOrder.RemoveAll(c => ((CurvePointSourceTableColumnViewModel)c.Column).PointSource is NormalizedCurveAnalysisSource);
                TableColumnSorters.SortingUpdated();
            }
        }

        private void AddXColumnGroup(CurvePointSourceColumnGroup group)
        {
            group.Items.Add(new CurrentXValueColumnChoice(_currentXValueSource, _displayNames));
        }

        /// <summary>
        /// Each column change is saved with no added formula column, then the binder prediction
        /// search criteria are rebuilt and the filter is applied again for the new column set.
        /// </summary>
        protected override void ColumnsChanged()
        {
            SaveColumnsToModel(null);
            SetupSearchCriteria();
            UpdateFilter();
        }

        /// <summary>
        /// Stores the point sources in their current grid order, then tells the callback which
        /// formula column was just added, or null.
        /// </summary>
        private void SaveColumnsToModel(ICurvePointSource addedFormulaColumn)
        {
            _model.SaveColumnsToModel(Columns.Select(c => c.PointSource).ToList());
            _callback.ColumnsChanged(addedFormulaColumn);
        }

        /// <summary>
        /// Returns early when both sides already hold the same sources. Otherwise every column is
        /// replaced with new filtered view models built from the model, and the filter is applied
        /// again.
        /// </summary>
        internal void CreateColumnsFromModel()
        {
            if (SameColumnsInModelAsInVm())
            {
                return;
            }

            List<FilteredCurvePointSourceTableColumnViewModel> pointSourceTableColumnViewModels =
                TableModel.CurrentColumns.Select(c => new FilteredCurvePointSourceTableColumnViewModel(c.Source, _displayNames, this, _tableCurves.Values)).ToList();
            SetColumns(pointSourceTableColumnViewModels);
            UpdateFilter();
        }

        /// <summary>
        /// Compares sets, not order: a model with [A, B] and a grid with [B, A] count as the same.
        /// The counts must match and each grid column's source must Equal one model source.
        /// </summary>
        private bool SameColumnsInModelAsInVm()
        {
            if (TableModel.CurrentColumns.Count != Columns.Count)
            {
                return false;
            }

            foreach (CurvePointSourceTableColumnViewModel column in Columns)
            {
                if (!TableModel.CurrentColumns.Any(c => c.Source.Equals(column.PointSource)))
                {
                    return false;
                }
            }

            return true;
        }

        internal void SelectedAxisSettingsChanged(List<ICurvePointSource> usedSources)
        {
            AddColumns(usedSources);
        }

        /// <summary>
        /// Refreshes only current-X columns, on every row now in Rows.
        /// </summary>
        public void CurrentXValueSourceUpdated()
        {
            UpdateCellValues(
                Columns.Where(c => c.PointSource is CurrentXValueCurvePointSource),
                Rows.ToList());
        }

        /// <summary>
        /// A None injection adds nothing. A named sub-injection is reduced to its type and index
        /// before the columns are made.
        /// </summary>
        internal void SelectedVariableInjectChanged(InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            if (injection.InjectionType == InjectionDataModelType.None)
            {
                return;
            }

            var usedInjections = new List<ICurvePointSource>();
            var typeAndIndex = injection.ToTypeAndIndexIgnoreNamedSubInjection();
            // Each injection type gets its own fixed set of variable columns, the same set the
            // table's inject column choices offer.
            usedInjections.AddRange(CurvePointSourceColumnFactory.InjectColumns(typeAndIndex)
                .Select(v => (ICurvePointSource) new InjectVariableSource(typeAndIndex, v)));

            AddColumns(usedInjections);
        }

        /// <summary>
        /// The input is enumerated once into a list. An empty input returns before anything is
        /// saved to the model.
        /// </summary>
        private void AddColumns(IEnumerable<ICurvePointSource> newList)
        {
            List<ICurvePointSource> availableInjections = newList.ToList();
            if (!availableInjections.Any())
            {
                return;
            }

            UpdateColumns(availableInjections);
            SaveColumnsToModel(null);
        }

        /// <summary>
        /// New sources are checked against the model's stored columns, not Columns, using Except's
        /// default equality, which also drops repeats within the input. Each remaining source is
        /// appended at the end.
        /// </summary>
        private void UpdateColumns(IEnumerable<ICurvePointSource> newList)
        {
            IEnumerable<ICurvePointSource> newColumns = newList.Except(TableModel.CurrentColumns.Select(c => c.Source));

            foreach (ICurvePointSource newColumn in newColumns)
            {
                var columnVm = new FilteredCurvePointSourceTableColumnViewModel(newColumn, _displayNames, this, _tableCurves.Values);
                Columns.Add(columnVm);
            }
        }

        /// <summary>
        /// Calculated columns that depend on boundary columns are removed first, because
        /// IsDependentOnBoundary checks against the boundary columns still in the grid. Then the
        /// boundary columns are removed, their sorts dropped, and the group rebuilt for the new
        /// mode. A new group has its columns added through AddColumnsFromChoice. With no group,
        /// ColumnsChanged saves the reduced column list.
        /// </summary>
        public void BoundaryModeChanged()
        {
            foreach (CurvePointSourceTableColumnViewModel c in CalculatedColumns().Where(c => IsDependentOnBoundary(c.PointSource)))
            {
                Columns.Remove(c);
            }

            foreach (CurvePointSourceTableColumnViewModel c in BoundaryColumns())
            {
                Columns.Remove(c);
            }

            var groups = (List<CurvePointSourceColumnGroup>)SourceRoots;
            RemoveBoundaryDependantSortings();
            UpdateBoundariesColumns(groups);
            // A new list instance is assigned rather than the list just changed in place.
            SourceRoots = new List<CurvePointSourceColumnGroup>(groups);

            if (_boundariesGroup.Items.Any())
            {
                AddColumnsFromChoice(_boundariesGroup);
            }
            else
            {
                ColumnsChanged();
            }
        }

        /// <summary>
        /// Removes curve analysis columns and the formulas built on them, plus their sorts. The old
        /// group is then removed in place from the SourceRoots list and replaced with a group named
        /// after the model's current curve analysis source.
        /// </summary>
        public void CurveAnalysisModeReset()
        {
            RemoveCurveAnalysisColumns();
            var groups = (List<CurvePointSourceColumnGroup>)SourceRoots;
            RemoveCurveAnalysisDependantSortings();
            groups.Remove(_curveAnalysisGroup);

            CreateCurveAnalysisGroupChoice();
        }

        /// <summary>
        /// Dependent formula columns go first, while the curve analysis columns they are tested
        /// against are still present.
        /// </summary>
        private void RemoveCurveAnalysisColumns()
        {
            RemoveCalculatedColumnsDependingOnCurveAnalysis();
            foreach (CurvePointSourceTableColumnViewModel c in CurveAnalysisColumns())
            {
                Columns.Remove(c);
            }
        }

        private void RemoveCalculatedColumnsDependingOnCurveAnalysis()
        {
            foreach (CurvePointSourceTableColumnViewModel c in CalculatedColumns().Where(c => IsDependentOnCurveAnalysis(c.PointSource)))
            {
                Columns.Remove(c);
            }
        }

        /// <summary>
        /// Non-formula columns return false. A formula is checked against the sources of the
        /// boundary columns currently in the grid.
        /// </summary>
        public bool IsDependentOnBoundary(ICurvePointSource column)
        {
            return
                (column as FormulaPointSource)?.IsDependentOnColumns(
                    BoundaryColumns().Select(c => c.PointSource).ToList()) ?? false;
        }

        public bool IsDependentOnCurveAnalysis(ICurvePointSource column)
        {
            return
                (column as FormulaPointSource)?.IsDependentOnColumns(
                    CurveAnalysisColumns().Select(c => c.PointSource).ToList()) ?? false;
        }

        /// <summary>
        /// Throws unless the argument is a PlotFormulaPointSource. The column is appended and
        /// passed on as the added column when saving.
        /// </summary>
        public void AddCalculatedColumn(object formulaColumn)
        {
            var pointSource = (PlotFormulaPointSource)formulaColumn;
            Columns.Add(new FilteredCurvePointSourceTableColumnViewModel(pointSource, _displayNames, this, _tableCurves.Values));
            SaveColumnsToModel(pointSource);
        }

        /// <summary>
        /// Saving first lets the callback see the renamed formula; then every column refreshes its
        /// heading, because any of them may show the name.
        /// </summary>
        public void RenameCalculatedColumn(object formulaColumn)
        {
            SaveColumnsToModel((PlotFormulaPointSource)formulaColumn);
            UpdateColumnHeadings();
        }

        private void UpdateColumnHeadings()
        {
            foreach (CurvePointSourceTableColumnViewModel column in Columns)
            {
                column.UpdateHeadings();
            }
        }

        /// <summary>
        /// Looks only at formula names stored in the table model.
        /// </summary>
        public bool DoColumnCaptionExist(string caption)
        {
            return TableModel.AnyFormulasWithName(caption);
        }

        /// <summary>
        /// Recomputes boundary cells for the curves of every row now in Rows.
        /// </summary>
        public void UpdateBoundaryColumnsData()
        {
            UpdateColumnValues(BoundaryColumns(), Rows.Select(r => r.Curve).ToList());
        }

        /// <summary>
        /// Formula columns are refreshed after the curve analysis values they may depend on.
        /// </summary>
        public void UpdateCurveAnalysisAndFormulaColumnsData()
        {
            UpdateColumnValues(CurveAnalysisColumns(), Rows.Select(r => r.Curve).ToList());
            UpdateColumnValues(CalculatedColumns(), Rows.Select(r => r.Curve).ToList());
        }

        /// <summary>
        /// Rebuilds the choice groups, then asks every choice which columns it would add to an
        /// empty table and gathers their sources. A snapshot of Columns is walked so that columns
        /// with no matching source can be removed while iterating. Formula, curve analysis and
        /// binder prediction columns are always kept.
        /// </summary>
        public void UpdateColumns()
        {
            CreateAvailableColumns();
            var availableColumns = SourceRoots.OfType<CurvePointSourceColumnGroup>().SelectMany(g => g.Items).SelectMany(i => i.CreateColumnsToAdd(new List<CurvePointSourceTableColumnViewModel>())).Select(p => p.PointSource).ToList();
            foreach (CurvePointSourceTableColumnViewModel column in Columns.ToList().Where(column => !IsLegalColumn(availableColumns, column)))
            {
                Columns.Remove(column);
            }
        }

        /// <summary>
        /// Contains uses the sources' equality, so a rebuilt but equal source still counts as
        /// present.
        /// </summary>
        private static bool IsLegalColumn(ICollection<ICurvePointSource> aviableColumns, CurvePointSourceTableColumnViewModel column)
        {
            return column.PointSource is FormulaPointSource || column.PointSource is NormalizedCurveAnalysisSource ||
                   column.PointSource is BlsMachineLearningSource || aviableColumns.Contains(column.PointSource);
        }

        internal IEnumerable<CurvePointSourceTableColumnViewModel> BoundaryColumns()
        {
            return FindColumns(c => c.PointSource is BoundaryValuesSource);
        }

        internal IEnumerable<CurvePointSourceTableColumnViewModel> CurveAnalysisColumns()
        {
            return FindColumns(c => c.PointSource is NormalizedCurveAnalysisSource);
        }

        internal IEnumerable<CurvePointSourceTableColumnViewModel> CalculatedColumns()
        {
            return FindColumns(c => c.PointSource is FormulaPointSource);
        }

        /// <summary>
        /// Only the Excluded general column is refreshed, and only for rows of the changed curves.
        /// </summary>
        internal void MarkersChanged(List<ICurveModel> changedCurves)
        {
            UpdateColumnValues(VariableTypeColumn(GeneralVariableType.Excluded), changedCurves);
        }

        /// <summary>
        /// When excluded data is hidden, rows are rebuilt first because exclusion changes which
        /// curves are shown. Curve analysis, formula and adjusted report point columns are then
        /// refreshed for every shown row, not just the changed curves.
        /// </summary>
        internal void ExcludeChanged(List<ICurveModel> changedCurves)
        {
            if (!_showHideMarkersCallback.IsExcludedDataShown)
            {
                UpdateShownRows();
            }

            UpdateColumnValues(VariableTypeColumn(GeneralVariableType.Excluded), changedCurves);
            UpdateCurveAnalysisAndFormulaColumnsData();
            UpdateColumnValues(FindColumns(c => c.PointSource is AdjustedReportPointSource),
                Rows.Select(r => r.Curve).ToList());
        }

        /// <summary>
        /// Matches general variable columns by their ColumnType; other source types never match.
        /// </summary>
        private IEnumerable<CurvePointSourceTableColumnViewModel> VariableTypeColumn(GeneralVariableType variable)
        {
            return FindColumns(c => c.PointSource is GeneralVariableSource && ((GeneralVariableSource)c.PointSource).ColumnType == variable);
        }

        /// <summary>
        /// Curves are mapped to rows through _rowMap, and curves with no shown row are skipped. The
        /// menu is refreshed after every cell update.
        /// </summary>
        private void UpdateColumnValues(IEnumerable<CurvePointSourceTableColumnViewModel> columnsToUpdate,
            IEnumerable<ICurveModel> changedCurves)
        {
            UpdateCellValues(columnsToUpdate, RowsForCurves(changedCurves).ToList());
            RaisePropertyChanged(() => MenuItems);
        }

        /// <summary>
        /// Refreshes the menu, then binder prediction and formula values, then rebuilds the search
        /// criteria from the new classifications and filters again.
        /// </summary>
        public void UpdateAfterClassificationsChange()
        {
            RaisePropertyChanged(() => MenuItems);
            UpdateMachineLearningColumnsData();
            SetupSearchCriteria();
            UpdateFilter();
        }

        private IEnumerable<PlotTableRowViewModel> RowsForCurves(IEnumerable<ICurveModel> curves)
        {
            return curves.Select(FindRowForCurve).Where(v => v != null);
        }

        /// <summary>
        /// TryGetValue leaves row null for a curve not in the map, and RowsForCurves drops those
        /// nulls.
        /// </summary>
        private PlotTableRowViewModel FindRowForCurve(ICurveModel c)
        {
            _rowMap.TryGetValue(c.CurveKey, out PlotTableRowViewModel row);
            return row;
        }

        private void HandleTableDataChanged(object sender, EventArgs e)
        {
            UpdateRowData();
        }

        /// <summary>
        /// Writes the field directly instead of going through the setter, so the model's own
        /// selection change is not sent back through the callback. Selected curves with no shown
        /// row are left out.
        /// </summary>
        public void UpdateAfterModelCurveSelectionChanged()
        {
            var selectedItems = new ObservableCollection<object>(RowsForCurves(_tableCurves.Selected));
            _selectedItems = selectedItems;
            RaisePropertyChanged(() => MenuItems);
            RaisePropertyChanged(() => SelectedTableItems);
        }

        /// <summary>
        /// Rebuilds the model's sort order from the sorter. An InvertedComparer is unwrapped and
        /// marks the entry inverted. Entries whose comparer is not a ColumnCalculationRowComparer
        /// are skipped. A descending sort on column A therefore becomes TableSorting(A's model
        /// column, true).
        /// </summary>
        private void HandleSortOrderChanged(object sender, EventArgs e)
        {
            var newSortOrder = new List<TableSorting>();
            foreach (SortedColumn sortedColumn in TableColumnSorters.SortOrder)
            {
                var rowComparer = sortedColumn.Comparer;
                var inverterComparer = rowComparer as InvertedComparer;
                if (inverterComparer != null)
                {
                    rowComparer = inverterComparer.Comparer;
                }

                var calculationRowComparer = rowComparer as ColumnCalculationRowComparer;
                if (calculationRowComparer == null)
                {
                    continue;
                }

                newSortOrder.Add(new TableSorting(TableModel.ColumnFromSource(calculationRowComparer.SourceComparer.Source), inverterComparer != null));
            }

            TableModel.SortOrder = newSortOrder;
        }

        /// <summary>
        /// The sources are copied to a list before each formula's UpdateCurves runs.
        /// </summary>
        private void UpdateFormulaPointSources()
        {
            foreach (ICurvePointSource c in FindColumns(c => c.PointSource is FormulaPointSource).Select(c => c.PointSource).ToList())
            {
                ((FormulaPointSource)c).UpdateCurves();
            }
        }

        /// <summary>
        /// Rows are rebuilt before the column groups, which are then rebuilt from the current table
        /// curves.
        /// </summary>
        public void UpdateRowData()
        {
            UpdateShownRows();
            CreateAvailableColumns();
        }

        public void ShowExcludeDataChanged()
        {
            UpdateShownRows();
        }

        /// <summary>
        /// Builds a new row object for every table curve, leaving out curves that are not included
        /// unless excluded data is shown. AllRows takes Rows right after these unfiltered rows are
        /// set and before UpdateFilter runs.
        /// </summary>
        private void UpdateShownRows()
        {
            bool includeExcluded = _showHideMarkersCallback.IsExcludedDataShown;
            var newRows =
                _tableCurves.Values.Where(c => includeExcluded || c.Markers.Included)
                    .Select(c => new PlotTableRowViewModel(c, _model.GroupingModel))
                    .ToList();
            SetRows(newRows);
            AllRows = Rows;
            SetupSearchCriteria();
            UpdateFilter();
            // Keyed from newRows, every shown curve before filtering, so curve lookups also find
            // rows the filter hides.
            _rowMap = new Dictionary<IKey, PlotTableRowViewModel>();
            foreach (PlotTableRowViewModel row in newRows)
            {
                _rowMap.Add(row.Curve.CurveKey, row);
            }

            // After the rows are replaced, sorting is refreshed, then the menu, the concentration
            // unit from the shown curves, and each formula source's curves.
            TableColumnSorters.SortingUpdated();
            RaisePropertyChanged(() => MenuItems);
            UpdateConcentrationUnit();
            UpdateFormulaPointSources();
        }

        /// <summary>
        /// Drops columns no longer offered, then updates the unit, then the user-defined variable
        /// columns.
        /// </summary>
        public void UpdateAfterVariableChanges()
        {
            UpdateColumns();
            UpdateConcentrationUnit();
            UpdateAvailableUserDefinedVariableColumns();
        }

        /// <summary>
        /// Writes into the display names object shared with every column view model, derived from
        /// the curves of the rows now in Rows.
        /// </summary>
        private void UpdateConcentrationUnit()
        {
            _displayNames.ConcentrationUnit = EnumDisplayNames.ConcentrationUnitFor(Rows.Select(c => c.Curve));
        }

        /// <summary>
        /// The factory changes the group list and Columns in place; ColumnsChanged then saves the
        /// result and filters again.
        /// </summary>
        private void UpdateAvailableUserDefinedVariableColumns()
        {
            CurvePointSourceColumnFactory.UpdateUserDefinedVariableColumns(_tableCurves.Values, _displayNames, (List<CurvePointSourceColumnGroup>)SourceRoots, Columns);
            ColumnsChanged();
        }

        /// <summary>
        /// Every row updates its group state before the callback, which may be null, is told.
        /// </summary>
        public void GroupSelectionChanged()
        {
            foreach (PlotTableRowViewModel row in Rows)
            {
                row.GroupSelectionChanged();
            }

            _callback?.SelectedGroupsChanged();
        }

        /// <summary>
        /// One binder prediction choice per source the table model creates, each given the table
        /// curves for its values.
        /// </summary>
        private CurvePointSourceColumnGroup CreateMachineLearningColumns()
        {
            var mlColumnGroup = new CurvePointSourceColumnGroup("Binder prediction");
            foreach (BlsMachineLearningSource machineLearningColumn in TableModel.CreateMachineLearningColumns())
            {
                mlColumnGroup.Items.Add(new BlsMachineLearningColumnChoice(machineLearningColumn, _displayNames, this, _tableCurves));
            }

            return mlColumnGroup;
        }

        /// <summary>
        /// Non-formula columns return false; formulas are checked against the binder prediction
        /// columns now in the grid.
        /// </summary>
        public bool IsDependentOnMachineLearning(ICurvePointSource column)
        {
            return
                (column as FormulaPointSource)?.IsDependentOnColumns(
                    MachineLearningColumns().Select(c => c.PointSource).ToList()) ?? false;
        }

        internal IEnumerable<CurvePointSourceTableColumnViewModel> MachineLearningColumns()
        {
            return FindColumns(c => c.PointSource is BlsMachineLearningSource);
        }

        /// <summary>
        /// Binder prediction cells are refreshed before formula cells, which may reference them.
        /// </summary>
        private void UpdateMachineLearningColumnsData()
        {
            var machineLearningColumns = FindColumns(c => c.PointSource is BlsMachineLearningSource).ToList();
            UpdateColumnValues(machineLearningColumns, Rows.Select(r => r.Curve).ToList());
            UpdateColumnValues(CalculatedColumns(), Rows.Select(r => r.Curve).ToList());
        }

        /// <summary>
        /// The handler returns the rows that pass the binder prediction filters. They are copied
        /// into a new list for SetRows. The null-conditional guards the call made while the
        /// constructor runs, before the sorter is assigned.
        /// </summary>
        public void UpdateFilter()
        {
            var newRows = _filterColumnsHandler.UpdateFilter().ToList();
            SetRows(new List<PlotTableRowViewModel>(newRows));
            TableColumnSorters?.SortingUpdated();
            RaisePropertyChanged(() => Rows);
        }

        /// <summary>
        /// Returns the binder prediction columns as their filtered view model type.
        /// </summary>
        public List<FilteredCurvePointSourceTableColumnViewModel> GetMachineLearningColumns()
        {
            return Columns.Where(c => c.PointSource is BlsMachineLearningSource).Cast<FilteredCurvePointSourceTableColumnViewModel>().ToList();
        }

        /// <summary>
        /// Criteria are built from AllRows, the unfiltered rows, so the choices offered are not
        /// narrowed by the filter already in force.
        /// </summary>
        private void SetupSearchCriteria()
        {
            GetMachineLearningColumns().ForEach(m => m.SetupSearchCriteria(AllRows.Select(r => r.Curve).ToList()));
        }

        /// <summary>
        /// The busy cursor is shown before each binder prediction column clears its filter, and the
        /// rows are then filtered again.
        /// </summary>
        public void ResetFilter()
        {
            BusyMouseCursor.Show();
            GetMachineLearningColumns().ForEach(m => m.ResetFilter());
            UpdateFilter();
        }

        public bool IsAnyDeselectedInFilter => GetMachineLearningColumns().Any(c => c.IsAnyDeselectedInFilter);

        /// <summary>
        /// Counts the rows now in Rows, so 12 rows that pass the filter give "Plot table (12)".
        /// </summary>
        public string Header => "Plot table (" + Rows.Count + ")";

        /// <summary>
        /// The header is refreshed before the callback is told the rows changed.
        /// </summary>
        public override void RowsUpdated()
        {
            RaisePropertyChanged(() => Header);
            _callback.RowsUpdated();
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Repeat calls return early. Event handlers are detached only when called from Dispose(),
        /// not from a finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _tableCurves.ValuesChanged -= HandleTableDataChanged;
                TableColumnSorters.SortOrderChanged -= HandleSortOrderChanged;
            }

            _disposed = true;
        }

        /// <summary>
        /// Explicit interface member that passes the call on to the inherited DeleteColumn.
        /// </summary>
        void IColumnCalculator.DeleteColumn()
        {
            DeleteColumn();
        }

        #endregion
    }
}
