/*
 * Presents one table row over its row model. Display values are read from the model, and the three
 * selection setters write to the model, notify the row callback and then raise PropertyChanged.
 * Because the callback is called before the change notification, its work is finished when
 * listeners of this row react.
 */
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
  public class RmaxLigandDecayTableRowViewModel : PropertyChangedNotifier
  {
    #region Fields

    private readonly AdjustmentForControlTableRowModel _model;
    private readonly IRmaxRowSelectionCallback _rmaxLigandDecaySelectionCallback;
    private readonly IGxPFeature _gxPFeature;

    #endregion

    #region Properties

    public bool IsLocked => _gxPFeature.IsLocked;
    public bool IsLockable => _gxPFeature.IsLockable;
    /// <summary>
    /// Invariant culture keeps the channel number free of locale formatting.
    /// </summary>
    public string Channel => _model.Channel.ToString(CultureInfo.InvariantCulture);
    public string FlowCell => FlowCellDisplayName.ToDisplayName(_model.FlowCell);
    public string Ligand => _model.Ligand;
    public virtual List<string> ReportPointList => _model.ReportPointList;
    public virtual List<ListItemControlType> PositiveControlList => _model.PositiveControlList;
    public virtual List<string> PositiveFitList => _model.PositiveFitList;

    public virtual string SelectedReportPoint
    {
      get => _model.SelectedReportPoint;
      set
      {
        // Equal values return early, so a no-op assignment fires neither the callback nor
        // PropertyChanged.
        if (_model.SelectedReportPoint == value)
          return;
        _model.SelectedReportPoint = value;
        _rmaxLigandDecaySelectionCallback.RowSelectedReportPointChanged();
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
        _rmaxLigandDecaySelectionCallback.RowSelectedPositiveControlChanged();
        RaisePropertyChanged(() => SelectedPositiveControl);
        // PositiveFitList and SelectedPositiveFit are announced too, so bound views re-read the
        // fit options and the fit choice after the control changes.
        RaisePropertyChanged(() => PositiveFitList);
        RaisePropertyChanged(() => SelectedPositiveFit);
      }
    }

    public virtual string SelectedPositiveFit
    {
      get => AdjustmentForControlFitType.AsString(_model.SelectedPositiveFit);
      set
      {
        // The comparison is on the converted fit type, so a string that maps to the current type
        // changes nothing.
        var fitType = AdjustmentForControlFitType.GetTypeFromString(value);
        if (_model.SelectedPositiveFit == fitType)
          return;
        _model.SelectedPositiveFit = fitType;
        _rmaxLigandDecaySelectionCallback.RowSelectedPositiveFitChanged();
        RaisePropertyChanged(() => SelectedPositiveFit);
      }
    }

    #endregion

    #region Constructor

    internal RmaxLigandDecayTableRowViewModel(AdjustmentForControlTableRowModel model, IRmaxRowSelectionCallback rmaxLigandDecaySelectionCallback, IGxPFeature gxPFeature)
    {
      _model = model;
      _rmaxLigandDecaySelectionCallback = rmaxLigandDecaySelectionCallback;
      _gxPFeature = gxPFeature;
    }

    /// <summary>
    /// Leaves every field null, so non-virtual members such as IsLocked or Channel cannot be used
    /// on an instance built this way; a subclass can override the virtual ones.
    /// </summary>
    protected RmaxLigandDecayTableRowViewModel()
    {
    }

    #endregion
  }
}
