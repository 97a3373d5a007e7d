/*
 * Keeps a header selection and the table rows in step for three settings: report point, positive
 * control and positive fit. A change on a row recomputes the header value, which shows a value
 * only when all rows agree and null otherwise. A change on the header pushes the value to every
 * row that offers it and then recomputes the header. Each direction runs inside
 * InvokeWithListenersTurnedOff, so callbacks that the nested setters fire for the same setting are
 * ignored instead of bouncing back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
  public class RmaxLigandDecayTableBinder : IRmaxTableSelectionCallback, IRmaxRowSelectionCallback
  {
    #region Fields

    /// <summary>
    /// Holds the table's own row list, not a copy; the table adds its rows after constructing this
    /// binder, and they become visible through this reference.
    /// </summary>
    private readonly IReadOnlyCollection<RmaxLigandDecayTableRowViewModel> _rowViewModels;
    /// <summary>
    /// Setting kinds whose callbacks may currently run; a kind is absent from the set while its own
    /// update is in progress.
    /// </summary>
    private readonly HashSet<ListenerType> _enableListeners;

    #endregion

    #region Properties

    public RmaxLigandDecayTableSelectionViewModel SelectionViewModel { get; }

    #endregion

    #region c'tor

    public RmaxLigandDecayTableBinder(
      IReadOnlyCollection<RmaxLigandDecayTableRowViewModel> rowViewModels, 
      AdjustmentForControlTableSelectionModel adjustmentForControlSelectionModel,
      IGxPFeature gxPFeature)
    {
      _rowViewModels = rowViewModels;
      // Passes itself as the header callback, so header setters call back into this binder.
      SelectionViewModel = new RmaxLigandDecayTableSelectionViewModel(adjustmentForControlSelectionModel, this, gxPFeature);
      _enableListeners = new HashSet<ListenerType> { ListenerType.ReportPoint, ListenerType.PositiveControl, ListenerType.PositiveFit, ListenerType.NegativeControl, ListenerType.NegativeFit };
    }

    #endregion

    #region Rows RmaxLigandDecayTableRowViewModel

    public void RowSelectedReportPointChanged()
    {
      RmaxLigandDecayTableRowViewModel_SelectedReportPoint();
    }

    private void RmaxLigandDecayTableRowViewModel_SelectedReportPoint()
    {
      InvokeWithListenersTurnedOff(ListenerType.ReportPoint, UpdateSelectedReportPoint);
    }

    public void RowSelectedPositiveControlChanged()
    {
      RmaxLigandDecayTableRowViewModel_SelectedPositiveControl();
    }

    private void RmaxLigandDecayTableRowViewModel_SelectedPositiveControl()
    {
      InvokeWithListenersTurnedOff(ListenerType.PositiveControl, UpdateSelectedPositiveControl);
    }

    public void RowSelectedPositiveFitChanged()
    {
      RmaxLigandDecayTableRowViewModel_SelectedPositiveFit();
    }

    private void RmaxLigandDecayTableRowViewModel_SelectedPositiveFit()
    {
      InvokeWithListenersTurnedOff(ListenerType.PositiveFit, UpdateSelectedPositiveFit);
    }

    private void UpdateSelectedReportPoint()
    {
      // Distinct over all rows: for selected points A, A, B two values remain and the header
      // becomes null; for A, A, A it shows A. With no rows the list is empty and the header is
      // null as well.
      var selectedReportPointList = _rowViewModels.Select(vm => vm.SelectedReportPoint).Distinct().ToList();
      // Setting the header fires its callback, which is skipped because the report-point kind is
      // switched off while this runs.
      SelectionViewModel.SelectedReportPoint = selectedReportPointList.Count == 1 ? selectedReportPointList[0] : null;
    }

    private void UpdateSelectedPositiveControl()
    {
      var selectedPositiveControlList = _rowViewModels.Select(vm => vm.SelectedPositiveControl).Distinct().ToList();
      SelectionViewModel.SelectedPositiveControl = selectedPositiveControlList.Count == 1 ? selectedPositiveControlList[0] : null;
    }

    private void UpdateSelectedPositiveFit()
    {
      var selectedPositiveFitList = _rowViewModels.Select(vm => vm.SelectedPositiveFit).Distinct().ToList();
      SelectionViewModel.SelectedPositiveFit = selectedPositiveFitList.Count == 1 ? selectedPositiveFitList[0] : null;
    }

    #endregion

    #region SelectionViewModel RmaxChannel1AndChannel2SelectionViewModel

    public void SelectedReportPointChanged()
    {
      RmaxLigandDecayTableSelectionViewModel_SelectedReportPoint();
    }

    public void SelectedPositiveControlChanged()
    {
      RmaxLigandDecayTableSelectionViewModel_SelectedPositiveControl();
    }

    public void SelectedPositiveFitChanged()
    {
      RmaxLigandDecayTableSelectionViewModel_SelectedPositiveFit();
    }

    private void RmaxLigandDecayTableSelectionViewModel_SelectedReportPoint()
    {
      var selectedReportPoint = SelectionViewModel.SelectedReportPoint;
      InvokeWithListenersTurnedOff(ListenerType.ReportPoint, () =>
      {
        foreach (var vm in _rowViewModels)
        {
          // Rows whose report point list lacks the value keep their own choice; setting a row
          // fires the row callback, which the guard turns into a no-op.
          if (vm.ReportPointList.Contains(selectedReportPoint))
            vm.SelectedReportPoint = selectedReportPoint;
        }

        // Recomputed afterwards because rows that kept a different value force the header back to
        // null.
        UpdateSelectedReportPoint();
      });
    }

    private void RmaxLigandDecayTableSelectionViewModel_SelectedPositiveControl()
    {
      var selectedPositiveControl = SelectionViewModel.SelectedPositiveControl;
      InvokeWithListenersTurnedOff(ListenerType.PositiveControl, () =>
      {
        foreach (var vm in _rowViewModels)
        {
          // Same rule as for report points: only rows offering this control take it.
          if (vm.PositiveControlList.Contains(selectedPositiveControl))
            vm.SelectedPositiveControl = selectedPositiveControl;
        }

        UpdateSelectedPositiveControl();
      });
    }

    private void RmaxLigandDecayTableSelectionViewModel_SelectedPositiveFit()
    {
      var selectedPositiveFit = SelectionViewModel.SelectedPositiveFit;
      InvokeWithListenersTurnedOff(ListenerType.PositiveFit, () =>
      {
        foreach (var vm in _rowViewModels)
        {
          // Only rows whose fit list contains the value take it; the others keep their fit.
          if (vm.PositiveFitList.Contains(selectedPositiveFit))
            vm.SelectedPositiveFit = selectedPositiveFit;
        }

        UpdateSelectedPositiveFit();
      });
    }

    #endregion

    private void InvokeWithListenersTurnedOff(ListenerType listenerType, Action action)
    {
      // A nested call for a kind already being processed returns without running its action, which
      // breaks the row-to-header-to-row cycle.
      if (!_enableListeners.Contains(listenerType))
        return;

      _enableListeners.Remove(listenerType);

      try
      {
        action();
      }
      finally
      {
        // Restored in finally so an exception in the action does not leave the kind switched off
        // for good.
        _enableListeners.Add(listenerType);
      }
    }

    /// <summary>
    /// One value per guarded setting kind; membership in _enableListeners decides whether an update
    /// of that kind runs.
    /// </summary>
    private enum ListenerType
    {
      ReportPoint,
      PositiveControl,
      PositiveFit,
      NegativeControl,
      NegativeFit
    }
  }
}
