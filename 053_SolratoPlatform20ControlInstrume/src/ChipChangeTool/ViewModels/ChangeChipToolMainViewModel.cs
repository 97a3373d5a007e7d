/*
 * Top-level view model of the chip change tool and the multistep driver callback for its queued
 * activity. It owns a dock and an undock view model and shows one of them as
 * CurrentWorkspaceViewModel. Undock is shown while a chip is present or the chip state is not
 * Undocked; dock is shown otherwise. Control software events, filtered by RequestId, drive the
 * flow: a ready undock step switches to the dock workspace with cleared inputs. A ready dock step
 * or an abort disposes this view model and reports the matching ...HandlingIsDone, while a failure
 * is only reported as handled. Disposal disposes both children and unsubscribes.
 */
using System;
using Solrato.Platform20.Common.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    /// <summary>
    /// Implements IMultistepDriverCallback, so the control software calls RemoveActivity,
    /// AbortActivity, ActivityResetToLatestUserInteractionState and EstimatedTimeOfAllRunSteps for
    /// this activity.
    /// </summary>
    public class ChangeChipToolMainViewModel : ValidatingViewModel, IMultistepDriverCallback
    {
        private ChangeChipToolDockViewModel _dockViewModel;
        private ChangeChipToolUndockViewModel _undockViewModel;
        private IInstrumentActivityQueuedRequest _instrumentActivity;
        private IControlSoftware _controlSoftware;
        private object _currentWorkspaceViewModel;
        private bool _isDisposed;

        public ChangeChipToolMainViewModel(InstrumentActivityQueuedRequestMultiStep instrumentActivity,
            IControlSoftware controlSoftware,
            IDialogService dialogService,
            NotificationManager notificationManager,
            IMainNavigationControl mainNavigationControl,
            IServiceFactory serviceFactory)
        {
            _instrumentActivity = instrumentActivity;
            _controlSoftware = controlSoftware;
            _dockViewModel = new ChangeChipToolDockViewModel(instrumentActivity, controlSoftware, dialogService, serviceFactory);
            _undockViewModel = new ChangeChipToolUndockViewModel(instrumentActivity, controlSoftware, dialogService, notificationManager, mainNavigationControl);

            // Handlers are attached before the initial workspace is chosen. Choosing the dock
            // workspace runs its Initialize, which loads the chip list.
            AddControlSoftwareEventHandlers();
            SelectChipViewModel();
        }

        private void AddControlSoftwareEventHandlers()
        {
            // With no control software, no handlers are attached or removed.
            if (_controlSoftware != null)
            {
                _controlSoftware.InstrumentActivityStarted+=HandleInstrumentActivityStarted;
                _controlSoftware.InstrumentActivityReady+=HandleInstrumentActivityReady;
                _controlSoftware.CurrentChipChanged+=HandleCurrentChipChanged;
            }
        }

        private void RemoveControlSoftwareEventHandlers()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.InstrumentActivityStarted-=HandleInstrumentActivityStarted;
                _controlSoftware.InstrumentActivityReady-=HandleInstrumentActivityReady;
                _controlSoftware.CurrentChipChanged-=HandleCurrentChipChanged;
            }
        }

        /// <summary>
        /// Worked cases: no current chip and ChipState Undocked shows the dock workspace. A current
        /// chip, or any chip state other than Undocked, shows the undock workspace.
        /// </summary>
        public void SelectChipViewModel()
        {
            if (_controlSoftware.CurrentChip != null || _controlSoftware.ChipState != ChipState.Undocked)
            {
                CurrentWorkspaceViewModel = _undockViewModel;
            }
            else
            {
                CurrentWorkspaceViewModel = _dockViewModel;
            }
        }

        public object CurrentWorkspaceViewModel
        {
            get { return _currentWorkspaceViewModel; }
            set
            {
                // Because of this guard, the dock view model's Initialize runs only when it newly
                // becomes the workspace, and each time that happens it reloads its chip list from
                // the first page.
                if (_currentWorkspaceViewModel == value)
                    return;

                _currentWorkspaceViewModel = value;
                (_currentWorkspaceViewModel as ChangeChipToolDockViewModel)?.Initialize();
                RaisePropertyChanged(() => CurrentWorkspaceViewModel);
            }
        }
        #region controlSoftware events
        /// <summary>
        /// Reacts only when a different multistep activity is running. If none is running, or the
        /// running one is this tool's own, the chip change is its own doing and nothing is
        /// switched. Otherwise the workspace is re-chosen and this activity is sent back to the
        /// user-input-required state.
        /// </summary>
        public void HandleCurrentChipChanged()
        {
            if ((_controlSoftware.CurrentRunningMultiStepActivity != null) && (_controlSoftware.CurrentRunningMultiStepActivity.RequestId != _instrumentActivity.RequestId))
            {
                // if a chip has been added or removed outside from this action, we have to toggle the visible workspace
                SelectChipViewModel();
                _controlSoftware.ResetInstrumentActivityToUserInputRequiredState(_instrumentActivity.RequestId);
            }
        }
            
        /// <summary>
        /// Disposes first and then reports removal handled for this tool's own RequestId rather
        /// than the requestId argument.
        /// </summary>
        public void RemoveActivity(Guid requestId)
        {
            Dispose();
            _controlSoftware.MultiStepActivityRemovalHandlingIsDone(_instrumentActivity.RequestId);
        }

        /// <summary>
        /// When abort is enabled, the control software is asked to abort, and completion arrives
        /// later as a Ready event in the Aborted state, which calls AbortCompleted. Otherwise the
        /// abort is completed immediately.
        /// </summary>
        public void AbortActivity(Guid requestId, bool abortWithWash)
        {
            if (_controlSoftware.IsAbortEnabled)
            {
                _controlSoftware.Abort(abortWithWash);
            }
            else
            {
                AbortCompleted(requestId);
            }
        }

        /// <summary>
        /// The notification is removed before Dispose because Dispose sets _undockViewModel to
        /// null.
        /// </summary>
        private void AbortCompleted(Guid requestId)
        {
            RemoveUserInputRequiredNotification();
            Dispose();
            _controlSoftware.MultiStepActivityAbortHandlingIsDone(requestId);
        }

        public void HandleActionFailed()
        {
            // We don't need to display the error here, as the wizard is listening to the same error event.  We just need to tell the
            // instrument control that we have handled the error
            _controlSoftware.MultiStepActivityFailureHandlingIsDone(_instrumentActivity.RequestId);
        }

        /// <summary>
        /// Resets only the visible workspace and always keeps the entered input values
        /// (resetInputValues false).
        /// </summary>
        public void ActivityResetToLatestUserInteractionState(Guid requestId)
        {
            ActionResetToLatestUserInteractionState(false);
        }

        /// <summary>
        /// Compares by reference with each child, so only the workspace currently shown is reset.
        /// </summary>
        private void ActionResetToLatestUserInteractionState(bool resetInputValues)
        {
            if (CurrentWorkspaceViewModel == _undockViewModel)
            {
                _undockViewModel.ResetToUserInputRequired(resetInputValues);
            }

            if (CurrentWorkspaceViewModel == _dockViewModel)
            {
                _dockViewModel.ResetToUserInputRequired(resetInputValues);
            }
        }

        [SuppressMessage("Performance", "CA1822:Mark members as static", Justification = "Part of interface")]
        public IRuntimePredictor EstimatedTimeOfAllRunSteps(Guid requestId)
        {
            // This tool reports a predicted runtime of zero for any request.
            return new RuntimePrediction(0);
        }
        #endregion controlSoftware events

        #region instrument action events
        /// <summary>
        /// Null arguments and other requests are ignored; for this request, both children refresh
        /// their command and binding state.
        /// </summary>
        public void HandleInstrumentActivityStarted(object sender, InstrumentActivityStartedEventArgs args)
        {
            // call the event handler only if the event is from this tool driver user interaction
            if (args != null)
                if (args.Activity.RequestId.Equals(_instrumentActivity.RequestId))
                {
                    _dockViewModel.Update();
                    _undockViewModel.Update();
                }
        }

        public void HandleInstrumentActivityReady(object sender, InstrumentActivityReadyEventArgs args)
        {
            // call the event handler only if the event is from this tool driver user interaction
            if (args != null)

                if (args.Activity.RequestId.Equals(_instrumentActivity.RequestId))
                {
                    // Failed and Aborted are checked before the action type, so a failed or
                    // aborted dock or undock never reaches the step-ready handlers. Action types
                    // other than DockChip and UndockChip do nothing.
                    if (args.Activity.State==InstrumentActivityState.Failed)
                    {
                        HandleActionFailed();
                    }
                    else if (args.Activity.State == InstrumentActivityState.Aborted)
                    {
                        AbortCompleted(args.Activity.RequestId);
                    }
                    else if (_instrumentActivity.ActionType.Equals(RunTypeEnumeration.DockChip))
                    {
                        HandleStepReadyDockChip();
                    } 
                    else if (_instrumentActivity.ActionType.Equals(RunTypeEnumeration.UndockChip))
                    {
                        HandleStepReadyUndockChip();
                    }
                }

        }
        #endregion instrument action events

        #region event handler methods for instrument action events
        /// <summary>
        /// Delegates to the undock view model, which holds the notification.
        /// </summary>
        private void RemoveUserInputRequiredNotification()
        {
            _undockViewModel.RemoveCurrentNotification();
        }

        #endregion event handler methods for instrument action events

        /// <summary>
        /// Handling of event from control software. This case is special so that it is handled completely in this module
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void HandleCurrentChipChanged(object sender, EventArgs args)
        {
            // Adapts the control software event signature to the public parameterless handler.
            HandleCurrentChipChanged();
        }

        /// <summary>
        /// A ready dock step ends the whole tool: it is disposed and then reports completion of its
        /// request.
        /// </summary>
        private void HandleStepReadyDockChip()
        {
            Dispose();
            _controlSoftware.MultiStepActivityCompletionHandlingIsDone(_instrumentActivity.RequestId);
        }

        /// <summary>
        /// After undocking, the tool continues with docking. Setting the workspace runs the dock
        /// view model's Initialize, and passing true clears its previously entered inputs.
        /// </summary>
        private void HandleStepReadyUndockChip()
        {
            CurrentWorkspaceViewModel = _dockViewModel;
            _dockViewModel.ResetToUserInputRequired(true);
        }

        /// <summary>
        /// Cleans up only once and only when disposing: both children are disposed and nulled, and
        /// the event subscriptions are removed. The base Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _dockViewModel?.Dispose();
                    _dockViewModel = null;

                    _undockViewModel?.Dispose();
                    _undockViewModel = null;
                    RemoveControlSoftwareEventHandlers();

                }
                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
