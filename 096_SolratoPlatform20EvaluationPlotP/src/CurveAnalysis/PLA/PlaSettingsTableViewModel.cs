/*
 * Turns a PLA settings-table model facade into a dynamic grid with one row per group and one
 * column per model column. Each cell is editable or read-only depending on its column and on the
 * lockable and locked feature flags. For each group it also keeps high and low boundary view
 * models and calculated fit curves, which callers filter by group key. Boundary changes coming
 * from the chart are deferred through a DelayedAction and posted to the synchronization context
 * captured at construction. Boundary changes coming from the table are handled at once, and both
 * paths end by notifying the outer boundary callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Common.Resources.DataGridSorting;
using Solrato.Platform20.Common.Threading;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.PLA

{
    public sealed class PlaSettingsTableViewModel : CurveAnalysisTableBaseViewModel, ICurveAnalysisBoundaryCallback, IDisposable
    {
        private const string CommonFitString = "Common fit";
        private const string IndividualFitString = "Individual fit";
        /// <summary>
        /// Holds two entries per group, a high boundary followed by a low one, and is rebuilt every
        /// time rows and columns are created.
        /// </summary>
        private List<IBoundaryViewModel> _groupsBoundaries;
        private readonly ICurveAnalysisBoundaryCallback _curveAnalysisBoundaryCallback;
        /// <summary>
        /// Holds the fit curves for all groups; its contents depend on the model's IndividualFit
        /// and CommonFit flags at build time.
        /// </summary>
        private List<IPlotCalculatedCurveData> _groupCalculatedCurves;
        private readonly IGxPFeature _gxPFeature;
        private readonly DelayedAction _delayedUpdateFromChart;

        public static string Title { get; } = "PLA settings";

        public PlaSettingsTableViewModel(ICurveAnalysisSettingsTableModelFacade model, ICurveAnalysisTableCallback callback, ICurveAnalysisBoundaryCallback curveAnalysisBoundaryCallback, IGxPFeature gxPFeature) : base(model, callback)
        {
            _curveAnalysisBoundaryCallback = curveAnalysisBoundaryCallback;
            _gxPFeature = gxPFeature;
            // Rows, columns, boundaries and curves are built first; with no model the sorters stay
            // null and all collections are empty.
            CreateRowsAndColumns();
            TableColumnSorters = Model == null ? null : CreateColumnSorting(Model.SettingsTable.SortOrder);
            // Captured here so the deferred chart update is posted back to the context that
            // constructed the view model, not to whatever thread runs the DelayedAction.
            var syncContext = SynchronizationContext.Current;
            _delayedUpdateFromChart = new DelayedAction(() => syncContext.Post(o => DelayedCurveAnalysisBoundariesUpdatedFromChart(), null));
        }

        protected override void HandleSortOrderChanged(object sender, EventArgs e)
        {
            if (Model == null)
                return;
            // Each sorter entry is mapped through TableSorting, and entries that map to null are
            // dropped before the list is written back to the model.
            Model.SettingsTable.SortOrder = ((SequentialDataGridSorter) TableColumnSorters).SortOrder.Select(TableSorting).Where(c => c != null).ToList();
        }

        protected override void CreateRowsAndColumns()
        {
            InternalRows = CreateTableRowCollection(Model);
            // Rows is a separate collection filled from InternalRows, so later changes to one are
            // not reflected in the other.
            Rows = new ObservableCollection<IDynamicRowViewModel>(InternalRows);
            Columns = CreateTableColumnCollection(Model);
            RowColumnMapping = new DynamicDataGridMappedValueHandler((c, r) => MapCell((PlaSettingsTableColumnViewModel) c, (PlaSettingsTableRowViewModel) r));
            CreateBoundariesAndCalculatedCurves();
        }

        private void CreateBoundariesAndCalculatedCurves()
        {
            CreateBoundaries();
            CreateCalculatedCurves();
        }

        private void CreateBoundaries()
        {
            _groupsBoundaries = new List<IBoundaryViewModel>();
            if (Model == null)
                return;
            foreach (var group in Model.Groups)
            {
                // Each boundary gets this view model as its callback, so boundary edits come back
                // through CurveAnalysisBoundariesUpdatedFromTable.
                _groupsBoundaries.Add(new CurveAnalysisHighBoundaryViewModel(this, group));
                _groupsBoundaries.Add(new CurveAnalysisLowBoundaryViewModel(this, group));
            }
        }

        private void CreateCalculatedCurves()
        {
            _groupCalculatedCurves = new List<IPlotCalculatedCurveData>();
            if (Model == null)
                return;
            foreach (var group in Model.Groups)
            {
                // Both flags may be set. For example, a group with 2 result models and both fits
                // enabled yields 8 curves: 2 individual sample, 2 individual control, 2 common
                // sample and 2 common control. Each is labelled with the fit name, a comma and the
                // solution.
                if (Model.IndividualFit)
                {
                    group.ResultModels.ForEach(r => _groupCalculatedCurves.Add(new CurveAnalysisCalculatedCurveViewModel(r.SampleCurve.Evaluator, r.GroupName, null, IndividualFitString + ", " + r.SampleSolution, r.SampleCurve.DataCurves)));
                    group.ResultModels.ForEach(r => _groupCalculatedCurves.Add(new CurveAnalysisCalculatedCurveViewModel(r.ControlCurve.Evaluator, r.GroupName, null, IndividualFitString + ", " + r.ControlSolution, r.ControlCurve.DataCurves)));
                }
                if (Model.CommonFit)
                {
                    group.ResultModels.ForEach(r => _groupCalculatedCurves.Add(new CurveAnalysisCalculatedCurveViewModel(r.SampleCurve.CommonSlopeEvaluator, r.GroupName, null, CommonFitString + ", " + r.SampleSolution, r.SampleCurve.DataCurves)));
                    group.ResultModels.ForEach(r => _groupCalculatedCurves.Add(new CurveAnalysisCalculatedCurveViewModel(r.ControlCurve.CommonSlopeEvaluator, r.GroupName, null, CommonFitString + ", " + r.ControlSolution, r.ControlCurve.DataCurves)));
                }
            }
        }

        private static ObservableCollection<IDynamicColumnViewModel> CreateTableColumnCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            if (model == null)
                return new ObservableCollection<IDynamicColumnViewModel>();
            return new ObservableCollection<IDynamicColumnViewModel>(model.SettingsTable.Columns.Select(column => new PlaSettingsTableColumnViewModel(column)));
        }

        private static ObservableCollection<ICurveAnalysisTableRowViewModel> CreateTableRowCollection(ICurveAnalysisSettingsTableModelFacade model)
        {
            if (model == null)
                return new ObservableCollection<ICurveAnalysisTableRowViewModel>();
            return new ObservableCollection<ICurveAnalysisTableRowViewModel>(model.Groups.Select(r => new PlaSettingsTableRowViewModel(r)));
        }

        private IDynamicDataGridCellViewModel MapCell(PlaSettingsTableColumnViewModel column, PlaSettingsTableRowViewModel row)
        {
            // Both flags are forced false for read-only columns, so those cells are never
            // lockable.
            var isLockable = column.IsEditable && _gxPFeature.IsLockable;
            var isLocked = column.IsEditable && _gxPFeature.IsLocked;
            return
                column.IsEditable
                    ? new PlaSettingsDataGridCellEditViewModel(column.CellFor(row), this, isLockable, isLocked)
                    : new DefaultDataGridCellViewModel(column.CellFor(row), isLockable);
        }

        /// <summary>
        /// Cross-joins the given groups with every boundary and keeps those whose name is the group
        /// key plus " High" or " Low". For key "A", that keeps "A High" and "A Low". A group passed
        /// twice yields its boundaries twice.
        /// </summary>
        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups) =>
            groups.SelectMany(gr => _groupsBoundaries, (gr, g) => new { gr, g })
                .Where(b => b.gr.GroupKey + " High" == b.g.GroupName || b.gr.GroupKey + " Low" == b.g.GroupName).Select(b => b.g).ToList();

        /// <summary>
        /// Unlike boundaries, a curve matches only when its group name equals the group key
        /// exactly.
        /// </summary>
        public List<IPlotCalculatedCurveData> ActiveCurves(IEnumerable<CurveGroupModel> groups) =>
            groups.SelectMany(gr => _groupCalculatedCurves, (gr, g) => new { gr, g })
                .Where(b => b.gr.GroupKey == b.g.GroupName).Select(b => b.g).ToList();

        public void CurveAnalysisBoundariesUpdatedFromChart()
        {
            // Only schedules the work; the UI refresh and the forwarded callback run later in
            // DelayedCurveAnalysisBoundariesUpdatedFromChart.
            _delayedUpdateFromChart.RequestExecution();
        }

        private void DelayedCurveAnalysisBoundariesUpdatedFromChart()
        {
            UpdateUi();
            _curveAnalysisBoundaryCallback.CurveAnalysisBoundariesUpdatedFromChart();
        }

        public void CurveAnalysisBoundariesUpdatedFromTable()
        {
            // Order of steps: refresh the UI, recheck error signs on edit cells, push model
            // changes into every boundary, forward to the outer callback, then raise
            // property-changed for all properties.
            UpdateUi();
            UpdateErrorSignInLowHighPair();
            _groupsBoundaries.ForEach(c => c.ModelUpdated());
            _curveAnalysisBoundaryCallback.CurveAnalysisBoundariesUpdatedFromTable();
            RaiseAllPropertiesChanged();
        }

        private void UpdateErrorSignInLowHighPair()
        {
            // Only edit cells carry error state, so the other cells are filtered out before
            // UpdateErrorSetting is called.
            RowColumnMapping.Cells().Where(c => c is PlaSettingsDataGridCellEditViewModel).Cast<PlaSettingsDataGridCellEditViewModel>().ToList().ForEach(c => c.UpdateErrorSetting());
        }

        public void Dispose()
        {
            // The null-conditional call allows Dispose on an instance whose delayed action was
            // never assigned.
            _delayedUpdateFromChart?.Dispose();
        }
    }
}
