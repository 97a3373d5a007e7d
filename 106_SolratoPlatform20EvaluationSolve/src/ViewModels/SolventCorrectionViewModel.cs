/*
 * Drives the solvent correction editor. It builds one table row per solvent correction curve in
 * the model and keeps a scatter chart of those points, with fitted curves and bulk boundary lines,
 * in step with the table. It also feeds a sensorgram view. Selecting table rows decides which rows
 * are visible, which bulk lines show and which model point selections survive. Point selections
 * raised by the model flow back into the rows as report point keys. Changing the extrapolation
 * range, excluding or including points, or editing report points refreshes the chart and the
 * pending-changes state. Apply commits the correction through the model; closing or disposing
 * without applying cancels it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.Models;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    public class SolventCorrectionViewModel : EvaluationToolViewModelBase, ISolventCorrectionReportPointEditedCallback, ISolventCorrectionTableRowCallback, ISolventCorrectionVisibilityCallback
    {
        private SolventCorrectionModel Model { get; }
        /// <summary>
        /// Queried with each curve's cycle number to pick the colour given to that curve's table
        /// row.
        /// </summary>
        private readonly ColorCycler<int> _colors = new ColorCycler<int>();
        /// <summary>
        /// Outer listener notified after report point edits have been processed here; null when
        /// built for method application or export.
        /// </summary>
        private readonly ISolventCorrectionReportPointEditedCallback _solventCorrectionReportPointEditedCallback;
        private readonly CurveFilterManager _curveFilterManager;
        public EvaluationPointChartViewModel SolventCorrectionChartViewModel { get; private set; }
        public SolventCorrectionReportPointViewModel SolventCorrectionReportPointViewModel { get; private set; }
        public SensorgramCurvesViewModel Sensorgrams { get; private set; }

        /// <summary>
        /// Text as typed by the user, which may be empty-mapped, unparsable or out of range and
        /// therefore differ from Model.ExtrapolationRange.
        /// </summary>
        private string _shownExtrapolationRange;
        /// <summary>
        /// Inclusive bounds checked in the ExtrapolationRange setter; values outside them raise a
        /// validation error and are not stored in the model.
        /// </summary>
        private const int ExtraplationMin = 0;
        private const int ExtraplationMax = 100000;

        public ObservableCollection<SolventCorrectionTableRow> SolventCorrectionTableRows { get; }

        /// <summary>
        /// Holds the table rows selected in the view; UpdateBulkVisibility casts every item to
        /// SolventCorrectionTableRow.
        /// </summary>
        private ObservableCollection<object> _selectedRows = new ObservableCollection<object>();

        /// <summary>
        /// The setter ignores an empty collection, so the view cannot deselect every row; the last
        /// non-empty selection stays in effect.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "SolventCorrectionView sets the value through MultipleSelectedItemsProperties.")]
        public ObservableCollection<object> SelectedTableRows
        {
            get
            {
                return _selectedRows;
            }
            set
            {
                if (value.Count == 0)
                {
                    return;
                }

                SetSelectedTableRows(value);
            }
        }

        /// <summary>
        /// Stores the given collection itself rather than a copy and returns early when it holds
        /// the same rows in the same order. During construction with no curves, both collections
        /// are empty, so nothing after the check runs.
        /// </summary>
        internal void SetSelectedTableRows(ObservableCollection<object> rows)
        {
            if (_selectedRows.SequenceEqual(rows))
            {
                return;
            }

            _selectedRows = rows;

            // Must run before the next step, because it sets each row's Selected flag, which the
            // next line reads.
            UpdateVisibileCurves();

            // Narrows the model's point selection to points owned by selected rows; a point
            // selected in a row that has just been deselected is dropped.
            var visiblePoints = SolventCorrectionTableRows.Where(row => row.Selected).SelectMany(row => row.SolventCorrectionPointCurves).Select(point => point.DataPoint).ToList();
            Model.SelectedPoints.SetSelected(Model.SelectedPoints.Selected.Where(p => visiblePoints.Contains(p)));
            RaisePropertyChanged(() => SelectedTableRows);
        }

        public static string TableHeaderIncluded => "Included";
        public static string TableHeaderExcludedCount => "#Excluded";
        public static string TableHeaderCycle => "Cycle";
        public static string TableHeaderChannel => "Channel";
        public static string TableHeaderChi2 => "Chi² (RU²)";
        public static string TableHeaderFlowCell => "Flow cell";
        public static string TableHeaderY0 => "Y0 (RU)";
        public static string TableHeaderRunNumber => "Run";
        public static string TableHeaderImmobilizedLigand => "Immobilized ligand";
        public static string TableHeaderImmobilizedLevel => "Immobilization level (RU)";
        public static string TableHeaderTemperature => "Temperature (°C)";

        public bool FlowCellVisibility => Model.AnyFlowCellVariationInSolventCorrectionCurves();

        public bool ChannelVisibility => Model.AnyChannelVariationInSolventCorrectionCurves();

        /// <summary>
        /// Null temperatures count as NaN, and all NaNs compare equal under Distinct, so rows at 25
        /// and null give two values and show the column. A single row, or identical values, hides
        /// it.
        /// </summary>
        public bool TemperatureVisibility => SolventCorrectionTableRows.Select(r => r.TemperatureFloat ?? float.NaN).Distinct().Count() > 1;

        public bool RunVisibility => SolventCorrectionTableRows.Select(r => r.RunId).Distinct().Count() > 1;

        public bool ImmobilizedLigandVisibility => SolventCorrectionTableRows.Select(r => r.ImmobilizedLigand).Distinct().Count() > 1;

        /// <summary>
        /// The shown text is updated on every set, but the model changes only for a valid integer
        /// within range.
        /// </summary>
        public string ExtrapolationRange
        {
            get
            {
                return _shownExtrapolationRange;
            }
            set
            {
                // An empty box is treated as 0.
                if (string.IsNullOrEmpty(value))
                {
                    value = "0";
                }

                _shownExtrapolationRange = value;

                int extrapolationRange;
                // Unparsable text becomes int.MinValue, which always fails the range check below
                // and produces the error message.
                if (!int.TryParse(value, out extrapolationRange))
                {
                    extrapolationRange = int.MinValue;
                }

                // Clears any earlier error first, so returning early for an unchanged value also
                // clears a stale error, e.g. typing "abc" and then the current value again.
                RemoveError(nameof(ExtrapolationRange));
                // Text such as "05" when the model already holds 5 parses to the same number and
                // skips the refresh.
                if (Model.ExtrapolationRange == extrapolationRange)
                {
                    return;
                }

                // Example: "250" is stored, and every row recomputes its extrapolation; "200000"
                // only adds the error, leaving the model value as it was.
                if (extrapolationRange < ExtraplationMin || extrapolationRange > ExtraplationMax)
                {
                    AddError(
                        nameof(ExtrapolationRange),
                        "Value must be between " + ExtraplationMin + " - " + ExtraplationMax + " RU");
                }
                else
                {
                    Model.ExtrapolationRange = extrapolationRange;
                    ForEachRow(row => row.UpdateExtrapolation());
                }

                // Runs for both valid and invalid input, so the chart and HasChanges are refreshed
                // even when only an error was added.
                UpdateSolventCorrectionChart();
                RaisePropertyChanged(() => ExtrapolationRange);
                RaiseHasChanges();
            }
        }

        /// <summary>
        /// Last valid value stored in the model, not the possibly invalid text shown.
        /// </summary>
        public int ExtrapolationRangeAsNumber => Model.ExtrapolationRange;

        public bool SolventCorrectionPerformed => Model.SolventCorrectionPerformed;

        /// <summary>
        /// The cancel button is offered only before the correction is applied and while the view
        /// model is not locked.
        /// </summary>
        public bool ShowCancelButton => !Model.SolventCorrectionPerformed && !IsLocked;

        /// <summary>
        /// Rebuilt from the model by UpdateBulkLines and passed to the chart as boundary lines.
        /// </summary>
        private readonly List<BulkLineViewModel> _bulkLines = new List<BulkLineViewModel>();
        private bool _showBulkLines = true;
        /// <summary>
        /// The user's toggle acts through HiddenByUser, which is separate from the Visible flag
        /// driven by row selection.
        /// </summary>
        public bool ShowBulkLines
        {
            get => _showBulkLines;
            set
            {
                if (_showBulkLines == value)
                {
                    return;
                }

                _showBulkLines = value;
                _bulkLines.ForEach(l => l.HiddenByUser = !value);
                RaisePropertyChanged(() => ShowBulkLines);
            }
        }

        /// <summary>
        /// A bulk line is visible only if some selected row has the same run, channel and flow
        /// cell.
        /// </summary>
        private void UpdateBulkVisibility()
        {
            _bulkLines.ForEach(l => l.Visible = _selectedRows.Select(r => (SolventCorrectionTableRow)r)
                .Any(r => r.RunId.Equals(l.RunId) && r.Channel == l.Channel && r.FlowCell.Equals(l.FlowCell)));
        }

        /// <summary>
        /// Rebuilds every line, recomputes its visibility from the current selection and only then
        /// hands the list to the chart, so the chart never receives lines with stale visibility.
        /// </summary>
        private void UpdateBulkLines()
        {
            _bulkLines.Clear();
            _bulkLines.AddRange(Model.FindBulkLines().Select(bl => new BulkLineViewModel(bl, this)));
            UpdateBulkVisibility();
            SolventCorrectionChartViewModel.BoundaryLines = _bulkLines.Cast<IChartBoundary>().ToList();
        }

        /// <summary>
        /// Makes Dispose run its cleanup only once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Editing, including the exclude and include menu items, is allowed only until the
        /// correction has been performed.
        /// </summary>
        public bool IsEditable => !Model.SolventCorrectionPerformed;

        /// <summary>
        /// Used inside an evaluation: report point edits are passed on to the given callback.
        /// </summary>
        public static SolventCorrectionViewModel CreateForEvaluation(SolventCorrectionModel model,
            CurveFilterManager curveFilterManager,
            ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel,
            IDialogService dialogService,
            IProgressService progressService, 
            ISolventCorrectionReportPointEditedCallback solventCorrectionReportPointEditedCallback,
            IGxPFeature gxPFeature)
        {
            return new SolventCorrectionViewModel(model, 
                curveFilterManager, 
                reportPointDefinitionsEditorModel, 
                dialogService, 
                progressService, 
                false, 
                solventCorrectionReportPointEditedCallback, 
                gxPFeature);
        }

        /// <summary>
        /// Same as the evaluation variant but with no outer callback for report point edits.
        /// </summary>
        public static SolventCorrectionViewModel CreateForMethodApplication(SolventCorrectionModel model,
            CurveFilterManager curveFilterManager,
            ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel,
            IDialogService dialogService,
            IProgressService progressService, 
            IGxPFeature gxPFeature)
        {
            return new SolventCorrectionViewModel(model, 
                curveFilterManager, 
                reportPointDefinitionsEditorModel, 
                dialogService, 
                progressService, 
                false, 
                null, 
                gxPFeature);
        }

        /// <summary>
        /// Builds an export instance: no info message box, no report point view model and no GxP
        /// feature.
        /// </summary>
        public static SolventCorrectionViewModel CreateForExport(SolventCorrectionModel model,
            CurveFilterManager curveFilterManager, 
            ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel,
            IDialogService dialogService,
            IProgressService progressService)
        {
            return new SolventCorrectionViewModel(
                model,
                curveFilterManager,
                reportPointDefinitionsEditorModel,
                dialogService,
                progressService,
                true,
                null,
                null);
        }

        /// <summary>
        /// Order matters: the chart must exist before the rows and selection are set up, because
        /// SetSelectedTableRows and UpdateBulkLines use it; Sensorgrams is created last and is
        /// still null during the initial selection.
        /// </summary>
        private SolventCorrectionViewModel(SolventCorrectionModel model, 
            CurveFilterManager curveFilterManager,
            ReportPointDefinitionsEditorModel reportPointDefinitionsEditorModel,
            IDialogService dialogService,
            IProgressService progressService,
            bool isExport,
            ISolventCorrectionReportPointEditedCallback solventCorrectionReportPointEditedCallback,
            IGxPFeature gxPFeature) : base("Solvent correction", EvaluationItemType.SolventCorrection, gxPFeature)
        {
            Model = model;
            _solventCorrectionReportPointEditedCallback = solventCorrectionReportPointEditedCallback;
            CreateSolventCorrectionChart(gxPFeature);

            // Warns only in interactive use, when the model produced no curves at all.
            if (dialogService != null && !isExport && Model.SolventCorrectionCurves.Count == 0)
            {
                dialogService.ShowMessageBoxInfo("Data to create solvent correction curves does not exist for both active and reference flow cells");
            }

            // In export mode SolventCorrectionReportPointViewModel stays null.
            if (!isExport)
            {
                SolventCorrectionReportPointViewModel = new SolventCorrectionReportPointViewModel(
                    reportPointDefinitionsEditorModel,
                    progressService,
                    this,
                    IsEditable,
                    GxPFeature);
            }
            _curveFilterManager = curveFilterManager;
            // Markers are synchronized in the model before the rows are built from its curves.
            Model.SynchronizeMarkers();
            _shownExtrapolationRange = Model.ExtrapolationRange.ToString(CultureInfo.CurrentCulture);

            // Rows are ordered by channel, then flow cell, then cycle, independent of the model's
            // curve order.
            SolventCorrectionTableRows = new ObservableCollection<SolventCorrectionTableRow>(
                model.SolventCorrectionCurves
                    .Select(scCurve => new SolventCorrectionTableRow(model, scCurve, _colors.Color(scCurve.CycleNumber), dialogService, this))
                    .OrderBy(r => r.Channel).ThenBy(r => r.FlowCell).ThenBy(r => r.Cycle)
                );

            // Every row starts selected, so all curves and matching bulk lines are shown
            // initially.
            SetSelectedTableRows(new ObservableCollection<object>(SolventCorrectionTableRows));

            // Unsubscribed in Dispose.
            Model.SelectedPoints.SelectionChanged += HandleSelectionChanged;

            UpdateSolventCorrectionChart();
            Sensorgrams = new SensorgramCurvesViewModel(
                SolventCorrectionTableRows,
                Model.SensorgramChartCaptionModel, 
                gxPFeature);
        }

        /// <summary>
        /// Rows drop and recreate their curves before the model recalculates, then take the fitted
        /// and solvent curves from the recalculated model. Visibility is reapplied and point
        /// selections cleared before the chart and sensorgrams redraw. The outer callback is
        /// notified last, once this editor is consistent.
        /// </summary>
        public void SolventCorrectionReportPointEdited()
        {
            ForEachRow(r => r.RecreateCurves());
            Model.RecalculateSolventCorrectionCurves();
            ForEachRow(r => r.UpdateFittedCurve());
            ForEachRow(r => r.UpdateSolventCurves());
            UpdateVisibileCurves();
            ForEachRow(r => r.DeselectAllAndUpdate());
            Model.WasChangesApplied = true;
            UpdateSolventCorrectionChart();
            Sensorgrams.UpdateSensorgramChart();

            _solventCorrectionReportPointEditedCallback?.SolventCorrectionReportPointEdited();
        }

        /// <summary>
        /// Returns false at the first row whose settings fail; with no rows it returns true.
        /// </summary>
        public bool AreSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            foreach (var row in SolventCorrectionTableRows)
            {
                if (!row.IsSolventCorrectionReportPointSettingsOK(timeBeforeStop, window))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same row-by-row check as above, for the baseline report point settings.
        /// </summary>
        public bool AreBaselineSolventCorrectionReportPointSettingsOK(double timeBeforeStop, int window)
        {
            foreach (var row in SolventCorrectionTableRows)
            {
                if (!row.IsBaselineSolventCorrectionReportPointSettingsOK(timeBeforeStop, window))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Bulk lines are rebuilt first, then the chart receives points and fitted curves from
        /// every row regardless of row selection, and zooms out to show the full range.
        /// </summary>
        private void UpdateSolventCorrectionChart()
        {
            UpdateBulkLines();
            SolventCorrectionChartViewModel.Points = SolventCorrectionTableRows.SelectMany(row => row.SolventCorrectionPointCurves).ToList<IChartPoint>();
            SolventCorrectionChartViewModel.CalculatedCurves = SolventCorrectionTableRows.SelectMany(row => row.FittedCurves()).ToList();
            SolventCorrectionChartViewModel.ChartSettings.Zooming.ZoomOutToShowMax();
        }

        /// <summary>
        /// Created once on first access; see ApplyAndCloseCommand.
        /// </summary>
        private DelegateCommand _applyAndCloseCommand;

        /// <summary>
        /// A new command instance is returned on each access.
        /// </summary>
        public override ICommand CloseCommand => new DelegateCommand(CloseCommandHandler);

        public override void CloseAndDiscardEdits()
        {
            CloseCommandHandler();
        }

        /// <summary>
        /// Cancels an unapplied correction before asking the host to close.
        /// </summary>
        private void CloseCommandHandler()
        {
            Cancel();
            OnCloseRequested();
        }

        /// <summary>
        /// After Apply has performed the correction, closing or disposing leaves the result in
        /// place.
        /// </summary>
        private void Cancel()
        {
            if (!SolventCorrectionPerformed)
            {
                Model.SolventCorrectionCanceled();
            }
        }

        /// <summary>
        /// The action is chosen once, when the command is first requested: if the correction is
        /// already performed at that moment, the command does nothing from then on, because the
        /// instance is cached.
        /// </summary>
        public ICommand ApplyAndCloseCommand => _applyAndCloseCommand ??
                                                (_applyAndCloseCommand = new DelegateCommand(SolventCorrectionPerformed ?
                                                    (() => { }) :
                                                    (() =>
                                                    {
                                                        BusyMouseCursor.Show();
                                                        Apply();
                                                        OnCloseRequested();
                                                    })));

        /// <summary>
        /// Performs the correction in the model, marking curves outside the correction range, and
        /// only then tells the curve filter manager that solvent correction data was added.
        /// </summary>
        public void Apply()
        {
            Model.PerformSolventCorrection(SolventCorrectionMarkerMode.MarkCurvesOutsideCorrectionRange);
            _curveFilterManager.SolventCorrectionDataAdded();
        }

        /// <summary>
        /// Runs whenever the model's point selection changes, whether it started in the chart or
        /// elsewhere.
        /// </summary>
        private void HandleSelectionChanged(object sender, EventArgs eventArgs)
        {
            SetSelectedPoints();
            Sensorgrams.UpdateSensorgramReportPoints();
        }

        /// <summary>
        /// Only selected rows are updated. Each receives the report point and reference report
        /// point keys of its selected chart points. An empty chart selection gives every selected
        /// row an empty key list, clearing its selection. Rows that are not selected keep whatever
        /// they had.
        /// </summary>
        private void SetSelectedPoints()
        {
            var selection = SolventCorrectionChartViewModel.Selected.ToList();

            var visibleRows = SolventCorrectionTableRows.Where(r => r.Selected).ToList();

            foreach (var row in visibleRows)
            {
                var rowPoints = selection.Any()
                    ? row.PointsFromSelection(selection).ToList()
                    : new List<SolventCorrectionDataPointViewModel>();

                var selectedKeys = rowPoints.Select(p => p.DataPoint.ReportPointKey).ToList();
                selectedKeys.AddRange(rowPoints.Select(p => p.DataPoint.ReferenceReportPointKey));

                row.SetSelectedReportPoints(selectedKeys);
            }
        }

        /// <summary>
        /// Lazy iterator that rereads the chart selection on each enumeration, so repeated calls
        /// reflect the selection at that time.
        /// </summary>
        private IEnumerable<SolventCorrectionDataPointViewModel> SelectedPoints()
        {
            var selection = SolventCorrectionChartViewModel.Selected.ToList();
            var visibleRows = SolventCorrectionTableRows.Where(r => r.Selected).ToList();

            foreach (var row in visibleRows)
            {
                var rowPoints = selection.Any()
                    ? row.PointsFromSelection(selection).ToList()
                    : new List<SolventCorrectionDataPointViewModel>();

                foreach (var point in rowPoints)
                {
                    yield return point;
                }
            }
        }

        /// <summary>
        /// Points are grouped by owning row so each row handles its own points in one call. The
        /// chart selection is then cleared and the chart rebuilt.
        /// </summary>
        private void Exclude(IEnumerable<SolventCorrectionDataPointViewModel> points)
        {
            foreach (var rowPoints in points.GroupBy(p => p.Row))
            {
                rowPoints.Key.Exclude(rowPoints);
            }

            DeselectAllCurves();
            UpdateSolventCorrectionChart();

            RaiseHasChanges();
        }

        /// <summary>
        /// Mirrors Exclude: regroups the points by row, lets each row include its own, then clears
        /// the selection and rebuilds the chart.
        /// </summary>
        private void Include(IEnumerable<SolventCorrectionDataPointViewModel> points)
        {
            foreach (var rowPoints in points.GroupBy(p => p.Row))
            {
                rowPoints.Key.Include(rowPoints);
            }

            DeselectAllCurves();
            UpdateSolventCorrectionChart();

            RaiseHasChanges();
        }

        /// <summary>
        /// Always false once the correction is performed. Otherwise true if any curve is excluded,
        /// any row has point exclusion changes, or the extrapolation range is non-zero. Example:
        /// range 0, all curves included and no point changes gives false.
        /// </summary>
        public override bool HasChanges
        {
            get
            {
                return
                    !SolventCorrectionPerformed
                    && (SolventCorrectionTableRows.Any(r => !r.CurveIncluded)
                        || SolventCorrectionTableRows.Any(r => r.HasPointExclusionChanges)
                        || Model.ExtrapolationRange != 0);
            }
        }

        private void RaiseHasChanges()
        {
            RaisePropertyChanged(() => HasChanges);
            _applyAndCloseCommand?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called back by a table row. It refreshes the pending-changes state and rebuilds the bulk
        /// lines without redrawing the chart's points.
        /// </summary>
        public void CurveIncludedChanged()
        {
            RaiseHasChanges();
            UpdateBulkLines();
        }

        /// <summary>
        /// Replaces the chart selection with an empty list.
        /// </summary>
        private void DeselectAllCurves()
        {
            SolventCorrectionChartViewModel.Selected = new List<IChartPoint>();
        }

        /// <summary>
        /// Row membership is tested by reference against _selectedRows. Sensorgrams is null-checked
        /// because this runs from the constructor before Sensorgrams exists.
        /// </summary>
        private void UpdateVisibileCurves()
        {
            ForEachRow(row => row.Selected = _selectedRows.Contains(row));
            UpdateBulkVisibility();
            Sensorgrams?.UpdateSensorgramReportPoints();
            SolventCorrectionChartViewModel.ChartSettings.Zooming.ZoomOutToShowMax();
        }

        /// <summary>
        /// The x axis shows the reference response and the y axis the active-minus-reference
        /// response, both in RU. Chart points are mapped back to model data points by casting them
        /// to SolventCorrectionDataPointViewModel.
        /// </summary>
        private void CreateSolventCorrectionChart(IGxPFeature gxPFeature)
        {
            var modelChartSettings =
                SolventCorrectionModel.CreateChartSettingsModel();
            ChartSettingsViewModel chartSettings =
                new ChartSettingsViewModel(modelChartSettings, Model.SelectedPoints, gxPFeature)
                {
                    XAxis = { Text = "Response (Reference)", Unit = "RU" },
                    YAxis = { Text = "Response (Active-Reference)", Unit = "RU" }
                };
            // The menu is built through SensorgramChartMenuItems each time it is requested, so its
            // items reflect the current selection and editability.
            ChartMenuCreator chartMenuCreator = new ChartMenuCreator(SensorgramChartMenuItems);
            SolventCorrectionChartViewModel =
                new EvaluationPointChartViewModel(
                    chartSettings,
                    new ChartCaptionViewModel(Model.SolventCorrectionChartCaptionModel, false, gxPFeature),
                    Model.SelectedPoints,
                    chartMenuCreator,
                    p => ((SolventCorrectionDataPointViewModel)p).DataPoint);
        }

        /// <summary>
        /// Exclude and Include appear only when editable and some visible points are selected. Each
        /// is enabled only if at least one selected point can change state. Their commands act on
        /// the list captured when the menu was built. Clipboard items are always added.
        /// </summary>
        ContextMenuItems SensorgramChartMenuItems(ClipboardActions clipboard)
        {
            var menuItems = new List<IMenuItemViewModel>();
            var selectedPoints = SelectedPoints().ToList();

            if (IsEditable && selectedPoints.Any())
            {
                menuItems.Add(new MenuItemViewModel
                {
                    Header = "Exclude selected",
                    IsEnabled = SelectedPoints().Any(p => !p.DataPoint.Excluded),
                    Command = new DelegateCommand(() => Exclude(selectedPoints))
                });
                menuItems.Add(new MenuItemViewModel
                {
                    Header = "Include selected",
                    IsEnabled = SelectedPoints().Any(p => p.DataPoint.Excluded),
                    Command = new DelegateCommand(() => Include(selectedPoints))
                });
            }

            menuItems.AddRange(ChartContextMenu.ClipboardMenuItems(clipboard));

            return new ContextMenuItems(menuItems);
        }

        /// <summary>
        /// Does nothing while the table rows collection has not been assigned.
        /// </summary>
        private void ForEachRow(Action<SolventCorrectionTableRow> action)
        {
            if (SolventCorrectionTableRows == null)
            {
                return;
            }
            foreach (var row in SolventCorrectionTableRows)
            {
                action(row);
            }
        }

        /// <summary>
        /// Cleanup runs once. It cancels an unapplied correction, detaches from the model's
        /// selection event, then clears and disposes the rows, chart and sensorgrams. The base
        /// class is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Cancel();
                    Model.SelectedPoints.SelectionChanged -= HandleSelectionChanged;
                    _bulkLines.Clear();
                    _selectedRows.Clear();
                    ForEachRow(row => row.Dispose());
                    SolventCorrectionTableRows.Clear();
                    SolventCorrectionChartViewModel.Dispose();
                    Sensorgrams.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
