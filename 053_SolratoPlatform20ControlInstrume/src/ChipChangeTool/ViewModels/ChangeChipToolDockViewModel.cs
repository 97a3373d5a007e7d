/*
 * Drives the docking side of the chip change tool. The user either enters a new chip's details or
 * picks an existing chip, and ChipInputType decides which of the two child view models is shown.
 * Both children receive the one OpenChipDoorViewModel created here, so enabling or disabling the
 * door from instrument events affects both. The constructor subscribes to three IControlSoftware
 * activity events, and each handler acts only for events whose RequestId matches this tool's
 * queued activity. Update and ResetToUserInputRequired pass through to both children, and Dispose
 * disposes them and unsubscribes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.Models;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    /// <summary>
    /// Holds the dock workspace state for one multistep chip change activity, whose RequestId is
    /// the key used to filter every control software event.
    /// </summary>
    public class ChangeChipToolDockViewModel : ValidatingViewModel
    {
        private ChangeChipToolChipDetailsViewModel _newChipViewModel;
        private ChangeChipToolSelectExistingChipViewModel _selectExistingChipViewModel;
        /// <summary>
        /// Declared as the interface, but the constructor stores the multistep request it receives;
        /// only its RequestId, state queries and ActionType are read here.
        /// </summary>
        private readonly IInstrumentActivityQueuedRequest _instrumentActivity;
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Backing field for ChipInputType. The constructor selects the new-chip workspace directly
        /// without going through the setter, so construction raises no ChipInputType notification.
        /// </summary>
        private ChipInputType _chipInputType;
        private object _currentWorkspaceViewModel;
        private string _currentActionText;
        private bool _isDisposed;

        public OpenChipDoorViewModel OpenChipDoorViewModel { get; private set; }

        public ChangeChipToolDockViewModel(InstrumentActivityQueuedRequestMultiStep instrumentActivity, IControlSoftware controlSoftware, IDialogService dialogService, IServiceFactory serviceFactory)
        {
            _instrumentActivity = instrumentActivity;
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;

            // Created before the children because both are handed this same instance and share its
            // door state and command.
            OpenChipDoorViewModel = new OpenChipDoorViewModel(controlSoftware, dialogService);

            _newChipViewModel = new ChangeChipToolChipDetailsViewModel(true, instrumentActivity, controlSoftware, dialogService, OpenChipDoorViewModel);
            _selectExistingChipViewModel = new ChangeChipToolSelectExistingChipViewModel(instrumentActivity, controlSoftware, dialogService, serviceFactory, OpenChipDoorViewModel);
            // The new-chip entry form is the workspace shown first.
            SetCurrentWorkspaceViewModel(ChipInputType.NewChip);

            // Subscriptions are attached last, after OpenChipDoorViewModel and the children exist,
            // because the handlers use them.
            AddInstrumentActionEventHandlers();
        }

        private void AddInstrumentActionEventHandlers()
        {
            _controlSoftware.InstrumentActivityStarted+=ControlSoftwareActivityStarted;
            _controlSoftware.InstrumentActivityReady+=ControlSoftwareInstrumentActivityReady;
            _controlSoftware.InstrumentActivityUpdated+=ControlSoftwareInstrumentActivityUpdated;
        }

        private void RemoveInstrumentActionEventHandlers()
        {
            _controlSoftware.InstrumentActivityStarted-=ControlSoftwareActivityStarted;
            _controlSoftware.InstrumentActivityReady-=ControlSoftwareInstrumentActivityReady;
            _controlSoftware.InstrumentActivityUpdated-=ControlSoftwareInstrumentActivityUpdated;
        }

        public void Update()
        {
            // The null-conditional calls matter because Dispose sets both children to null; a call
            // after disposal then does nothing for them.
            _newChipViewModel?.Update();
            _selectExistingChipViewModel?.Update();
        }

        /// <summary>
        /// Only the new-chip child receives resetInputValues; the existing-chip child has a
        /// parameterless reset. The door command is re-queried because its availability depends on
        /// the activity state.
        /// </summary>
        public void ResetToUserInputRequired(bool resetInputValues)
        {
            _newChipViewModel?.ResetToUserInputRequired(resetInputValues);
            _selectExistingChipViewModel?.ResetToUserInputRequired();
            OpenChipDoorViewModel.OpenChipDoorCommand.RaiseCanExecuteChanged();
        }

        public ChipInputType ChipInputType
        {
            get
            {
                return _chipInputType;
            }
            set
            {
                // The equality guard skips both the workspace switch and the notification when the
                // same input type is set again.
                if (_chipInputType == value)
                    return;

                _chipInputType = value;
                SetCurrentWorkspaceViewModel(value);
                RaisePropertyChanged(() => ChipInputType);
            }
        }

        /// <summary>
        /// Computed on every read from the activity state, so it has no backing field; the Updated
        /// handler raises its PropertyChanged so bindings re-read it.
        /// </summary>
        public bool IsInputAllowed
        {
            get
            {
                // Input is not allowed while the instrument activity is busy entering the required data
                return _instrumentActivity.InstrumentActivityNeedsUserInput() &&
                       !_instrumentActivity.IsInstrumentActivityInputCompleted() &&
                       !_instrumentActivity.IsInstrumentActivityStateRunningNotAborting();
            }
        }

        /// <summary>
        /// Maps the input type to the child view model. Any value other than NewChip or
        /// ExistingChip leaves no workspace shown (null).
        /// </summary>
        private void SetCurrentWorkspaceViewModel(ChipInputType chipInputType)
        {
            switch (chipInputType)
            {
                case ChipInputType.NewChip:
                    CurrentWorkspaceViewModel = _newChipViewModel;
                    break;
                case ChipInputType.ExistingChip:
                    CurrentWorkspaceViewModel = _selectExistingChipViewModel;
                    break;
                default:
                    CurrentWorkspaceViewModel = null;
                    break;
            }
        }

        public object CurrentWorkspaceViewModel
        {
            get { return _currentWorkspaceViewModel; }
            set
            {
                // Reference comparison, so setting the same child again raises no notification.
                if (_currentWorkspaceViewModel == value)
                    return;

                _currentWorkspaceViewModel = value;
                RaisePropertyChanged(() => CurrentWorkspaceViewModel);
            }
        }

        public string CurrentActionText
        {
            get { return _currentActionText; }
            set
            {
                if (_currentActionText == value)
                    return;

                _currentActionText = value;
                RaisePropertyChanged(() => CurrentActionText);
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one ignores the event arguments and compares against the
        /// control software's currently running activity. If nothing is running, the door state is
        /// left unchanged.
        /// </summary>
        private void ControlSoftwareInstrumentActivityReady(object sender, EventArgs e)
        {
            // call the event handler only if the event is from this tool driver user interaction
            if (_controlSoftware.CurrentRunningInstrumentActivity != null)
            {
                if (_controlSoftware.CurrentRunningInstrumentActivity.RequestId.Equals(_instrumentActivity.RequestId))
                {
                    // Once this tool's activity step is ready, the door may be opened again, and
                    // the command's CanExecute is re-evaluated so the button updates.
                    OpenChipDoorViewModel.OpenDoorEnabled = true;
                    OpenChipDoorViewModel.OpenChipDoorCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// When this tool's activity starts, the door is disabled for the duration of the run, and
        /// the action text shows docking progress only for a DockChip action.
        /// </summary>
        private void ControlSoftwareActivityStarted(object sender, InstrumentActivityStartedEventArgs args)
        {
            // call the event handler only if the event is from this tool driver user interaction
            if (!args.Activity.RequestId.Equals(_instrumentActivity.RequestId))
                return;
            OpenChipDoorViewModel.OpenDoorEnabled = false;

            OpenChipDoorViewModel.OpenChipDoorCommand.RaiseCanExecuteChanged();
            if (_instrumentActivity.ActionType == RunTypeEnumeration.DockChip)
                CurrentActionText = "Docking chip...";
            else
                CurrentActionText = string.Empty;
        }

        /// <summary>
        /// Any update to this tool's activity can change whether input is allowed, so
        /// IsInputAllowed is re-raised. The text changes only for the ChangingAllSolutions state;
        /// other states keep the previous text.
        /// </summary>
        private void ControlSoftwareInstrumentActivityUpdated(object sender, InstrumentActivityListItemEventArgs args)
        {
            if (args.InstrumentActivityListItem.RequestId.Equals(_instrumentActivity.RequestId))
            {
                RaisePropertyChanged(() => IsInputAllowed);
                if (_instrumentActivity.State == InstrumentActivityRequestState.ChangingAllSolutions)
                    CurrentActionText = "Changing all solutions...";
            }
        }

        /// <summary>
        /// The _isDisposed guard makes repeated calls release the children and unsubscribe only
        /// once. The base Dispose is still called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _newChipViewModel?.Dispose();
                    _newChipViewModel = null;
                    _selectExistingChipViewModel?.Dispose();
                    _selectExistingChipViewModel = null;
                    RemoveInstrumentActionEventHandlers();
                }
                _isDisposed = true;
            }
            base.Dispose(disposing);
        }

        public void Initialize()
        {
            // Loads the first page of existing chips (skip 0) and lets pagination reset its page
            // (keepPage false). The main tool view model calls this each time this view model
            // becomes its workspace.
            _selectExistingChipViewModel.UpdateChipList(0,false);
        }
    }
}
