/*
 * Drives the blank subtraction dialog, which shows one chart of report points before subtraction
 * and one after, above a table of per-row settings. The constructor prepares the model's report
 * points, builds the table view model and fills both charts. After that, any property change
 * raised by the table redraws both charts from the model's data for the selected row. Apply asks
 * the user for confirmation before it tells the model to apply. Cancel closes the model without
 * applying. Each of them then runs the callback supplied by the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionDialogViewModel : Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels.ReportPointAdjustmentViewModelBase
    {
        #region members
        /// <summary>
        /// The model is shared with the base class and the table view model, and it holds all the
        /// before and after point data.
        /// </summary>
        private readonly BlankSubtractionModel _model;
        private readonly IDialogService _dialogService;
        private readonly Action _onApplyAction;
        private readonly Action _onCancelAction;
        private readonly BlankSubtractionTableViewModel _tableViewModel;
        private readonly IAssignedAdjustmentResponseTypeProvider _assignedAdjustmentResponseTypeProvider;
        private bool _disposed;

        public int SelectedBlankSampleName { get; set; }

        public bool AdjustmentPossible
        {
            get { return _model.AdjustmentPossible; }
        }

        public BlankSubtractionTableViewModel BlankSubtractionTable
        {
            get { return _tableViewModel; }
        }

        /// <summary>
        /// This is recomputed from the model on every read, so it always reflects the model's
        /// current state.
        /// </summary>
        public List<string> ReportPointList
        {
            get { return _model.FindAvailableSampleReportPoints(true); }
        }
        #endregion

        #region construction & initialization

        internal BlankSubtractionDialogViewModel(BlankSubtractionModel model,
            bool showExcludedData,
            IDialogService dialogService,
            Action onApplyAction,
            Action onCancelAction,
            IGxPFeature gxPFeature,
            IAssignedAdjustmentResponseTypeProvider assignedAdjustmentResponseTypeProvider,
            ICurveTooltip curveTooltip)
            : base (model, showExcludedData, gxPFeature, curveTooltip, new BlankSubtractionChartViewModelFactory())
        {
            Title = "Blank subtraction";
            _model = model;
            _dialogService = dialogService;
            _onApplyAction = onApplyAction;
            _onCancelAction = onCancelAction;
            _assignedAdjustmentResponseTypeProvider = assignedAdjustmentResponseTypeProvider;

            // These two calls run before the table view model and the charts are built, so both of
            // those read the model in the state these calls leave it in.
            _model.AssignLocalReportPoints();
            _model.ControlAndResetReportPointToView();

            _tableViewModel = new BlankSubtractionTableViewModel(_model.TableModel, gxPFeature);

            FillBeforeChart();
            FillAfterChart();

            // The handler is subscribed only after the first fill, so building the charts here
            // does not trigger a second redraw.
            _tableViewModel.PropertyChanged += _tableViewModel_PropertyChanged;
        }

        void _tableViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This reacts to any table property, including SelectedRow and the row changes that
            // the table forwards, by redrawing both charts.
            DrawCharts();
        }

        protected override void DrawCharts()
        {
            FillBeforeChart();
            FillAfterChart();
        }

        private void FillBeforeChart()
        {
            // The before chart gets the sample, positive control, blank and passive control points
            // for the selected row, taken from the model's pre-subtraction data.
            BeforeChartViewModel.Points = CreateChartPoints(
                _model.SampleReportPointsBeforeForSelectedRow, 
                _model.PositiveControlReportPointsBeforeForSelectedRow, 
                _model.BlankReportPointsBeforeForSelectedRow, 
                _model.PassiveControlReportPointsBeforeForSelectedRow, 
                false);
            UpdateAxisLabels(BeforeChartViewModel);
            BeforeChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
        }

        private void FillAfterChart()
        {			
            AfterChartViewModel.Points = CreateChartPoints(
                _model.SampleReportPointsAfterForSelectedRow, 
                _model.PositiveControlReportPointsAfterForSelectedRow,
                _model.BlankReportPointsAfterForSelectedRow, 
                _model.PassiveControlReportPointsAfterForSelectedRow, 
                true);
            UpdateAxisLabels(AfterChartViewModel);
            AfterChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
        }
		
        /// <summary>
        /// The labels are rebuilt on every redraw, so a change in the assigned response type or the
        /// selected report point appears the next time the charts are drawn.
        /// </summary>
        private void UpdateAxisLabels(EvaluationChartBaseViewModel chartViewModel)
        {
            if (_assignedAdjustmentResponseTypeProvider.AssignedAdjustmentResponseType == AdjustmentResponseType.Slope)
            {
                chartViewModel.LeftAxis.Unit = "RU/s";
                // The left axis shows the selected report point's name followed by " Slope", with
                // the unit RU/s. Any other response type gets " Relative" with the unit RU.
                chartViewModel.LeftAxis.Text = SelectedReportPoint + " Slope";
            }
            else
            {
                chartViewModel.LeftAxis.Unit = "RU";
                chartViewModel.LeftAxis.Text = SelectedReportPoint + " Relative";
            }
            chartViewModel.BottomAxis.Text = "Run, Cycle";
            chartViewModel.BottomAxis.MajorTickLabelProvider = new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture);
        }
        #endregion

        #region Commands
        public ICommand ApplyCommand
        {
            // Each read returns a new DelegateCommand bound to ApplyFromCommand.
            get { return new DelegateCommand(ApplyFromCommand); }
        }

        public void ApplyFromCommand()
        {
            // If the user declines, the model is left unchanged and the apply callback does not
            // run.
            if(!GetConfirmationFromUser(_model, _dialogService))
            {
                return;
            }

            _model.ApplyUsingAdjustments();
            _onApplyAction.Invoke();
        }

        /// <summary>
        /// This works like ApplyFromCommand but calls the model's non-adjusting apply, and no
        /// command in this class exposes it.
        /// </summary>
        public void ApplyNotUsingAdjustments()
        {
            if (!GetConfirmationFromUser(_model, _dialogService))
            {
                return;
            }

            _model.ApplyNotUsingAdjustments();
            _onApplyAction.Invoke();
        }

        public ICommand CancelCommand
        {
            get { return new DelegateCommand(CancelFromCommand); }
        }

        private void CancelFromCommand()
        {
            // The model is closed first, so the cancel callback runs only after the changes have
            // been discarded.
            _model.CloseWithoutApplyingChanges();
            _onCancelAction.Invoke();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The handler is detached before the table is disposed, so the table cannot
                    // trigger a redraw while it is being torn down.
                    _tableViewModel.PropertyChanged -= _tableViewModel_PropertyChanged;
                    _tableViewModel.Dispose();
                }
                _disposed = true;
            }
            // The base class is disposed on every call, including repeated ones, while the
            // _disposed flag guards only this class's own cleanup.
            base.Dispose(disposing);
        }
    }
}
