/*
 * Presents the sensorgram curves of a SensorgramChartModel as a chart view model: it wraps each
 * model curve in a SensorgramCurveViewModel, adds any extra curves, sets the axis labels, applies
 * the curve adorners, and publishes the legend and context menu. Update goes through a
 * PausedAction that wraps UpdatePrivate, and AlignmentChanged forwards its callback through
 * InvokePaused on that same object. UpdatePrivate refreshes the alignments first and then calls
 * PopulateChart, which rebuilds Curves. Which curves are selected is kept in the model, not here.
 * The Selected property and the selection-changed handler translate between model curves and the
 * view models in Curves. Boundary-line state is delegated to SensorgramChartBoundaries, and the
 * updater triggers ShowBoundariesChanged when the show-boundaries setting changes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Common.Threading;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    /// <summary>
    /// Implements several callback interfaces so that it can pass itself to the alignments view
    /// model, the color-by view model and the settings view model, and serve as the fallback
    /// epitope-binning callback.
    /// </summary>
    public sealed class SensorgramChartViewModel : EvaluationChartBaseViewModel, IAlignmentsChangedCallback, 
        ISensorgramSettingsChangedCallback, IAdornerSettingsChangedCallback, IEpitopeBinningSensorgramCallback
    {
        private readonly CurveMarkerAssignmentModel _curveMarkerAssignmentModel;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly ISensorgramSettingsChangedCallback _settingsChangedCallback;
        private readonly ColorByViewModel _colorByViewModel;
        private readonly IDataExport _sensorgramChartExport;
        /// <summary>
        /// Copied to a list at construction. Each adorner is applied in order after every
        /// PopulateChart and UpdateMarkers.
        /// </summary>
        private readonly List<ISensorgramCurveAdorner> _curveAdorners;
        private readonly IAdditionalSensorgramData _additionalSensorgramData;
        private readonly SensorgramChartModel _model;
        private readonly ColorByLegend _legend;
        private readonly ICurveTooltip _curveTooltip;
        /// <summary>
        /// Wraps UpdatePrivate and is created last in the constructor. Both Update and
        /// AlignmentChanged go through it.
        /// </summary>
        private readonly PausedAction _pausedUpdate;

        public AlignmentsViewModel AlignmentsViewModel { get; private set; }
        public SensorgramChartSettingsViewModel SensorgramChartSettingsViewModel { get; }
        public SensorgramChartBoundaries SensorgramChartBoundaries { get; }
        private bool _isAnyDataPointVisible;
        private bool _disposed;

        public bool IsAnyDataPointVisible
        {
            get => _isAnyDataPointVisible;
            set
            {
                // Skips the change notification when the value is unchanged, so repeated
                // repopulation with the same visibility does not notify the view.
                if (Equals(value, _isAnyDataPointVisible))
                {
                    return;
                }
                _isAnyDataPointVisible = value;
                RaisePropertyChanged(() => IsAnyDataPointVisible);
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<IChartCurve> Selected
        {
            // Builds a new list on each read by keeping those view models in Curves whose model
            // curve is in the model's selection. A selected curve with no view model in Curves is
            // therefore left out.
            get { return Curves.Where(c => _model.SensorgramCurves.Selected.Contains(((SensorgramCurveViewModel)c).Curve)).ToList(); }
            // Only writes to the model. The model's SelectionChanged event then raises the change
            // notification for Selected through OnSensorgramCurvesSelectionChanged.
            set { _model.SensorgramCurves.SetSelected(value.Select(c => ((SensorgramCurveViewModel)c).Curve)); }
        }

        /// <summary>
        /// Reassigned to a new list on each PopulateChart rather than edited in place, and the view
        /// is notified after the reassignment.
        /// </summary>
        public List<IChartCurve> Curves { get; private set; } = new List<IChartCurve>();

        private List<IChartPoint> _injectionMarkers = new List<IChartPoint>();
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<IChartPoint> InjectionMarkers
        {
            get { return _injectionMarkers; }
            set { _injectionMarkers = value; RaisePropertyChanged(() => InjectionMarkers); }
        }

        private List<IChartReportPoint> _reportPoints = new List<IChartReportPoint>();
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required by view.")]
        public List<IChartReportPoint> ReportPoints
        {
            get { return _reportPoints; }
            set { _reportPoints = value; RaisePropertyChanged(() => ReportPoints); }
        }

        /// <summary>
        /// The ReportPoints setter notifies only on assignment, so a caller that changes the
        /// existing list in place uses this to notify the view.
        /// </summary>
        public void ReportPointsUpdated()
        {
            RaisePropertyChanged(() => ReportPoints);
        }

        public override List<IChartBoundary> BoundaryLines => SensorgramChartBoundaries.BoundaryLines;

        public void BoundaryLineScreenPositionUpdated()
        {
            SensorgramChartBoundaries.BoundaryLineScreenPositionUpdated();
        }

        /// <summary>
        /// True when at least one curve is not fully excluded, or when excluded data is shown. With
        /// no curves, All returns true, so the result depends only on IsExcludedDataShown.
        /// </summary>
        private bool AnyExcludedDataToShow =>
            !_model.SensorgramCurves.Values.All(c => c.Markers.Excluded) || _showHideMarkersCallback.IsExcludedDataShown;

        public bool BoundaryLinesShown => _model.SensorgramChartSettingsModel.BoundaryLinesShown();

        public bool BoundaryLinesEnabled()
        {
            return BoundaryLinesShown;
        }

        public bool BoundaryLinesVisible()
        {
            // Example: lines shown, two curves that are both excluded, and excluded data hidden
            // gives false. If either curve were not excluded, the result would be true.
            return BoundaryLinesShown && _model.SensorgramCurves.Values.Any() && AnyExcludedDataToShow;
        }

        /// <summary>
        /// Builds a new ChartContextMenu on every read. Raising a change notification for MenuItems
        /// makes the view fetch items that match the current selection.
        /// </summary>
        public List<IMenuItemViewModel> MenuItems =>
            new ChartContextMenu(_curveMarkerAssignmentModel, new SelectableCurvesAdaptor(_model.SensorgramCurves))
                .CreateContextMenuItemsWithExcludeAndMarkers(ChartClipboard, _sensorgramChartExport, GetAdditionalMenuItems())
                .Items();

        private IEnumerable<IMenuItemViewModel> GetAdditionalMenuItems()
        {
            // Returns an empty list when there is no additional-data source, so the menu builder
            // always gets a sequence.
            return (_additionalSensorgramData != null) ? _additionalSensorgramData.GetAdditionalMenuItems() : new List<IMenuItemViewModel>();
        }

        public override LegendViewModel Legend => LegendForCurves(_model.SensorgramCurves.Values);

        public SensorgramChartViewModel(
            SensorgramChartModel model, CurveMarkerAssignmentModel curveMarkerAssignmentModel,
            IShowHideMarkersCallback showHideMarkersCallback, ISensorgramSettingsChangedCallback settingsChangedCallback, 
            IEnumerable<ISensorgramCurveAdorner> curveAdorners, ColorByViewModel colorByViewModel, 
            ISensorgramChartRangesCallback sensorgramChartRangesCallback, IGxPFeature gxPFeature,
            ChartSettingsViewModel chartSettingsViewModel, ChartCaptionViewModel chartCaptionViewModel,
            IBoundaryLine boundaryLineConnection, IEpitopeBinningSensorgramCallback epitopeBinningSensorgramCallback, 
            IDataExport sensorgramChartExport, AlignmentsViewModel alignmentsViewModel, IUpdateModule updater,
            bool boundaryLinesCheckBoxVisible, IAdditionalSensorgramData additionalSensorgramData = null) : base(chartSettingsViewModel, chartCaptionViewModel)
        {
            _model = model;
            _curveMarkerAssignmentModel = curveMarkerAssignmentModel;
            _showHideMarkersCallback = showHideMarkersCallback;
            _settingsChangedCallback = settingsChangedCallback;
            _colorByViewModel = colorByViewModel;
            _sensorgramChartExport = sensorgramChartExport;
            // ToList fixes the set of adorners when the view model is constructed.
            _curveAdorners = curveAdorners.ToList();
            _curveTooltip = new CurveTooltip(_model.CurveTooltipInjectionDataProvider);

            AlignmentsViewModel = alignmentsViewModel;
            AlignmentsViewModel.SetAlignmentCallback(this);

            // Reassigns the parameter: when no epitope callback is supplied, this view model
            // itself is passed to the settings view model.
            epitopeBinningSensorgramCallback = epitopeBinningSensorgramCallback ?? this;
            SensorgramChartSettingsViewModel = new SensorgramChartSettingsViewModel(
                model.SensorgramChartSettingsModel, model.SensorgramCurves, 
                curveMarkerAssignmentModel, showHideMarkersCallback, ChartClipboard,
                sensorgramChartRangesCallback, this, gxPFeature, AlignmentsViewModel, chartSettingsViewModel, chartCaptionViewModel, epitopeBinningSensorgramCallback, boundaryLinesCheckBoxVisible, updater);
            // When no boundary-line connection is supplied, the ranges view model created by the
            // settings view model just above is used. That is why this line comes after the
            // settings view model is built.
            boundaryLineConnection = boundaryLineConnection ?? SensorgramChartSettingsViewModel.SensorgramChartRangesViewModel;
            SensorgramChartBoundaries = new SensorgramChartBoundaries(boundaryLineConnection, updater);

            _additionalSensorgramData = additionalSensorgramData;
            if (_additionalSensorgramData != null)
            {
                // Gives the additional-data source the same tooltip instance that the curve view
                // models use.
                _additionalSensorgramData.TooltipProvider = _curveTooltip;
            }

            SetupSensorgramChartSettingsListeners();
            _legend = new ColorByLegend(colorByViewModel);

            // Nothing is registered when the updater is null, so boundary visibility then changes
            // only through explicit calls.
            RegisterUpdateDependencies(updater);

            _model.SensorgramCurves.SelectionChanged += OnSensorgramCurvesSelectionChanged;
            _pausedUpdate = new PausedAction(UpdatePrivate);
        }

        private void RegisterUpdateDependencies(IUpdateModule updater)
        {
            if (updater != null)
            {
                // Ties the SensorgramShowBoundariesChanged trigger to ShowBoundariesChanged.
                updater.RegisterUpdateDependency(
                    new List<Trigger>
                    {
                        UpdateChartSettingsTriggers.SensorgramShowBoundariesChanged
                    },
                    ShowBoundariesChanged,
                    Enumerable.Empty<Trigger>());
            }
        }

        private void OnSensorgramCurvesSelectionChanged(object sender, CurveSetChangedEventArgs args)
        {
            RaisePropertyChanged(() => Selected);
            RaisePropertyChanged(() => MenuItems);

            // Chooses the curve for the reference line: first the first curve newly added, else
            // the last curve removed, else the first selected. Example: old {A}, new {A,B} gives
            // B; old {A,B}, new {A} gives B; identical sets give the first of the new set; two
            // empty sets give null.
            var curveAddedLast = args.NewSet.Where(c => !args.OldSet.Contains(c)).FirstOrDefault() ??
                                 args.OldSet.Where(c => !args.NewSet.Contains(c)).LastOrDefault() ??
                                 args.NewSet.FirstOrDefault();
            // Yields null when the chosen curve has no view model in Curves, for example before
            // the first PopulateChart.
            var curveViewModel = Curves.Cast<SensorgramCurveViewModel>().FirstOrDefault(c => c.Curve.Equals(curveAddedLast));
            SensorgramChartSettingsViewModel.ReferenceLineViewModel.ShowCurve(curveViewModel);
        }

        public void UpdateContextMenuItems()
        {
            RaisePropertyChanged(() => MenuItems);
        }

        private void SetupSensorgramChartSettingsListeners()
        {
            _colorByViewModel.AddSelectedColorByCallback(this);
        }

        private void UpdateChartColors()
        {
            // Casts each item in Curves to SensorgramCurveViewModel.
            foreach (SensorgramCurveViewModel curve in Curves)
            {
                curve.UpdateColor();
            }
        }

        public void ShowBoundariesChanged()
        {
            // Refreshes the boundaries before notifying, so bindings to BoundaryLinesShown read
            // the updated lines.
            SensorgramChartBoundaries.BoundaryLineChanged();
            RaisePropertyChanged(() => BoundaryLinesShown);
        }

        public void BoundaryLineChanged()
        {
            SensorgramChartBoundaries.BoundaryLineChanged();
            // Resets the zoom only if the user has not zoomed, so a changed boundary stays in view
            // without discarding a manual zoom.
            ChartSettings.ZoomOutIfNotZoomed();
        }

        public void BoundaryLineChangedFromViewModel()
        {
            // Same as BoundaryLineChanged, but for values edited in the view model, which go
            // through their own boundaries entry point.
            SensorgramChartBoundaries.SensorgramBoundariesValuesChangedFromViewModel();
            ChartSettings.ZoomOutIfNotZoomed();
        }

        public int UpdateCountForTests { get; set; }

        public void Update()
        {
            _pausedUpdate.InvokeIfNotPaused();
        }

        private void UpdatePrivate()
        {
            // The alignments are refreshed before PopulateChart because YAxisText reads the
            // selected Y-zero alignment item.
            RaisePropertyChanged(() => BoundaryLinesShown);
            AlignmentsViewModel.UpdateAfterCurvesChanged();
            PopulateChart();
            UpdateCountForTests++;
        }

        public void UpdateMarkers()
        {
            foreach (SensorgramCurveViewModel curve in Curves)
            {
                curve.UpdateMarkers();
            }
            ApplyCurveAdorners();
            ChartSettings.ZoomOutIfNotZoomed();

            RaisePropertyChanged(() => MenuItems);
            RaisePropertyChanged(() => BoundaryLinesShown);
        }

        private void PopulateChart()
        {
            // Creates fresh view models for every model curve on each populate, and drops the
            // previous ones.
            Curves = _model.SensorgramCurves.Values.Select(CreateCurveViewModel).ToList<IChartCurve>();
            var additionalCurves = _additionalSensorgramData?.GetAdditionalCurves(_model.SensorgramCurves.Values);
            if (additionalCurves != null)
            {
                Curves.AddRange(additionalCurves);
            }
            // Runs after the additional curves are added, so their visible points count too.
            UpdateIsAnyDataPointVisible();
            SensorgramChartSettingsViewModel.ReferenceLineViewModel.SetAvailableCurves(Curves.Cast<SensorgramCurveViewModel>().ToList());

            RaisePropertyChanged(() => Curves);
            RaisePropertyChanged(() => Selected);

            // With no curves, the axis texts and units keep their previous values.
            if (_model.SensorgramCurves.Values.Any())
            {
                ChartSettings.YAxis.Text = YAxisText();
                // The Y unit is blanked when normalization or adjusted response is active, because
                // the plotted values are then no longer in the raw unit.
                ChartSettings.YAxis.Unit = _model.IsNormalizationUsed || _model.IsAdjustedResponseActive ? "" : _model.AxisData.UnitY;
                ChartSettings.XAxis.Text = _model.AxisData.QuantityX;
                ChartSettings.XAxis.Unit = _model.AxisData.UnitX;
            }
            // Adorners run on the fresh Curves before the zoom reset, so the zoom reset covers
            // what they add.
            ApplyCurveAdorners();
            ChartSettings.ZoomOutIfNotZoomed();
            UpdateChartCaption();

            RaisePropertyChanged(() => Legend);
        }

        private void UpdateIsAnyDataPointVisible()
        {
            // NaN samples count as no data. Example: one visible curve whose samples are all NaN,
            // plus a hidden curve with real values, gives false.
            IsAnyDataPointVisible = Curves
                .Where(c => c.Visible)
                .Any(c => c.Points.SamplesPoints.Any(y => !double.IsNaN(y)));
        }

        public void UpdateAfterExcludedDataVisibleChanged()
        {
            UpdateMarkers();
            SensorgramChartSettingsViewModel.ExcludeDataUpdated();
        }

        private IChartCurve CreateCurveViewModel(ICurveModel curve)
        {
            // The tooltip lambda captures the model curve, so a tooltip is built only when the
            // view asks for one.
            return new SensorgramCurveViewModel(
                    curve, _colorByViewModel, selectable : true, 
                    tooltipProvider : () => _curveTooltip.CreateTooltip(curve),
                    showHideMarkersCallback: _showHideMarkersCallback);
        }

        private void UpdateChartCaption()
        {
            SensorgramChartSettingsViewModel.ChartCaptionViewModel.UpdateCaption();
        }

        private string PriorText()
        {
            // The combined case is tested first. Otherwise the normalization branch would match
            // and drop the word "adjusted".
            if (_model.IsNormalizationUsed && _model.IsAdjustedResponseActive)
            {
                return "Normalized adjusted ";
            }
            if (_model.IsNormalizationUsed)
            {
                return "Normalized ";
            }
            if (_model.IsAdjustedResponseActive)
            {
                return "Adjusted ";
            }
            return string.Empty;
        }

        private string YAxisText()
        {
            string yAxisText = PriorText() + _model.AxisData.QuantityY;
            AlignmentDetailViewModel yAlignmentsZeroDetailsSelectedItem = AlignmentsViewModel.YAlignmentsZeroDetailsSelectedItem;
            if (yAlignmentsZeroDetailsSelectedItem != null)
            {
                // Example: with normalization on, a Y quantity of "Response" and a selected item
                // named "Baseline", this gives "Normalized Response (0 = Baseline)", formatted
                // with the current culture.
                return String.Format(CultureInfo.CurrentCulture, "{0} (0 = {1})", yAxisText, 
                                                                        yAlignmentsZeroDetailsSelectedItem.DisplayName);
            }
            return yAxisText;
        }

        private void ApplyCurveAdorners()
        {
            foreach (ISensorgramCurveAdorner adorner in _curveAdorners)
            {
                // Each adorner gets this view model and the model curves, so it can add chart
                // elements based on the current data.
                adorner.Apply(this, _model.SensorgramCurves.Values);
            }
        }

        public void ApplyCurveAdorner(ISensorgramCurveAdorner adorner)
        {
            // Applies one adorner on its own without re-running the others, then resets the zoom
            // if the user has not zoomed.
            adorner.Apply(this, _model.SensorgramCurves.Values);
            ChartSettings.ZoomOutIfNotZoomed();
        }

        public void AlignmentChanged()
        {
            // The settings callback is optional. The forwarding call runs through InvokePaused on
            // the same PausedAction that Update uses.
            _pausedUpdate.InvokePaused(() => _settingsChangedCallback?.AlignmentChanged());
        }

        public void ColorByChanged()
        {
            // Only forwards the change. The recoloring of existing curves happens in
            // SetColorForCurves.
            _settingsChangedCallback?.ColorByChanged();
        }

        void IAdornerSettingsChangedCallback.AdornerSettingsChanged()
        {
            // Re-applies all adorners without rebuilding the curves or resetting the zoom.
            ApplyCurveAdorners();
        }

        public void SetColorForCurves()
        {
            // Recolors the existing view models in place and then refreshes the legend, whose
            // items come from the same color-by settings.
            UpdateChartColors();
            RaisePropertyChanged(() => Legend);
        }

        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "<SensorgramChartSettingsViewModel>k__BackingField",
            Justification = "It is disposed. False warning.")]
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed",
            MessageId = "<SensorgramChartBoundaries>k__BackingField")]
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated calls release the owned objects only once, while
            // base.Dispose still runs on every call.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Unsubscribes first, so that the model's event no longer references this view
                    // model.
                    _model.SensorgramCurves.SelectionChanged -= OnSensorgramCurvesSelectionChanged;
                    AlignmentsViewModel.Dispose();
                    AlignmentsViewModel = null;
                    SensorgramChartSettingsViewModel?.Dispose();
                    SensorgramChartBoundaries.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the legend from the color-by legend for the given curves. The Legend property
        /// passes all model curves.
        /// </summary>
        public LegendViewModel LegendForCurves(List<ICurveModel> curves)
        {
            return _legend.CreateLegendItems(curves);
        }

        /// <summary>
        /// Exposes the key mapping that the color-by legend maintains.
        /// </summary>
        public CurveKeyToLegendKeyMap CurveKeyToLegendKeyMap => _legend.CurveKeyToLegendKeyMap;
    }
}
