/*
 * Presents the header row of the table, whose values stand for all rows at once. It reads and
 * writes an AdjustmentForControlTableSelectionModel and reports each change to its callback before
 * raising PropertyChanged. A null value means the rows differ, and for the positive fit, null
 * passes through the string conversion unchanged in both directions.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
  public class RmaxLigandDecayTableSelectionViewModel : PropertyChangedNotifier
  {
    #region Fields

    private readonly AdjustmentForControlTableSelectionModel _model;
    private readonly IRmaxTableSelectionCallback _rmaxTableSelectionCallback;
    private readonly IGxPFeature _gxPFeature;

    #endregion

    #region c'tor

    public RmaxLigandDecayTableSelectionViewModel(
        AdjustmentForControlTableSelectionModel model,
        IRmaxTableSelectionCallback rmaxTableSelectionCallback,
        IGxPFeature gxPFeature)
    {
      // Only the model is checked here; the callback and feature are stored as given.
      if (model == null) throw new ArgumentNullException(nameof(model));
      _model = model;
      _rmaxTableSelectionCallback = rmaxTableSelectionCallback;
      _gxPFeature = gxPFeature;
    }

    #endregion

    public bool IsLocked => _gxPFeature.IsLocked;
    public bool IsLockable => _gxPFeature.IsLockable;

    /// <summary>
    /// Leaves every field null, so only overridden members are usable on such an instance.
    /// </summary>
    protected RmaxLigandDecayTableSelectionViewModel()
    {
    }

    public virtual IEnumerable<string> ReportPointList => _model.ReportPointList;
    public virtual IEnumerable<ListItemControlType> PositiveControlList => _model.PositiveControlList;
    public virtual IEnumerable<string> PositiveFitList => _model.PositiveFitList;

    public virtual string SelectedReportPoint
    {
      get => _model.SelectedReportPoint;
      set
      {
        // No-op assignments fire neither the callback nor PropertyChanged.
        if (_model.SelectedReportPoint == value)
          return;
        _model.SelectedReportPoint = value;
        _rmaxTableSelectionCallback.SelectedReportPointChanged();
        RaisePropertyChanged(() => SelectedReportPoint);
      }
    }

    public virtual ListItemControlType SelectedPositiveControl
    {
      get => _model.SelectedPositiveControl;
      set
      {
        if (_model.SelectedPositiveControl == value)
          return;
        _model.SelectedPositiveControl = value;
        _rmaxTableSelectionCallback.SelectedPositiveControlChanged();
        RaisePropertyChanged(() => SelectedPositiveControl);
      }
    }

    public virtual string SelectedPositiveFit
    {
      // A missing fit type maps to null, the value the binder writes when rows use different fits.
      get => _model.SelectedPositiveFit.HasValue ? AdjustmentForControlFitType.AsString(_model.SelectedPositiveFit.Value) : null;
      set
      {
        // A null string becomes a null fit type without conversion; any other string is converted
        // and compared as a type.
        var fitType = value == null ? (FitType?)null : AdjustmentForControlFitType.GetTypeFromString(value);
        if (_model.SelectedPositiveFit == fitType)
          return;
        _model.SelectedPositiveFit = fitType;
        _rmaxTableSelectionCallback.SelectedPositiveFitChanged();
        RaisePropertyChanged(() => SelectedPositiveFit);
      }
    }
  }
}
