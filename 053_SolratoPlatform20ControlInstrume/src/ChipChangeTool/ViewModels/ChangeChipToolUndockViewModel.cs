/*
 * Follows one queued multi-step instrument activity through a chip change, showing its status text
 * and a user-action alert. The constructor builds a chip-details child view model and subscribes
 * to the control software's activity-started and activity-ready events. Both handlers ignore any
 * activity whose request id differs from the tracked one. When the tracked undock activity is
 * ready in the UserActionRequired state, an alert is raised; when a dock activity starts, that
 * alert is marked confirmed. At most one alert handler is held at a time, and Dispose disposes the
 * child and unsubscribes from both events.
 */
using System;
using System.Linq.Expressions;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.Notifications;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.Navigation;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.ViewModels
{
    public class ChangeChipToolUndockViewModel : ValidatingViewModel
    {
        /// <summary>
        /// Not readonly because Dispose sets it to null; Update and ResetToUserInputRequired use ?.
        /// so they do nothing once it is null.
        /// </summary>
        ChangeChipToolChipDetailsViewModel _chipDetailsViewModel;

        private readonly InstrumentActivityQueuedRequestMultiStep _instrumentActivity;
        private readonly IControlSoftware _controlSoftware;
        private readonly NotificationManager _notificationManager;

        /// <summary>
        /// The single alert this view model has raised, or null before any; its NotificationId is
        /// used to look the alert up in the manager again.
        /// </summary>
        private UserInputRequiredNotificationHandler _currentUserInputRequiredNotification;
        private readonly IMainNavigationControl _mainNavigationControl;

        private string _currentActionText;
        private bool _isDisposed;

        public ChangeChipToolUndockViewModel(InstrumentActivityQueuedRequestMultiStep instrumentActivity,
            IControlSoftware controlSoftware,
            IDialogService dialogService,
            NotificationManager notificationManager,
            IMainNavigationControl mainNavigationControl)
        {
            _instrumentActivity = instrumentActivity;
            _controlSoftware = controlSoftware;
            _notificationManager = notificationManager;
            _mainNavigationControl = mainNavigationControl;

            _chipDetailsViewModel = new ChangeChipToolChipDetailsViewModel(false, instrumentActivity, controlSoftware, dialogService, null);
            AddInstrumentActionEventHandlers();
        }

        public void Update()
        {
            _chipDetailsViewModel?.Update();
        }

        public void ResetToUserInputRequired(bool resetInputValues)
        {
            _chipDetailsViewModel?.ResetToUserInputRequired(resetInputValues);
        }

        private void AddInstrumentActionEventHandlers()
        {
            _controlSoftware.InstrumentActivityStarted += ControlSoftwareActivityStarted;
            _controlSoftware.InstrumentActivityReady += ControlSoftwareInstrumentActivityReady;
        }

        private void RemoveInstrumentActionEventHandlers()
        {
            _controlSoftware.InstrumentActivityStarted -= ControlSoftwareActivityStarted;
            _controlSoftware.InstrumentActivityReady -= ControlSoftwareInstrumentActivityReady;
        }

        public ChangeChipToolChipDetailsViewModel ChipDetailsViewModel =>
            _chipDetailsViewModel;

        public string CurrentActionText
        {
            get => _currentActionText;
            set
            {
                // The equality guard means PropertyChanged is raised only when the text really
                // changes, for example "Undocking chip..." set twice raises it once.
                if (_currentActionText == value)
                {
                    return;
                }
                _currentActionText = value;
                RaisePropertyChanged(() => CurrentActionText);
            }
        }

        /// <summary>
        /// Acts only when a running activity exists and its request id matches the tracked request.
        /// In that case it always clears the current alert, and raises a fresh one only for an
        /// undock paused in UserActionRequired.
        /// </summary>
        private void ControlSoftwareInstrumentActivityReady(object sender, EventArgs e)
        {
            if (_controlSoftware.CurrentRunningInstrumentActivity != null)
            {
                // Request ids are compared so that events for other queued activities leave this
                // view model untouched.
                if (!_controlSoftware.CurrentRunningInstrumentActivity.RequestId.Equals(_instrumentActivity.RequestId))
                {
                    return;
                }

                // current action ready, so remove the notification
                RemoveCurrentNotification();

                // if the undock activity has stopped, the user has to act before docking
                if (_instrumentActivity.ActionType == RunTypeEnumeration.UndockChip 
                    && _instrumentActivity.State == InstrumentActivityRequestState.UserActionRequired)
                {
                    CreateUserInputRequiredNotification();
                }
            }
        }

        /// <summary>
        /// Started events for other requests are ignored, in the same way as in the ready handler.
        /// </summary>
        private void ControlSoftwareActivityStarted(object sender, 
            InstrumentActivityStartedEventArgs args)
        {
            if (!args.Activity.RequestId.Equals(_instrumentActivity.RequestId))
            {
                return;
            }

            // Starting the dock step marks the alert raised during the undock pause as confirmed
            // and leaves the status text alone. Starting an undock sets the text, and any other
            // action type clears it.
            switch (_instrumentActivity.ActionType)
            {
                case RunTypeEnumeration.DockChip:
                    SetCurrentNotificationConfirmed();
                    break;
                case RunTypeEnumeration.UndockChip:
                    CurrentActionText = "Undocking chip...";
                    break;
                default:
                    CurrentActionText = String.Empty;
                    break;
            }
        }

        /// <summary>
        /// Does nothing until a notification manager exists and an alert has been created. The
        /// alert is looked up again by id, and the manager's current copy is passed on.
        /// </summary>
        public void SetCurrentNotificationConfirmed()
        {
            if (_notificationManager != null && _currentUserInputRequiredNotification != null)
            {
                var currentNotification = _notificationManager.GetNotification(_currentUserInputRequiredNotification.NotificationId);
                _notificationManager.SetNotificationConfirmed(currentNotification);
            }
        }

        /// <summary>
        /// Calls RemoveCurrentNotification first, so that replacing the field does not leave the
        /// earlier alert behind in the manager.
        /// </summary>
        private void CreateUserInputRequiredNotification()
        {
            // before creating a new one, remove the previous one
            RemoveCurrentNotification();

            if (_notificationManager != null)
            {
                // The handler receives the main navigation control. The alert is shown with "Go to
                // activity" and "Ignore" as its two button labels.
                _currentUserInputRequiredNotification =
                    new UserInputRequiredNotificationHandler(
                        _mainNavigationControl, 
                        "Action required", 
                        "The ongoing activity needs user action to continue");
                _notificationManager.AddNotificationAlert(_currentUserInputRequiredNotification, true, "Go to activity", "Ignore", null);
            }
        }

        /// <summary>
        /// Removes the alert only if the manager still returns it for the stored id. The field
        /// keeps its handler afterwards, so a later call repeats the same lookup.
        /// </summary>
        public void RemoveCurrentNotification()
        {
            if (_notificationManager != null && _currentUserInputRequiredNotification != null)
            {
                var currentNotification = _notificationManager.GetNotification(_currentUserInputRequiredNotification.NotificationId);
                if (currentNotification != null)
                {
                    _notificationManager.RemoveNotification(currentNotification);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The flag means a second Dispose skips the cleanup but still reaches base.Dispose.
            if (_isDisposed == false)
            {
                if (disposing)
                {
                    _chipDetailsViewModel?.Dispose();
                    _chipDetailsViewModel = null;
                    // Unsubscribing stops the control software's event delegates from keeping this
                    // instance reachable and from invoking its handlers after disposal.
                    RemoveInstrumentActionEventHandlers();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
