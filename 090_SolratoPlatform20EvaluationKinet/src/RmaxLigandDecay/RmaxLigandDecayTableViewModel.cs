/*
 * Builds the table from the table model: one row view model per row model, plus a binder that ties
 * the rows to a shared header selection. Any property change on any row is reported as a change of
 * SelectedRow, the single notification that the table's owner listens to.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
  public class RmaxLigandDecayTableViewModel :
    PropertyChangedNotifier, IRmaxRowSelectionCallback
  {
    #region Fields

    private readonly AdjustmentForControlTableModel _model;
    /// <summary>
    /// Passed to the binder while still empty and filled afterwards, so it must stay the same list
    /// instance.
    /// </summary>
    private readonly List<RmaxLigandDecayTableRowViewModel> _items = new List<RmaxLigandDecayTableRowViewModel>();
    private RmaxLigandDecayTableBinder _rowBinder;
    private AdjustmentForControlTableSelectionModel _adjustmentSelectionModel;

    #endregion

    #region Properties

    public RmaxLigandDecayTableSelectionViewModel Selection => _rowBinder.SelectionViewModel;

    public IReadOnlyCollection<RmaxLigandDecayTableRowViewModel> Items => _items;

    #endregion

    #region Constructor

    public RmaxLigandDecayTableViewModel(AdjustmentForControlTableModel model, IGxPFeature gxPFeature)
    {
      _model = model;
      // Order matters: the binder needs the selection model, and each row needs the binder as its
      // callback; swapping the steps would pass null to the next constructor.
      InitializeTableSelectionViewModel();
      InitializeRowBinder(gxPFeature);
      InitializeTableRowViewModels(model, gxPFeature);
    }

    private void InitializeTableSelectionViewModel()
    {
      _adjustmentSelectionModel = new AdjustmentForControlTableSelectionModel(_model);
    }

    private void InitializeTableRowViewModels(AdjustmentForControlTableModel model, IGxPFeature gxPFeature)
    {
      foreach (var tableRowModel in model.Items)
      {
        // Rows report selection changes directly to the binder, not to this table.
        var rowViewModel = new RmaxLigandDecayTableRowViewModel(tableRowModel, _rowBinder, gxPFeature);
        rowViewModel.PropertyChanged += TableRowSelectionChanged;
        _items.Add(rowViewModel);
      }
    }

    private void InitializeRowBinder(IGxPFeature gxPFeature)
    {
      _rowBinder = new RmaxLigandDecayTableBinder(_items, _adjustmentSelectionModel, gxPFeature);
    }

    #endregion

    #region Selection

    public void TableRowSelectionChanged(object sender, PropertyChangedEventArgs e)
    {
      // Raised for every row property, not only for a new row index, so listeners see any row
      // change as a table change.
      RaisePropertyChanged(() => SelectedRow);
    }

    public int SelectedRow
    {
      get => _model.SelectedRowIndex;
      set
      {
        if (_model.SelectedRowIndex == value)
          return;
        _model.SelectedRowIndex = value;
        RaisePropertyChanged(() => SelectedRow);
      }
    }

    /// <summary>
    /// These forwarders let the table itself act as a row callback; they pass straight to the
    /// binder.
    /// </summary>
    public void RowSelectedReportPointChanged()
    {
      _rowBinder.RowSelectedReportPointChanged();
    }

    public void RowSelectedPositiveControlChanged()
    {
      _rowBinder.RowSelectedPositiveControlChanged();
    }

    public void RowSelectedPositiveFitChanged()
    {
      _rowBinder.RowSelectedPositiveFitChanged();
    }

    #endregion
  }
}
