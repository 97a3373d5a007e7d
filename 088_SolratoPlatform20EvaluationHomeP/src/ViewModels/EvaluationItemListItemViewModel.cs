/*
 * Represents one evaluation item in the home list. It mirrors the item model's name, active flag
 * and pending-result state for the UI, and turns button commands into Removing, Clone and
 * OpenInWindow events for the owner. Renaming edits only the local name. When renaming ends, the
 * name is either written to the model with a log and audit entry, or its errors are shown in a
 * message box while renaming stays on. Activating an item first asks the owning
 * EvaluationViewModel to deactivate all items, then reports the change through the callback given
 * to SetActiveChangedCallback. Model notifications about pending result updates refresh the item's
 * results if it is active, then copy the pending flag from the item view model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;


namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels {
  public class EvaluationItemListItemViewModel : ValidationBase, IItemsControlDropTargetViewModel, IEvaluationItemViewModelProvider {
    private readonly ILogger _logger;
    private readonly IAuditTrailLogger _auditTrailLogger;
    private readonly IDialogService _dialogService;
    /// <summary>
    /// Not readonly because Dispose clears it; IsButtonActive uses it to deactivate every item
    /// before this one becomes active.
    /// </summary>
    private EvaluationViewModel _evaluationViewModel;
    private readonly IProgressService _progressService;
    private readonly ValidationEvaluationItemName _validationEvaluationItemName;
    private bool _disposed;
    private bool _isShownInOwnWindow;
    private string _name;
    private bool _renaming;
    private bool _isButtonActive;
    /// <summary>
    /// Assigned only through SetActiveChangedCallback and called without a null check whenever
    /// IsButtonActive changes, so it must be set before the first change after construction.
    /// </summary>
    private IEvaluationListItemActiveChangedCallback _activeChangeCallback;
    private bool _hasPendingResultUpdates;

    public event EventHandler Removing;
    public event EventHandler Clone;
    public event EventHandler OpenInWindow;

    public EvaluationItemModel EvaluationItemModel { get; }

    public EvaluationItemViewModel EvaluationItemViewModel { get; private set; }
    /// <summary>
    /// Editing changes only _name and its validation errors; the model keeps its old name until
    /// Renaming is set to false while HasErrors is false.
    /// </summary>
    public string Name {
      get => _name;

      set => SetViewModelStringProperty(
        value,
        out _name,
        () => Name,
        v => _name = value,
        v => _validationEvaluationItemName.Validate(EvaluationItemModel, v),
        true, false); // this version's signature: shallValidate, trimValueSatToModel (no lost-focus flag)
    }

    /// <summary>
    /// Setting false is the commit point: a valid name goes to the model, an invalid one shows the
    /// errors and keeps rename mode on.
    /// </summary>
    public bool Renaming {
      get => _renaming;
      set {
        if(Equals(value, _renaming)) {
          return;
        }

        var shouldBeActive = value;

        if(value == false) {
          if (!HasErrors) {
            AssignEvaluationItemName();
          }
          else {
            ShowNameErrorMessageBox();
            shouldBeActive = true;
          }

          // Raised in both branches so bindings reread the trimmed name or the still invalid text.
          RaisePropertyChanged(() => Name);
        }

        this.SetAndRaise(value, () => Renaming, ref _renaming);

        // With errors this assigns true after the field was set to false, so the nested call turns
        // rename mode back on; its own final assignment then hits the Equals guard and the
        // recursion stops.
        Renaming = shouldBeActive;
      }
    }

    protected override string CreateStringValidationErrorMessageFromValidationResult(StringValidationResult validationResult) {
      return ValidationEvaluationItemName.CreateEvaluationItemNameValidationErrorMessage(_name, validationResult);
    }

    /// <summary>
    /// Example: model name 'Plot 1' and typed ' Plot 2 ' gives _name 'Plot 2', a log line "from
    /// 'Plot 1' to 'Plot 2'", then the model update. Logging comes first because it reads the old
    /// name from the model. Retyping the same name with extra spaces only trims _name and stops.
    /// </summary>
    private void AssignEvaluationItemName() {
      _name = _name.Trim();

      if(string.Equals(EvaluationItemModel.Name, _name, StringComparison.Ordinal)) {
        return;
      }

      LogRenameEvaluationItem(_name);

      EvaluationItemModel.Name = _name;
    }

    private void ShowNameErrorMessageBox() {
      // Joins every error recorded for the Name property, one per line.
      _dialogService.ShowMessageBoxInfo(string.Join("\n", GetErrors("Name").Cast<string>()));
    }

    private void LogRenameEvaluationItem(string value) {
      var logEntryText = string.Format(CultureInfo.CurrentCulture, "Renamed item: from '{0}' to '{1}'", EvaluationItemModel.Name, value);
      _logger.Info(logEntryText);
      _auditTrailLogger.AddLogEntry(logEntryText);
    }

    public int MaxLength { get; }

    /// <summary>
    /// Each access builds a new command; the actual removal is left to whoever handles Removing.
    /// </summary>
    public ICommand RemoveItemCommand => new DelegateCommand(RaiseRemoving);

    /// <summary>
    /// Activates the item before entering rename mode, so the item being renamed is also the active
    /// one.
    /// </summary>
    public ICommand RenameItemCommand => new DelegateCommand(() => {
      IsButtonActive = true;
      Renaming = true;
    });

    public ICommand EndRenameItemCommand => new DelegateCommand(() => {
      Renaming = false;
    });

    public bool IsRemoveEnabled => !EvaluationItemModel.IsGxPPublishedProcedure;

    public bool IsGxPPublishedProcedure => EvaluationItemModel.IsGxPPublishedProcedure;

    /// <summary>
    /// The progress text takes Name when the command is read, so a later rename does not change it.
    /// </summary>
    public ICommand CloneItemCommand => new ProgressShowingCommand(new DelegateCommand(RaiseClone), _progressService, "Cloning " + Name, "");

    public ICommand OpenInNewWindowCommand => new DelegateCommand(RaiseOpenInNewWindow);

    public bool IsButtonActive {
      get => _isButtonActive;
      set {
        if(value == _isButtonActive) {
          return;
        }

        // Other items are deactivated through the owner before this model is marked active.
        // Setting false does not touch the model; SetToInactive clears the model flag first and
        // then this property.
        if(value) {
          _evaluationViewModel.SetAllItemsToInactive();
          EvaluationItemModel.IsActive = true;
        }

        _isButtonActive = value;
        _activeChangeCallback.IsActiveChanged(this);
        RaisePropertyChanged(() => IsButtonActive);
      }
    }

    public void SetToInactive() {
      EvaluationItemModel.IsActive = false;
      IsButtonActive = false;
    }

    public void SetActiveChangedCallback(IEvaluationListItemActiveChangedCallback activeChangeCallback) {
      _activeChangeCallback = activeChangeCallback;
    }

    public bool HasPendingResultUpdates {
      get => _hasPendingResultUpdates;
      set {
        if(value == _hasPendingResultUpdates) {
          return;
        }

        _hasPendingResultUpdates = value;

        RaisePropertyChanged(() => HasPendingResultUpdates);
      }
    }

    /// <summary>
    /// Set once in the constructor from the concrete view-model type.
    /// </summary>
    public EvaluationItemType EvaluationItemType { get; }

    public bool IsShownInOwnWindow {
      get => _isShownInOwnWindow;
      set {
        if(Equals(value, _isShownInOwnWindow)) {
          return;
        }

        _isShownInOwnWindow = value;

        RaisePropertyChanged(() => IsShownInOwnWindow);
      }
    }

    public void UpdateStatusForPendingResultUpdates(IEnumerable<IKey> changedCurves) {
      HasPendingResultUpdates = EvaluationItemViewModel.HasPendingResultUpdates; // this version's item tracks this itself, without the changed curves
    }

    public EvaluationItemListItemViewModel(EvaluationViewModel evaluationViewModel, EvaluationItemModel evaluationItemModel, EvaluationItemViewModel evaluationItemViewModel, ValidationEvaluationItemName validationEvaluationItemName, IProgressService progressService, IAuditTrailLogger auditTrailLogger, IDialogService dialogService) {
      _logger = LogManager.Instance.GetLogger(GetType());
      _auditTrailLogger = auditTrailLogger;
      _evaluationViewModel = evaluationViewModel;
      _progressService = progressService;
      _dialogService = dialogService;
      EvaluationItemModel = evaluationItemModel;
      EvaluationItemViewModel = evaluationItemViewModel;
      _validationEvaluationItemName = validationEvaluationItemName;

      // Written straight to the field, so construction triggers neither the owner's deactivation
      // nor the callback, which is not yet set.
      _isButtonActive = evaluationItemModel.IsActive;

      // Exact type checks: a view-model type matching none of them leaves EvaluationItemType at
      // its default value, while an unknown kinetics purpose throws.
      var type = evaluationItemViewModel.GetType();
      if(type == typeof(SensorgramPresentation.ViewModels.SensorgramViewModel))
        EvaluationItemType = EvaluationItemType.Sensorgram;
      if(type == typeof(PlotPresentation.ViewModels.PlotViewModel))
        EvaluationItemType = EvaluationItemType.Plot;
      if(type == typeof(KineticsAffinityPresentation.ViewModels.KineticsAffinityViewModel)) {
        switch(((KineticsAffinityPresentation.ViewModels.KineticsAffinityViewModel)evaluationItemViewModel).KineticsAffinityPurpose) {
          case KineticsAffinityPurpose.Kinetics:
            EvaluationItemType = EvaluationItemType.Kinetic;
            break;
          case KineticsAffinityPurpose.Affinity:
            EvaluationItemType = EvaluationItemType.Affinity;
            break;
          case KineticsAffinityPurpose.KineticsAffinity:
            EvaluationItemType = EvaluationItemType.KineticsAndAffinity;
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(evaluationItemViewModel), "Purpose out of range.");
        }
      }
      if(type == typeof(EpitopeBinningPresentation.ViewModel.EpitopeBinningViewModel))
        EvaluationItemType = EvaluationItemType.EpitopeBinning;
      if(type == typeof(ConcentrationPresentation.ViewModels.ConcentrationViewModel))
        EvaluationItemType = EvaluationItemType.Concentration;

      // Goes through the Name setter so the initial name is validated too.
      Name = EvaluationItemModel.Name;

      // Removed again in Dispose.
      EvaluationItemModel.HasPendingResultUpdatesStatusChanged += ModelHasPendingResultUpdatesStatusChanged;
      MaxLength = 100;
    }

    private void RaiseRemoving() {
      Removing?.Invoke(this, EventArgs.Empty);
    }

    private void RaiseOpenInNewWindow() {
      OpenInWindow?.Invoke(this, EventArgs.Empty);
    }

    private void RaiseClone() {
      Clone?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Changed curves come only from CurveMarkerUpdateEventArgs and stay null for any other
    /// arguments. Only the active item refreshes its results right away; the pending flag is read
    /// afterwards so it reflects that refresh.
    /// </summary>
    private void ModelHasPendingResultUpdatesStatusChanged(object sender, EventArgs e) {
      IEnumerable<IKey> changedCurves = null;

      var model = e as CurveMarkerUpdateEventArgs;
      if(model != null) {
        changedCurves = model.ChangedCurves;
      }

      if(_isButtonActive) {
        EvaluationItemViewModel.UpdateResultsForExternalChanges();
      }

      UpdateStatusForPendingResultUpdates(changedCurves);
    }

    /// <summary>
    /// The first call with disposing true and an item view model present detaches from the model,
    /// disposes the item view model, drops the owner and callback references and raises Removing.
    /// Later calls only reach the base Dispose.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if(_disposed == false) {
        if(disposing) {
          if(EvaluationItemViewModel != null) {
            EvaluationItemModel.HasPendingResultUpdatesStatusChanged -= ModelHasPendingResultUpdatesStatusChanged;

            EvaluationItemViewModel.Dispose();
            EvaluationItemViewModel = null;

            _evaluationViewModel = null;
            _activeChangeCallback = null;

            RaiseRemoving();
          }
        }

        EvaluationItemViewModel = null;
        _disposed = true;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// True only for another list item; null, other types and this item itself are rejected.
    /// </summary>
    public bool IsValidDropTarget(object dragViewModel) {
      var dragButtonVM = dragViewModel as EvaluationItemListItemViewModel;
      return dragButtonVM != null && dragButtonVM != this;
    }
  }
}
