/*
 * Backs a dashboard element that shows a plot's data table. It wires together a column-calculator
 * table, the plot table and a parent view model that switches between the plain table and the Pla
 * or Ec50 curve-analysis tables. The constructor builds all of these from one PlotModel. Most
 * public methods are callback entry points: they forward a change to the plot table, the marker
 * assignment view model or the parent, and some pass it on to the outer dashboard callback.
 * Bindable state covers the side pane's content and visibility, and whether resetting the row
 * filter should be offered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    /// <summary>
    /// Implements the table callbacks and the calculated-curves provider itself, so the child view
    /// models it creates report back to this one instance.
    /// </summary>
    public class DashboardTableViewModel :
        DashboardElementContentViewModelBase,
        IPlotTableCallback,
        IPlotTableParentCallback,
        ICurveAnalysisTableParentCallback,
        ICurveAnalysisCalculatedCurvesDataProvider
    {
        /// <summary>
        /// Outer receiver for changes this element cannot finish alone, such as normalization,
        /// added columns, selection changes, boundary updates and hiding the side table.
        /// </summary>
        private readonly IDashboardTableViewModelCallback _callback;
        private object _tableContent;
        private bool _tablePaneVisible;

        private PlotModel Model { get; }
        /// <summary>
        /// Read through the parent on every access rather than cached here, so callers get whatever
        /// table the parent holds.
        /// </summary>
        public PlotTableViewModel PlotTableViewModel => PlotTableParentViewModel.PlotTableViewModel;

        public PlotTableParentViewModel PlotTableParentViewModel { get; }
        
        public MarkerAssignmentViewModel TableMarkerAssignmentViewModel { get; }

        public bool IsTableSettingsExpanded { get; set; }
        public int SelectedTableSettingTab { get; set; }

        /// <summary>
        /// True for every mode except None, including Pla and Ec50.
        /// </summary>
        public bool IsCurveAnalysisActive => Model.CurveAnalysisSettings.CurveAnalysisMode != CurveAnalysisMode.None;

        private bool _disposed;
        private bool _isResetFilterAvailable;
        public bool IsResetFilterAvailable
        {
            get { return _isResetFilterAvailable; }
            set
            {
                // Returns early on an equal value, so bindings get no change notification when
                // nothing changed.
                if (Equals(value, _isResetFilterAvailable)) return;
                _isResetFilterAvailable = value;
                RaisePropertyChanged(() => IsResetFilterAvailable);
            }
        }

        /// <summary>
        /// With no curve analysis only the plot table exists, so it counts as selected. In Pla or
        /// Ec50 mode the matching child parent decides, and a missing child yields false. Any other
        /// mode value throws, so a new mode needs its own case here.
        /// </summary>
        public bool IsPlotTableSelected
        {
            get
            {
                switch (Model.CurveAnalysisSettings.CurveAnalysisMode)
                {
                    case CurveAnalysisMode.None:
                        return true;
                    case CurveAnalysisMode.Pla:
                        return PlotTableParentViewModel.PlaTableParentViewModel?.IsPlotTableSelected ?? false;
                    case CurveAnalysisMode.Ec50:
                        return PlotTableParentViewModel.Ec50TableParentViewModel?.IsPlotTableSelected ?? false;
                    default:
                        throw new InvalidOperationException("Invalid curve analysis mode.");                
                }
            }
        }
        public IBoundaryLineViewModel SelectedBoundaryParent => PlotTableParentViewModel.SelectedBoundaryParent;
        public ICurveAnalysisCalculatedCurvesDataProvider SelectedCurveParent => PlotTableParentViewModel.SelectedCurveParent;

        /// <summary>
        /// Serves the calculated-curves provider role by delegating to whichever curve parent the
        /// table parent has selected.
        /// </summary>
        public List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups)
        {
            return SelectedCurveParent.ActiveCurves(groups);
        }

        public DashboardTableViewModel(
            DashboardElementGuiStateModel guiState,
            PlotModel model,
            IDialogService dialogService,
            PlotCurvePointSourceDisplayNames displayNames,
            IShowHideMarkersCallback showHideMarkersCallback,
            IDashboardTableViewModelCallback callback,
            ICurveAnalysisBoundariesCallback curveAnalysisBoundariesCallback,
            string evalItemName,
            IHelpManager help)
            : base(guiState, DashboardDisplayNames.DisplayName(guiState.Identifier), evalItemName, help)
        {
            _callback = callback;
            Model = model;
            // Takes the model's current X axis values at construction; later changes arrive
            // through UpdateCurrentXColumn.
            var currentXValueSource = new CurrentXValueCurvePointSource(model.CurrentXAxisValues);
            // One comparer is shared by the calculator dialog and the plot table, so both order
            // rows alike. Each sorted column gets a comparer built from its point source. The cast
            // assumes every sorted column is a CurvePointSourceTableColumnViewModel; any other
            // column would throw InvalidCastException.
            var rowComparer = new SequentialDataGridSorter(
                (column) =>
                    new ColumnCalculationRowComparer(
                        ((CurvePointSourceTableColumnViewModel)column).PointSource));
            // The calculator is created first, with a row-skipping dialog model over the model's
            // table data, because the plot table needs it as a constructor argument.
            var plotTableViewModel = new ColumnCalculatorTableViewModel(
                new RowSkippingCalculationDialogModel(
                    rowComparer,
                    model.TableModel,
                    displayNames,
                    model.AllCurvesCallback),
                    model.GxPFeature,
                dialogService,
                displayNames);
            // The plot table takes this instance as its callback plus the calculator and the
            // shared comparer.
            var columnsStateModel = new PlotTableViewModel(
                model,
                model.TableMarkerAssignmentModel,
                showHideMarkersCallback,
                currentXValueSource,
                this,
                displayNames,
                rowComparer,
                plotTableViewModel);
            // The calculator and the plot table refer to each other. The back-reference is
            // assigned here, after both objects exist.
            plotTableViewModel.TableModel = columnsStateModel;

            // This instance is passed twice, so it fills both callback roles the parent expects.
            PlotTableParentViewModel = new PlotTableParentViewModel(
                model,
                this,
                this,
                columnsStateModel,
                curveAnalysisBoundariesCallback);

            // The table's marker panel starts collapsed.
            TableMarkerAssignmentViewModel = new MarkerAssignmentViewModel(Model.TableMarkerAssignmentModel, showHideMarkersCallback, Model.GxPFeature, Visibility.Collapsed);

            // Runs last so the parent sets up tables for the model's current curve-analysis mode
            // only after every collaborator exists.
            PlotTableParentViewModel.CurveAnalysisModeChanged();
        }

        #region IPlotTableCallback

        public void ExcludeUpdated(List<ICurveModel> affectedCurves)
        {
            PlotTableViewModel.ExcludeChanged(affectedCurves);
        }

        /// <summary>
        /// The table rows refresh first, then the marker panel recomputes its states.
        /// </summary>
        public void MarkersUpdated(List<ICurveModel> affectedCurves)
        {
            PlotTableViewModel.MarkersChanged(affectedCurves);
            TableMarkerAssignmentViewModel.UpdateMarkerStates();
        }

        /// <summary>
        /// The model rebuilds its table curves before the table redraws exclude data, so the
        /// display reflects the rebuilt curves.
        /// </summary>
        public void UpdateMarkersForExternalChanges()
        {
            Model.UpdateTableCurves();
            PlotTableViewModel.ShowExcludeDataChanged();
        }

        public void UpdateMarkers()
        {
            PlotTableParentViewModel.UpdateAfterMarkerChanged();
        }

        /// <summary>
        /// The null-conditional skips the update when the parent currently exposes no plot table.
        /// </summary>
        public void UpdateAfterAdjustmentChanged()
        {
            PlotTableViewModel?.UpdateRowData();
        }

        public void UpdateSelectionChanged()
        {
            TableMarkerAssignmentViewModel.UpdateSelectionChanged();
            PlotTableViewModel.UpdateAfterModelCurveSelectionChanged();
        }

        public void UpdateSelectedItems()
        {
            PlotTableParentViewModel?.GroupSelectionChanged();
        }

        public void BoundaryBindingLevelUpdated()
        {
            PlotTableViewModel?.UpdateBoundaryColumnsData();
        }

        public void UpdateBoundariesModelData()
        {
            PlotTableViewModel?.UpdateBoundaryColumnsData();
        }

        /// <summary>
        /// Columns are rebuilt before their curve-analysis and formula data is filled in. Reversing
        /// the order would fill columns that are about to be replaced.
        /// </summary>
        public void UpdateAfterReportPointsChanged()
        {
            PlotTableParentViewModel.PlotTableViewModel.UpdateColumns();
            PlotTableParentViewModel.PlotTableViewModel.UpdateCurveAnalysisAndFormulaColumnsData();
        }

        public void RightAxisChanged(List<ICurvePointSource> currentReportPointSources)
        {
            PlotTableParentViewModel.PlotTableViewModel.SelectedAxisSettingsChanged(currentReportPointSources);
        }

        /// <summary>
        /// The parent rebuilds for the new mode first. The four properties are raised afterwards
        /// because their getters read the mode and the parent's child tables.
        /// </summary>
        public void UpdateAfterCurveAnalysisModeChanged()
        {
            PlotTableParentViewModel.CurveAnalysisModeChanged();
            RaisePropertyChanged(() => IsCurveAnalysisActive);
            RaisePropertyChanged(() => SelectedTableSettingTab);
            RaisePropertyChanged(() => IsPlotTableSelected);
            RaisePropertyChanged(() => IsResetFilterAvailable);
        }

        /// <summary>
        /// Recreates the column definitions from the model, then refreshes them.
        /// </summary>
        public void UpdateColumnsFromModel()
        {
            PlotTableViewModel?.CreateColumnsFromModel();
            PlotTableViewModel?.UpdateColumns();
        }

        public void UpdateColumnsFromModelAndCurveAnalysis()
        {
            UpdateColumnsFromModel();
            PlotTableParentViewModel.PlotTableViewModel.UpdateCurveAnalysisAndFormulaColumnsData();
        }

        /// <summary>
        /// Order matters here: recreate columns, refresh the parent's tables, then update columns
        /// and analysis data. The outer callback runs last, so it sees a fully refreshed table.
        /// </summary>
        public void UpdateAfterNormalizationChanged()
        {
            PlotTableViewModel?.CreateColumnsFromModel();
            PlotTableParentViewModel.UpdateTables();
            PlotTableParentViewModel.PlotTableViewModel.UpdateColumns();
            PlotTableParentViewModel.PlotTableViewModel.UpdateCurveAnalysisAndFormulaColumnsData();

            _callback.UpdateAfterNormalizationChanged();
        }

        public void UpdateExcludeStates()
        {
            TableMarkerAssignmentViewModel.UpdateExcludeStates();
        }

        public void RecreateMarkersList()
        {
            TableMarkerAssignmentViewModel.RecreateMarkersList();
        }

        public void UpdatePendingReportPointEditsItemSpecific()
        {
            PlotTableViewModel.UpdateColumns();
        }

        public void UpdateAfterVariableChanges()
        {
            PlotTableViewModel.UpdateAfterVariableChanges();
        }

        /// <summary>
        /// A pending major change is handled exactly like a variable change.
        /// </summary>
        public void UpdatePendingMajorChangeItemSpecific()
        {
            PlotTableViewModel.UpdateAfterVariableChanges();
        }

        public void UpdateAfterSelectedVariableChanged()
        {
            PlotTableViewModel.SelectedVariableInjectChanged(Model.VariableAndResponseInjections.VariableInjection);
        }

        #endregion

        #region IPlotTableParentCallback

        public void ExcludeDataUpdated()
        {
            PlotTableViewModel.ShowExcludeDataChanged();
            TableMarkerAssignmentViewModel.ExcludeDataUpdated();
        }

        public void CurveMarkersUpdated()
        {
            TableMarkerAssignmentViewModel.CurveMarkersUpdated();
        }

        /// <summary>
        /// Only the table for the active mode is refreshed, and None mode does nothing. The
        /// matching child parent is dereferenced without a null check, so it must exist while its
        /// mode is active.
        /// </summary>
        public void UpdateCurveAnalysisTables()
        {
            if(Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Pla)
                PlotTableParentViewModel.PlaTableParentViewModel.UpdateResultsTableData();
            
            if (Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.Ec50)
                PlotTableParentViewModel.Ec50TableParentViewModel.Update();
        }

        /// <summary>
        /// A reset is handled as a mode change, so the parent rebuilds its tables for the current
        /// mode.
        /// </summary>
        public void Reset()
        {
            PlotTableParentViewModel.CurveAnalysisModeChanged();
        }

        public void UpdateAfterAxisSettingsChanged(List<ICurvePointSource> usedSources)
        {
            PlotTableViewModel?.SelectedAxisSettingsChanged(usedSources);
        }

        public void ColumnsChanged(ICurvePointSource formulaPointSourceAdded)
        {
            _callback.ColumnsChanged(formulaPointSourceAdded);
        }

        /// <summary>
        /// The model records the table selection before the outer callback is told, so listeners
        /// read the new selection.
        /// </summary>
        public void SelectedCurvesChangedFromTable(List<ICurveModel> selectedCurves)
        {
            Model.SetSelectionFromTable(selectedCurves);
            _callback.SelectedCurvesChangedFromTable();
        }

        public void SelectedGroupsChanged()
        {
            _callback.SelectedGroupsChanged();            
        }

        /// <summary>
        /// Switching tables changes which table the bound settings and reset state refer to, so all
        /// three are re-evaluated.
        /// </summary>
        public void SelectedTableChanged()
        {
            RaisePropertyChanged(() => IsPlotTableSelected);
            RaisePropertyChanged(() => IsResetFilterAvailable);
            RaisePropertyChanged(() => SelectedTableSettingTab);
        }

        /// <summary>
        /// Back in None mode, curve-analysis columns are reset before the boundary change is
        /// applied. In either case the table refreshes its boundary columns.
        /// </summary>
        public void UpdateAfterBoundaryOrCurveAnalysisModeChanged()
        {
            if (Model.CurveAnalysisSettingsModel.CurveAnalysisMode == CurveAnalysisMode.None)
            {
                PlotTableViewModel?.CurveAnalysisModeReset();
            }

            PlotTableViewModel?.BoundaryModeChanged();
        }

        /// <summary>
        /// Axis data is computed from the curves of all groups, with only the selected groups
        /// passed separately. The model stores a lookup function rather than values, so each
        /// curve's X value is resolved on demand. A null axis data result makes every lookup return
        /// null.
        /// </summary>
        internal void UpdateCurrentXColumn(AxisViewModel bottomAxisViewModel)
        {
            var curves = Model.GroupingModel.PlotCurveGroups
                .SelectMany(g => g.PlotCurves)
                .ToList();
            
            var groups = Model.GroupingModel.PlotCurveGroups
                .Where(cg => cg.IsSelected)
                .ToList();

            var axisData = bottomAxisViewModel.ChartAxisData(
                Model, 
                curves, 
                groups);

            // Sets the model's lookup first, then notifies the table so its current X column reads
            // through the new lookup.
            Model.CurrentXValueSource(curve => axisData?.ValueFor(curve));
            PlotTableViewModel.CurrentXValueSourceUpdated();
        }

        public void UpdateAfterGroupSelectionChangedFromCurveAnalysisTable()
        {
            Model.UpdateTableCurves();
            _callback.UpdateAfterGroupSelectionChangedFromCurveAnalysisTable();
        }

        public void UpdateAfterRelativePotencyChanged()
        {
            UpdateCurveAnalysisTables();
        }

        public void CurveAnalysisBoundariesUpdatedFromChart()
        {
            _callback.CurveAnalysisBoundariesUpdatedFromChart();
        }

        public void CurveAnalysisBoundariesUpdatedFromTable()
        {
            _callback.CurveAnalysisBoundariesUpdatedFromTable();
        }

        /// <summary>
        /// The content is assigned before the pane becomes visible. HideTable reverses the order so
        /// a visible pane never shows null content.
        /// </summary>
        public void ShowTable(object tableContent)
        {
            TableContent = tableContent;
            TablePaneVisible = true;
        }

        public void HideTable()
        {
            TablePaneVisible = false;
            TableContent = null;
        }


        /// <summary>
        /// Any row change can empty or refill the table, so reset-filter availability is
        /// recomputed.
        /// </summary>
        public void RowsUpdated()
        {
            UpdateIsResetFilterAvailable();
        }

        #endregion
        public object TableContent
        {
            get { return _tableContent; }
            set { SetAndRaise(value, () => TableContent, ref _tableContent); }
        }

        public bool TablePaneVisible
        {
            get { return _tablePaneVisible; }
            set { SetAndRaise(value, () => TablePaneVisible, ref _tablePaneVisible); }
        }

        /// <summary>
        /// A new command is created on each read. It forwards to the outer callback, which decides
        /// how the table is hidden.
        /// </summary>
        public ICommand CloseBoundariesTableCommand => new DelegateCommand(_callback.HideTable);

        /// <summary>
        /// Reset is offered only when the plot table is selected, the filter has hidden every row,
        /// and at least one filter value is deselected. For example, zero rows with one deselected
        /// value gives true, while zero rows with nothing deselected gives false.
        /// </summary>
        private void UpdateIsResetFilterAvailable()
        {
            IsResetFilterAvailable = PlotTableParentViewModel != null && IsPlotTableSelected
                && !PlotTableViewModel.Rows.Any()
                && PlotTableViewModel.IsAnyDeselectedInFilter;
        }

        /// <summary>
        /// Uses the standard dispose pattern: children are disposed once, only on explicit
        /// disposal, and the base class runs every time. The marker view model has no null check
        /// because the constructor always assigns it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    PlotTableViewModel?.Dispose();
                    PlotTableParentViewModel?.Dispose();
                    TableMarkerAssignmentViewModel.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
