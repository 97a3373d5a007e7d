/*
 * Shows a dialog for adjusting report points against controls, with a "before" and an "after"
 * chart of sample, positive, negative and passive control points for the table's selected row,
 * plus fitted control curves. The constructor prepares the model, builds the table view model from
 * the model's table and fills both charts, in that order. After that, any property change on the
 * table view model refills both charts. On the before chart, a horizontal reference line for the
 * negative control writes its moved position back to the model and refills only the after chart.
 * The apply paths ask the user to confirm, call the model and then the apply callback, while
 * cancel closes without applying and calls the cancel callback.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.AdjustmentForControl
{
    /// <summary>
    /// Adds control-specific chart contents, axis labels and apply/cancel handling on top of the
    /// shared report point adjustment base.
    /// </summary>
    public class AdjustmentForControlDialogViewModel :
        ReportPointAdjustmentViewModelBase
    {
        private readonly AdjustmentForControlModel _model;
        private readonly IDialogService _dialogService;
        private readonly System.Action _onApplyAction;
        private readonly System.Action _onCancelAction;
        private readonly AdjustmentForControlTableViewModel _tableViewModel;
        private readonly IAssignedAdjustmentResponseTypeProvider _assignedAdjustmentResponseTypeProvider;
        /// <summary>
        /// Guards Dispose so the table view model is unsubscribed and disposed at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Null until a row first uses a negative reference line, and replaced with a new line each
        /// time the before chart is redrawn for such a row.
        /// </summary>
        protected HorizontalLine NegativeRefLine { get; set; }

        /// <summary>
        /// Read from the provider on every access, so the axis labels follow its current value at
        /// each redraw.
        /// </summary>
        private bool IsSlope => _assignedAdjustmentResponseTypeProvider.AssignedAdjustmentResponseType == AdjustmentResponseType.Slope;

        internal AdjustmentForControlDialogViewModel(
            AdjustmentForControlModel model,
            bool showExcludedData,
            IDialogService dialogService,
            System.Action onApplyAction,
            System.Action onCancelAction,
            IGxPFeature gxPFeature,
            IAssignedAdjustmentResponseTypeProvider assignedAdjustmentResponseTypeProvider)
            : base(model, showExcludedData, gxPFeature, new CurveTooltip(model.CurveTooltipInjectionDataProvider), new AdjustmentForControlChartViewModelFactory())
        {
            Title = "Adjustment for controls";

            _model = model;
            _dialogService = dialogService;
            _onApplyAction = onApplyAction;
            _onCancelAction = onCancelAction;
            _assignedAdjustmentResponseTypeProvider = assignedAdjustmentResponseTypeProvider;

            // Local report points are assigned before the control and reset report point are put
            // into view, and both happen before the table view model is created from
            // _model.TableModel, so the table and charts read prepared data.
            _model.AssignLocalReportPoints();
            _model.ControlAndResetReportPointToView();

            _tableViewModel = new AdjustmentForControlTableViewModel(_model.TableModel, gxPFeature);

            // The handler is attached only after this initial fill, so the constructor draws each
            // chart once and later redraws come from table changes.
            FillBeforeChart();
            FillAfterChart();

            _tableViewModel.PropertyChanged += _tableViewModel_PropertyChanged;
        }

        void _tableViewModel_PropertyChanged(
            object sender,
            PropertyChangedEventArgs e)
        {
            // Redraws on every property change of the table view model, whatever the property
            // name.
            DrawCharts();
        }

        /// <summary>
        /// Refills both charts from the model's current state for the selected row; the table
        /// handler above redraws through this method.
        /// </summary>
        protected override void DrawCharts()
        {
            FillBeforeChart();
            FillAfterChart();
        }

        public AdjustmentForControlTableViewModel AdjustmentForControlTable => _tableViewModel;

        /// <summary>
        /// Built again by the model on every read, with true passed as its argument.
        /// </summary>
        public List<string> ReportPointList => _model.FindAvailableSampleReportPoints(true);

        private void FillBeforeChart()
        {
            // The last argument is false for the before chart and true for the after chart; the
            // four point sets are otherwise the same kinds.
            BeforeChartViewModel.Points = CreateChartPoints(
                _model.SampleReportPointsBeforeForSelectedRow,
                _model.PositiveControlPointsBeforeForSelectedRow,
                _model.NegativeControlPointsBeforeForSelectedRow,
                _model.PassiveControlPointsBeforeForSelectedRow,
                false);

            UpdateAxisLabels(BeforeChartViewModel);

            DrawFittedCurvesBefore();

            // Runs last, after points, labels and curves are set.
            BeforeChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
        }

        /// <summary>
        /// Picks the left axis label in three cases. With selected report point "R1": if any
        /// earlier adjustment is active, the text is "R1 Adjusted" with an empty unit; otherwise a
        /// slope response gives "R1 Slope" in RU/s, and any other response gives "R1 Relative" in
        /// RU.
        /// </summary>
        private void UpdateAxisLabels(EvaluationChartBaseViewModel chartViewModel)
        {
            if (_model.AnyPreviousAdjustmentActive)
            {
                chartViewModel.LeftAxis.Unit = "";
                chartViewModel.LeftAxis.Text = SelectedReportPoint + " Adjusted";
            }
            else
            {
                if (IsSlope)
                {
                    chartViewModel.LeftAxis.Unit = "RU/s";
                    chartViewModel.LeftAxis.Text = SelectedReportPoint + " Slope";
                }
                else
                {
                    chartViewModel.LeftAxis.Unit = "RU";
                    chartViewModel.LeftAxis.Text = SelectedReportPoint + " Relative";
                }
            }

            // The bottom axis text and label provider are the same in every case.
            chartViewModel.BottomAxis.Text = "Run, Cycle";
            chartViewModel.BottomAxis.MajorTickLabelProvider =
                new EvaluationChartLabelProvider(true, System.Globalization.CultureInfo.CurrentCulture);
        }

        private void FillAfterChart()
        {
            AfterChartViewModel.Points = CreateChartPoints(
                _model.SampleReportPointsAfterForSelectedRow,
                _model.PositiveControlPointsAfterForSelectedRow,
                _model.NegativeControlPointsAfterForSelectedRow,
                _model.PassiveControlPointsAfterForSelectedRow,
                true);

            UpdateAfterAxisLabels();

            DrawFittedCurvesAfter();

            AfterChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
        }

        private void UpdateAfterAxisLabels()
        {
            // With a positive control selected, the text names that control as the 100 %
            // reference; otherwise it reuses the slope or relative wording, and unlike the before
            // chart there is no "Adjusted" case.
            var leftAxisText = _model.PositiveControlSelected
                ? $"Adjusted response ({_model.TableModel.SelectedRow.SelectedPositiveControl} = 100 %)"
                : SelectedReportPoint + (IsSlope ? " Slope" : " Relative");
            AfterChartViewModel.LeftAxis.Text = leftAxisText;
            // The after chart's left axis unit is always empty.
            AfterChartViewModel.LeftAxis.Unit = "";
            AfterChartViewModel.BottomAxis.Text = "Run, Cycle";
            AfterChartViewModel.BottomAxis.MajorTickLabelProvider =
                new EvaluationChartLabelProvider(true, System.Globalization.CultureInfo.CurrentCulture);
        }

        public bool AdjustmentPossible => _model.AdjustmentPossible;

        private void DrawFittedCurvesBefore()
        {
            // Detaches the handler from the previous line and clears the boundaries first, so an
            // old line no longer writes to the model and no line stays on the chart for a row
            // without one.
            if (NegativeRefLine != null)
            {
                NegativeRefLine.PropertyChanged -= UpdateNegRefLine;
                BeforeChartViewModel.BoundaryLines = new List<IChartBoundary>();
            }

            var curves = new List<IChartCurve>();

            if (_model.CanAdjustPositiveControlsOnSelectedRow)
            {
                curves.AddRange(
                    CreatePositiveControlsFittedCurve(
                        _model.PositiveControlFittedPointsBefore));
            }

            // A reference line takes the place of the negative control fitted curves; the line is
            // built with !IsLocked as its flag and starts at the model's stored value.
            if (_model.UseReferenceLineForNegativeControlOnSelectedRow)
            {
                NegativeRefLine = new HorizontalLine(!IsLocked) { Position = _model.NegativeRefLineValue };
                NegativeRefLine.PropertyChanged += UpdateNegRefLine;
                BeforeChartViewModel.BoundaryLines = new List<IChartBoundary> { NegativeRefLine };
            }
            else if (_model.CanAdjustNegativeControlsOnSelectedRow)
            {
                curves.AddRange(
                    CreateNegativeControlsFittedCurve(
                        _model.NegativeControlFittedPointsBefore));
            }

            BeforeChartViewModel.Curves = curves;
        }

        private void DrawFittedCurvesAfter()
        {
            AfterChartViewModel.BoundaryLines = new List<IChartBoundary>();

            // The after chart shows fitted curves only when both positive and negative controls
            // can be adjusted; otherwise it is left with no curves and no boundary lines.
            if (!_model.CanAdjustPositiveControlsOnSelectedRow ||
                !_model.CanAdjustNegativeControlsOnSelectedRow)
            {
                AfterChartViewModel.Curves = new List<IChartCurve>();
                return;
            }

            var curves = new List<IChartCurve>();
            curves.AddRange(
                CreatePositiveControlsFittedCurve(_model.PositiveControlFittedPointsAfter));

            // With a reference line, the after chart gets a fixed line at position 0, built with
            // false, in place of the negative fitted curves.
            if (_model.UseReferenceLineForNegativeControlOnSelectedRow)
            {
                AfterChartViewModel.BoundaryLines = new List<IChartBoundary> { new HorizontalLine(false) { Position = 0} };
            }
            else
            {
                curves.AddRange(
                    CreateNegativeControlsFittedCurve(
                        _model.NegativeControlFittedPointsAfter));
            }

            AfterChartViewModel.Curves = curves;
        }

        /// <summary>
        /// Makes one FitCurve per inner point list, so an empty outer list yields no curves; the
        /// lazy Select is enumerated at once by the callers' AddRange.
        /// </summary>
        private static IEnumerable<IChartCurve> CreatePositiveControlsFittedCurve(List<List<Point>> pointsList)
        {
            return pointsList.Select(
                    points =>
                        new FitCurve(
                            points,
                            "Positive control fitted curve",
                            Common.Resources.Styles.BrushesAndCommon.ChartColors.GetBrushFromColor(Common.Resources.Styles.BrushesAndCommon.ChartColor.LightGreen)));
        }

        private static IEnumerable<IChartCurve> CreateNegativeControlsFittedCurve(List<List<Point>> pointsList)
        {
            return pointsList.Select(
                    points =>
                        new FitCurve(
                            points,
                            "Negative control fitted curve",
                            Common.Resources.Styles.BrushesAndCommon.ChartColors.GetBrushFromColor(Common.Resources.Styles.BrushesAndCommon.ChartColor.PaleVioletRed)));
        }

        private void UpdateNegRefLine(
            object o,
            System.EventArgs eventArgs)
        {
            // Moves of 0.0001 or less are ignored. With the model at 1.0, a line at 1.00005
            // returns here, while a line at 1.2 stores 1.2 in the model and refills the after
            // chart. A NaN difference also returns, because the comparison is false.
            if (!(System.Math.Abs(_model.NegativeRefLineValue - NegativeRefLine.Position) > 0.0001))
            {
                return;
            }

            _model.NegativeRefLineValue = NegativeRefLine.Position;
            // Only the after chart is refilled, so the before chart's line object and its
            // subscription stay in place.
            FillAfterChart();
        }

        /// <summary>
        /// Gets the apply command.
        /// </summary>
        /// <value>
        /// The apply command.
        /// </value>
        public ICommand ApplyCommand => new Common.Commands.DelegateCommand(ApplyFromCommand);

        /// <summary>
        /// Applies from command.
        /// </summary>
        private void ApplyFromCommand()
        {
            // If the user does not confirm, the model is not changed and no callback runs.
            if (!GetConfirmationFromUser(_model, _dialogService))
            {
                return;
            }

            // Detached before applying, so later moves of the line no longer write into the model.
            if (NegativeRefLine != null)
            {
                NegativeRefLine.PropertyChanged -= UpdateNegRefLine;
            }
            _model.ApplyUsingAdjustments();
            _onApplyAction();
        }

        /// <summary>
        /// Same confirmation as the apply command, then applies through the model without the
        /// adjustments.
        /// </summary>
        public void ApplyNotUsingAdjustments()
        {
            if (!GetConfirmationFromUser(_model, _dialogService))
            {
                return;
            }

            _model.ApplyNotUsingAdjustments();
            _onApplyAction();
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public ICommand CancelCommand => new Common.Commands.DelegateCommand(CancelFromCommand);

        /// <summary>
        /// Cancels from command.
        /// </summary>
        private void CancelFromCommand()
        {
            // Cancel asks for no confirmation; it detaches the reference line handler, then closes
            // the model without applying.
            if (NegativeRefLine != null)
            {
                NegativeRefLine.PropertyChanged -= UpdateNegRefLine;
            }
            _model.CloseWithoutApplyingChanges();
            _onCancelAction.Invoke();
        }

        /// <summary>
        /// The table unsubscribe and dispose run once and only when disposing is true, while
        /// base.Dispose is called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _tableViewModel.PropertyChanged -= _tableViewModel_PropertyChanged;
                    _tableViewModel.Dispose();
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
