/*
 * Presents one assay step in the enter-variables table: it forwards cycle edits (add, remove,
 * move) to a lazily built EnterVariablesTableViewModel and turns validation results into an error
 * state and message for the step. The error flags are cached fields that change only in
 * RaiseRevalidationEvents, which runs after cycle removals and whenever the positioning handler
 * raises PositioningUpdatedFirst. HasErrors and ErrorText combine those cached flags with the
 * step's current positioning error. GxP lock changes are pushed down to the table and reported
 * back through the callback interface, and Dispose detaches the positioning subscription and
 * disposes the table.
 */
using System;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable;

public sealed class AssayStepViewModel : AssayStepViewModelBase
{
    private readonly MethodBuilderMethod _methodBuilderBusiness;
    private readonly Method _method;
    private readonly AssayStep _step;
    private readonly EnterVariablesSettings _settings;
    private readonly IDialogService _dialogService;
    private readonly IEnterVariablesViewModelCallBack _enterVariablesViewModelCallBack;
    private IPositioningHandler _positioningHandler;
    /// <summary>
    /// These flags stay as last computed until RaiseRevalidationEvents runs again, so HasErrors and
    /// ErrorText reflect the state at that moment and not live validation.
    /// </summary>
    private bool _step2HasErrors;
    private bool _step1HasErrors;
    private bool _hasVariableTableErrors;
    private bool _disposed;
    private EnterVariablesTableViewModel _enterVariablesTableViewModel;

    public EnterVariablesTableViewModel EnterVariablesTableViewModel
    { 
        get 
        {
            // The table is built once and then reused; the constructor reads this property, so the
            // table exists from construction onward.
            if (_enterVariablesTableViewModel != null)
            {
                return _enterVariablesTableViewModel;
            }
            
            // First() throws InvalidOperationException when ActiveConfigurations.Included is
            // empty, so at least one included configuration is required before the table is built.
            _enterVariablesTableViewModel = new EnterVariablesTableViewModel(_methodBuilderBusiness, 
                AssayStepController, 
                ActiveConfigurations.Included.First().SystemConfiguration.Capabilities, 
                _method,
                Model, 
                _enterVariablesViewModelCallBack,
                _settings, _dialogService, IsGxPLockedForUser, IsGxPLocked, IsGxPPublished);

            return _enterVariablesTableViewModel;
        }
    }

    public override bool IsSelected
    {
        get => base.IsSelected;
        set
        {
            base.IsSelected = value;
            // IsError does not depend on selection, but it is re-raised so that anything bound to
            // it is read again whenever selection changes.
            RaisePropertyChanged(() => IsError);
        }
    }

    public bool IsError => _step.PositioningError != null;

    public string ErrorText
    {
        get
        {
            // The checks run in priority order: a positioning error wins, then the combined
            // message, then step only, then definition only. For example, with no positioning
            // error and both _step2HasErrors and _step1HasErrors true, the combined message is
            // returned; with no flag set the result is an empty string.
            if (IsError)
            {
                return _step.PositioningError.ErrorMessage;
            }

            if ((_hasVariableTableErrors || _step2HasErrors) && _step1HasErrors)
            {
                return "Some input is missing or invalid in this step and in method definition";
            }
            
            if (_hasVariableTableErrors || _step2HasErrors)
            {
                return "Some input is missing or invalid in this step";
            }

            if (_step1HasErrors)
            {
                return "Some input is missing or invalid in method definition";
            }

            return "";
        }
    }

    public override bool IsGxPLocked
    {
        get => base.IsGxPLocked;
        set
        {
            // This equality check skips the control refresh and the table and callback
            // notifications when the value is unchanged.
            if (base.IsGxPLocked == value)
            {
                return;
            }
            base.IsGxPLocked = value;

            // Updates Command Control windows text fields according to GxP value (IsGxPLocked) when a dynamic update is made
            _methodBuilderBusiness.ControlSolutionHandler.RefreshControls();
            // The published flag is passed as false here, whereas the constructor passes
            // step.IsGxPLocked && isGxPPublished.
            EnterVariablesTableViewModel.GxPLockingChanged(IsGxPLocked, false);
            _enterVariablesViewModelCallBack.RefreshGxPState();
        }
    }

    /// <summary>
    /// True when any of the three cached flags is set or when a positioning error is present right
    /// now.
    /// </summary>
    public override bool HasErrors => _hasVariableTableErrors || IsError || _step2HasErrors || _step1HasErrors;

    public IAssayStepModel AssayStepController { get; }

    public AssayStepViewModel(MethodBuilderMethod methodBuilderBusiness, AssayStep step, EnterVariablesSettings settings, IDialogService dialogService, bool isGxPMode, bool isGxPPublished, ActiveConfigurations activeConfigurations, IEnterVariablesViewModelCallBack enterVariablesViewModelCallBack) 
        : base(methodBuilderBusiness.Method, step, activeConfigurations, isGxPMode, isGxPPublished)
    {
        _methodBuilderBusiness = methodBuilderBusiness;
        AssayStepController =  _methodBuilderBusiness.CreateAssayStepControl(step.TransientUniqueId);
        _method = methodBuilderBusiness.Method;
        _step = step;
        _positioningHandler = methodBuilderBusiness.PositioningHandler;
        _settings = settings;
        _dialogService = dialogService;
        _enterVariablesViewModelCallBack = enterVariablesViewModelCallBack;
        // The subscription is removed in Dispose; while it is attached, the handler keeps this
        // instance referenced from the positioning handler.
        _positioningHandler.PositioningUpdatedFirst += OnPositioningChanged;
        // Reading EnterVariablesTableViewModel here creates the table, so every field its getter
        // reads must already be assigned above. The lock passed is the step's own lock only in GxP
        // mode: for example, step.IsGxPLocked true with isGxPMode false passes false.
        EnterVariablesTableViewModel.GxPLockingChanged(step.IsGxPLocked && isGxPMode, step.IsGxPLocked && isGxPPublished);
    }

    public void AddCycleBefore()
    {
        // A step with zero commands cannot take cycles, so the user is told and the method returns
        // before the busy cursor is shown or the table is touched.
        if (AssayStepController.NumberOfCommands == 0)
        {
            _dialogService.ShowMessageBoxInfo("It is not possible to add cycles to a step that does not contain any command.");
            return;
        }
        BusyMouseCursor.Show();
        EnterVariablesTableViewModel.AddCycleBefore();
    }

    public void AddCycle()
    {
        if (AssayStepController.NumberOfCommands == 0)
        {
            _dialogService.ShowMessageBoxInfo("It is not possible to add cycles to a step that does not contain any command.");
            return;
        }
        BusyMouseCursor.Show();
        EnterVariablesTableViewModel.AddCycle();
    }

    public void RemoveAllCycles()
    {
        // Any response other than Yes cancels and leaves the cycles as they are.
        if (_dialogService.ShowMessageBoxYesNo("Do you really want to remove all cycles?") != DialogResponse.Yes)
        {
            return;
        }
        BusyMouseCursor.Show();
        RemoveAllCyclesInStep();
        RaiseRevalidationEvents();
    }
    /// <summary>
    /// Removes cycles without asking for confirmation and without refreshing the cached error
    /// flags; a caller that needs updated error state must call RaiseRevalidationEvents, as
    /// RemoveAllCycles does.
    /// </summary>
    public void RemoveAllCyclesInStep()
    {
        EnterVariablesTableViewModel.RemoveAllCyclesInStep();
    }
    public void RemoveSelectedCycles()
    {
        BusyMouseCursor.Show();
        EnterVariablesTableViewModel.RemoveSelectedCycles();
        RaiseRevalidationEvents();
    }

    public void MoveCycleUp()
    {
        BusyMouseCursor.Show();
        EnterVariablesTableViewModel.MoveCycle(AssayStepCycleRunCollection.MoveDirection.Up, 1);
    }

    public void MoveCycleDown()
    {
        BusyMouseCursor.Show();
        EnterVariablesTableViewModel.MoveCycle(AssayStepCycleRunCollection.MoveDirection.Down, 1);
    }

    public void ColumnsUpdated()
    {
        EnterVariablesTableViewModel.ColumnsUpdated();
    }

    /// <summary>
    /// Gets the selected cycle's Id with lowest index (Displayed "Cycle Id")
    /// </summary>
    /// <returns>Selected Cycle Id or -1</returns>
    public int SelectedCycleIdWithLowestIndex()
    {
        return EnterVariablesTableViewModel.SelectedCycleIdWithLowestIndex();
    }

    /// <summary>
    /// Gets the selected cycle's Id with highest index (Displayed "Cycle Id")
    /// </summary>
    /// <returns>Selected Cycle Id or -1</returns>
    public int SelectedCycleIdWithHighestIndex()
    {
        return EnterVariablesTableViewModel.SelectedCycleIdWithHighestIndex();
    }

    protected override void Dispose(bool disposing)
    {
        // The _disposed guard releases this class's own resources only once, while base.Dispose is
        // still called on every call.
        if (!_disposed)
        {
            if (disposing)
            {
                if (_positioningHandler != null)
                {
                    _positioningHandler.PositioningUpdatedFirst -= OnPositioningChanged;
                    _positioningHandler = null;
                }

                if (_enterVariablesTableViewModel != null)
                {
                    _enterVariablesTableViewModel.Dispose();
                    _enterVariablesTableViewModel = null;
                }
            }
            _disposed = true;
        }
        base.Dispose(disposing);
    }

    private void OnPositioningChanged(object sender, EventArgs e)
    {
        RaiseRevalidationEvents();
    }

    public void RaiseRevalidationEvents()
    {
        // Errors keyed to this step with no command set this flag, which ErrorText reports as
        // input missing "in this step".
        _step2HasErrors = _methodBuilderBusiness.ParameterModel.GetValidationErrors(key => key.AssayStep == _step.TransientUniqueId && key.Command == ParameterKey.NoCommand).Any();
        // Errors keyed to this step with Cycle -1 set this flag, which ErrorText reports as "in
        // method definition"; a key that matches both filters sets both flags.
        _step1HasErrors = _methodBuilderBusiness.ParameterModel.GetValidationErrors(key => key.AssayStep == _step.TransientUniqueId && key.Cycle == -1).Any();
        _hasVariableTableErrors = EnterVariablesTableViewModel.HasErrors;

        // Notifications are raised only after all three flags are stored, so a reader triggered by
        // any of them sees the full updated set.
        RaisePropertyChanged(() => ErrorText);
        RaisePropertyChanged(() => IsError);
        RaisePropertyChanged(() => HasErrors);
    }
}
