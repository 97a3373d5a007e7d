/*
 * Provides the common base for report point adjustment dialogs. It builds a before chart and an
 * after chart over the same adjusted model, each with its own axis settings, and redraws them
 * whenever markers or exclusions on the model's curves change or a different report point type is
 * selected. Derived classes supply the drawing by overriding DrawCharts, and they build chart
 * points from report point groups with CreateChartPoints. Subscriptions to the model's marker
 * assignment are made in the constructor and removed in Dispose.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    public abstract class ReportPointAdjustmentViewModelBase : ValidatingViewModel
    {
        /// <summary>
        /// Set once from the constructor argument, for derived view models to read.
        /// </summary>
        protected bool ShowExcludedData { get; }
        private readonly AdjustedModelBase _model;
        private readonly IGxPFeature _gxPFeature;
        private readonly ICurveTooltip _curveTooltip;

        public const string AffectOthersMessage = "Applying adjustment changes will affect other performed adjustments.";
        public const string ApplyAdjustmentButtonText = "_Apply changes";
        public const string CancelButtonText = "_Cancel";

        protected ReportPointAdjustmentViewModelBase(AdjustedModelBase model, bool showExcluded, IGxPFeature gxPFeature, ICurveTooltip curveTooltip, IReportPointAdjustmentChartViewModelFactory chartViewModelFactory)
        {
            _model = model;
            _gxPFeature = gxPFeature;
            _curveTooltip = curveTooltip;
            ShowExcludedData = showExcluded;
            // Two separate settings objects are created, so edits to one chart's axes leave the
            // other chart's settings unchanged.
            var beforeChartSettings = CreateChartSettings(gxPFeature);
            var afterChartSettings = CreateChartSettings(gxPFeature);

            // One context menu creator, built over all curves of the model, is shared by both
            // charts.
            var menucreator = ChartContextMenu.CreateAdjustmentChartMenuCreator(_model.CurveMarkerAssignment, new SelectableCurvesAdaptor(_model.AllCurves));

            BeforeChartViewModel = chartViewModelFactory.CreateChartViewModel(model, beforeChartSettings, menucreator, gxPFeature);
            AfterChartViewModel = chartViewModelFactory.CreateChartViewModel(model, afterChartSettings, menucreator, gxPFeature);

            // Both events route to the same redraw. The handlers keep this view model reachable
            // from the model until Dispose unsubscribes them.
            _model.CurveMarkerAssignment.ExcludeUpdated += HandleMarkerExcludedUpdate;
            _model.CurveMarkerAssignment.MarkersUpdated += HandleMarkerExcludedUpdate;
        }

        private static ChartSettingsViewModel CreateChartSettings(IGxPFeature gxPFeature)
        {
            return new ChartSettingsViewModel(
                    new ChartSettingsModel(new ChartSettingsEntity()),
                    new NoSelection(),
                    gxPFeature)
                {
                    // Both charts start with the same axes: reference response in RU on X, and
                    // active minus reference response in RU on Y.
                    XAxis = { Text = "Response (Reference)", Unit = "RU" },
                    YAxis = { Text = "Response (Active-Reference)", Unit = "RU" }
                };
        }

        private void HandleMarkerExcludedUpdate(object sender, CurveMarkerUpdateEventArgs e)
        {
            // Event details are ignored; any marker or exclusion change redraws everything.
            DrawCharts();
        }

        public string Title { get; protected set; }

        public EvaluationPointChartViewModel BeforeChartViewModel { get; }
        public EvaluationPointChartViewModel AfterChartViewModel { get; }
        public string BeforeLeftAxisText { get; set; }
        public string BeforeLeftAxisUnit { get; set; }
        public string BeforeBottomAxisText { get; set; }
        public string BeforeBottomAxisUnit { get; set; }
        public string AfterLeftAxisText { get; set; }
        public string AfterLeftAxisUnit { get; set; }
        public string AfterBottomAxisText { get; set; }
        public string AfterBottomAxisUnit { get; set; }

        public string SelectedReportPoint
        {
            get { return _model.SelectedReportPointTypeToView; }
            // The model is updated before the redraw, so DrawCharts sees the new report point
            // type.
            set
            {
                _model.SelectedReportPointTypeToView = value;
                DrawCharts();
            }
        }

        public bool UseAdjustments
        {
            // Unlike SelectedReportPoint, changing this does not redraw the charts.
            get { return _model.UseAdjustments; }
            set { _model.UseAdjustments = value; }
        }

        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        /// <summary>
        /// Empty by default, so the base redraws nothing until a derived class overrides it.
        /// </summary>
        protected virtual void DrawCharts() { }

        /// <summary>
        /// Builds plot points in the order samples, positive controls, negative controls, passive
        /// controls; a null group is skipped rather than thrown on. Each point sits at X =
        /// XPosition and Y = Response(adjusted), so a report point with XPosition 3,
        /// AdjustedResponseIn 12.5 and adjusted false lands at (3, 12.5).
        /// </summary>
        protected List<IChartPoint> CreateChartPoints(IEnumerable<ReportPointModel> sampleReportPoints,
            IEnumerable<ReportPointModel> positiveReportPoints,
            IEnumerable<ReportPointModel> negativeReportPoints,
            IEnumerable<ReportPointModel> passiveReportPoints, bool adjusted)
        {
            var points = new List<IChartPoint>();

            if (sampleReportPoints != null)
            {
                points.AddRange(sampleReportPoints.Select(s => new ReportPointPlotPointViewModel(s, new Point(s.XPosition, s.Response(adjusted)), ReportPointDisplayType.Sample, _curveTooltip)).Cast<IChartPoint>().ToList());
            }
            if (positiveReportPoints != null)
            {
                points.AddRange(positiveReportPoints.Select(s => new ReportPointPlotPointViewModel(s, new Point(s.XPosition, s.Response(adjusted)), ReportPointDisplayType.PositiveControl, _curveTooltip)).Cast<IChartPoint>().ToList());
            }
            if (negativeReportPoints != null)
            {
                points.AddRange(negativeReportPoints.Select(s => new ReportPointPlotPointViewModel(s, new Point(s.XPosition, s.Response(adjusted)), ReportPointDisplayType.NegativeControl, _curveTooltip)).Cast<IChartPoint>().ToList());
            }
            if (passiveReportPoints != null)
            {
                points.AddRange(passiveReportPoints.Select(s => new ReportPointPlotPointViewModel(s, new Point(s.XPosition, s.Response(adjusted)), ReportPointDisplayType.PassiveControl, _curveTooltip)).Cast<IChartPoint>().ToList());
            }
            return points;
        }

        public static bool GetConfirmationFromUser(AdjustedModelBase model, IDialogService dialogService)
        {
            // When the model reports no effect on other adjustments, no dialog is shown and the
            // call returns true.
            if (!model.AdjustmentsWillAffectOthers)
                return true;

            // Only the Yes button counts as confirmation; Cancel or any other response returns
            // false.
            return dialogService.ShowMessageBox(AffectOthersMessage,
                new[]
                {
                    new DialogCommandButtonViewModel(
                    ApplyAdjustmentButtonText,
                    DialogResponse.Yes,
                    isCancel: false,
                    isDefault: false),
                    new DialogCommandButtonViewModel(
                    CancelButtonText,
                    DialogResponse.Cancel,
                    isCancel: true,
                    isDefault: false)
                },
                DialogImage.Question) == DialogResponse.Yes;
        }

        #region Cleanup

        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls unsubscribe and dispose the charts only once,
            // while the base Dispose still runs every time.
            if (!_disposed)
            {
                if (disposing)
                {
                    _model.CurveMarkerAssignment.ExcludeUpdated -= HandleMarkerExcludedUpdate;
                    _model.CurveMarkerAssignment.MarkersUpdated -= HandleMarkerExcludedUpdate;
                    BeforeChartViewModel.Dispose();
                    AfterChartViewModel.Dispose();
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }

        private bool _disposed;

        #endregion
    }
}
