/*
 * Drives the dialog that adjusts Rmax for ligand decay. The constructor assigns the model's local
 * report points, builds the table view model over the model's table, and draws the before chart
 * from the selected row's positive-control points. The table raises PropertyChanged when the
 * selected row changes and when any row property changes, and each of these redraws that chart.
 * Apply asks the user to confirm, applies the model's adjustments and raises RequestClosed.
 * Cancel, which also runs after external changes, raises RequestClosed and then closes the model
 * without applying; DialogResult records which of the two ended the dialog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
  public class RmaxLigandDecayDialogViewModel : ReportPointAdjustmentViewModelBase
  {
    #region Fields

    private readonly AdjustmentForControlModel _model;
    private readonly IDialogService _dialogService;
    private readonly RmaxLigandDecayTableViewModel _tableViewModel;
    private ICommand _applyCommand;

    #endregion

    /// <summary>
    /// Raised by both apply and cancel so the hosting view can close, and DialogResult is already
    /// set when it fires.
    /// </summary>
    public event EventHandler RequestClosed;

    #region Properties

    public CurveMarkerAssignmentModel ModelCurveMarkerAssignment => _model.CurveMarkerAssignment;

    public RmaxLigandDecayTableViewModel RmaxLigandDecayTable => _tableViewModel;

    #endregion

    #region Constructor

    public RmaxLigandDecayDialogViewModel(AdjustmentForControlModel model, IDialogService dialogService, bool showExcludedData, IGxPFeature gxPFeature, ICurveTooltip curveTooltip)
      : base(model, showExcludedData, gxPFeature, curveTooltip, new RmaxLigandDecayChartViewModelFactory())
    {
      Title = "Adjust Rmax for ligand decay";
      _model = model ?? throw new ArgumentNullException(nameof(model));
      _dialogService = dialogService;

      // Runs before the table view model is created, so that table is built over a model whose
      // local report points are already assigned.
      _model.AssignLocalReportPoints();
      _tableViewModel = new RmaxLigandDecayTableViewModel(_model.TableModel, gxPFeature);

      DrawBeforeChart();
      // Subscribed after the first draw, so construction draws exactly once; afterwards every
      // table notification redraws, whatever the property name.
      _tableViewModel.PropertyChanged += _tableViewModel_PropertyChanged;
    }

    #endregion

    private void _tableViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      DrawCharts();
    }

    protected override void DrawCharts()
    {
      DrawBeforeChart();
    }

    private void DrawBeforeChart()
    {
      // Only the active positive-control points of the selected row are plotted; the other point
      // sets are passed as null and the final flag as false.
      BeforeChartViewModel.Points = CreateChartPoints(null,
                                                      _model.ActivePositiveControlPointsBeforeForSelectedRow,
                                                      null,
                                                      null,
                                                      false);

      DrawFittedCurvesBefore();

      UpdateAxisLabels(BeforeChartViewModel);

      BeforeChartViewModel.ChartSettings.ZoomOutIfNotZoomed();
    }

    private void UpdateAxisLabels(EvaluationChartBaseViewModel chartViewModel)
    {
      var selectedRow = _model.TableModel.SelectedRow;
      chartViewModel.LeftAxis.Unit = "RU";
      // For example, a selected report point named X gives the left axis text "X Relative"; with
      // no selected row the text is empty.
      chartViewModel.LeftAxis.Text = selectedRow != null ? selectedRow.SelectedReportPoint + " Relative" : string.Empty;
      chartViewModel.BottomAxis.Text = "Run, Cycle";
      chartViewModel.BottomAxis.MajorTickLabelProvider = new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture);
    }

    private void DrawFittedCurvesBefore()
    {
      var curves = new List<IChartCurve>();
      // When the selected row cannot be adjusted, the list stays empty, and assigning it replaces
      // any curves drawn for an earlier row.
      if (_model.CanAdjustPositiveControlsOnSelectedRow)
        curves.AddRange(CreatePositiveControlsFittedCurve(_model.PositiveControlFittedPointsBefore));

      BeforeChartViewModel.Curves = curves;
    }

    private static IEnumerable<IChartCurve> CreatePositiveControlsFittedCurve(List<List<Point>> pointsList)
    {
      // Yields one fit curve per point list, all in the positive-control color; the sequence is
      // lazy and is enumerated by AddRange in the caller.
      return pointsList.Select(points => new FitCurve(points,
                                                      "Positive control fitted curve",
                                                      ChartColors.GetBrushFromColor(ChartColor.PositiveControl)));
    }

    #region ICommand

    /// <summary>
    /// Created on first access and cached, so every binding gets the same instance.
    /// </summary>
    public ICommand ApplyCommand => _applyCommand ?? (_applyCommand = new DelegateCommand(ApplyFromCommand));

    private void ApplyFromCommand()
    {
      // Declining the confirmation leaves DialogResult, the model and the dialog as they were.
      if (!GetConfirmationFromUser(_model, _dialogService))
        return;

      // DialogResult is true before ApplyUsingAdjustments runs, and the close request follows only
      // after the model has applied.
      DialogResult = true;
      _model.ApplyUsingAdjustments();
      RaiseRequestClose();
    }

    public bool DialogResult 
    { 
      get; 
      set; 
    }

    /// <summary>
    /// Unlike ApplyCommand, a new command is built on every access.
    /// </summary>
    public ICommand CancelCommand => new DelegateCommand(CancelFromCommand);

    private void CancelFromCommand()
    {
      DialogResult = false;
      // The close request is raised before the model discards its changes, so RequestClosed
      // handlers run while the model still holds them.
      RaiseRequestClose();
      _model.CloseWithoutApplyingChanges();
    }

    private void RaiseRequestClose()
    {
      RequestClosed?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    /// <summary>
    /// Reacts to changes made outside the dialog by cancelling it, which discards pending
    /// adjustments and closes it.
    /// </summary>
    public void UpdateAfterExternalChanges()
    {
      CancelFromCommand();
    }
  }
}
