/*
 * Turns instrument-activity updates and wait-for-stable-temperature events from the control
 * software into a header and status line for the status panel. The constructor subscribes to these
 * events and Dispose unsubscribes from them. Activity updates go through HandleActionUpdated,
 * which picks the header and text from the activity's state and remembers the activity while it
 * runs. The start of a temperature wait takes over the header. When the wait ends, the remembered
 * activity is run through HandleActionUpdated again so the panel shows it once more. The skip
 * command asks the control software to go on without a stable temperature.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public class InstrumentStatusPanelOngoingActionStandardViewModel : ValidatingViewModel
    {
        private IControlSoftware _controlSoftware;
        private string _statusHeader;
        private string _statusText;
        /// <summary>
        /// The last activity seen running, or for a multi-step activity running or waiting for user
        /// input. It is cleared on completion, abort or failure, and replayed when a temperature
        /// wait ends.
        /// </summary>
        private IInstrumentActivityQueuedRequest _currentlyRunningActivity;
        private bool _waitForStableTemperatureVisible;
        private bool _isDisposed;

        public InstrumentStatusPanelOngoingActionStandardViewModel(IControlSoftware controlSoftware)
        {
            _controlSoftware = controlSoftware;
            _currentlyRunningActivity = null;

            // The command has no can-execute check, so the button bound to it is always enabled.
            // WaitForStableTemperatureVisible decides whether the button is shown.
            SkipWaitForStableTemperatureCommand = new DelegateCommand(SkipWaitForStableTemperature);

            // Listeners are attached before the first update arrives, and
            // RemoveControlSoftwareEventListners in Dispose detaches exactly the same set.
            AddControlSoftwareEventListners();

            WaitForStableTemperatureVisible = false;
        }

        public DelegateCommand SkipWaitForStableTemperatureCommand { get; private set; }

        public string StatusHeader
        {
            get
            {
                return _statusHeader;
            }

            set
            {
                if (_statusHeader == value)
                {
                    return;
                }

                _statusHeader = value;
                RaisePropertyChanged(() => StatusHeader);
            }
        }

        public string StatusText
        {
            get
            {
                return _statusText;
            }

            set
            {
                if (_statusText == value)
                {
                    return;
                }

                _statusText = value;
                RaisePropertyChanged(() => StatusText);
                // IsStatusText is computed from StatusText, so its change is raised here too, or
                // bindings to it would not update.
                RaisePropertyChanged(() => IsStatusText);
            }
        }

        public bool IsStatusText => !string.IsNullOrEmpty(StatusText);

        public bool WaitForStableTemperatureVisible
        {
            get
            {
                return _waitForStableTemperatureVisible;
            }

            set
            {
                if (_waitForStableTemperatureVisible == value)
                {
                    return;
                }

                _waitForStableTemperatureVisible = value;
                RaisePropertyChanged(() => WaitForStableTemperatureVisible);
            }
        }

        /// <summary>
        /// On true, the header shows the waiting message and the skip button is shown. On false,
        /// the header is cleared and the remembered activity is handled again so its header can
        /// come back. If no activity is remembered, HandleActionUpdated does nothing and the header
        /// stays empty.
        /// </summary>
        private void HandleWaitForStableTemperatureState(bool waitingForStableTemp)
        {
            if (waitingForStableTemp)
            {
                StatusHeader = "Waiting for stable temperature...";
                StatusText = string.Empty;
                WaitForStableTemperatureVisible = true;
            }
            else
            {
                StatusHeader = string.Empty;
                WaitForStableTemperatureVisible = false;
                // HandleActionUpdated writes a "Running" header only while
                // WaitForTemperature.IsWaiting reads false, so what shows here depends on that
                // flag at the time of the ready event.
                HandleActionUpdated(_currentlyRunningActivity);
            }
        }

        private void SkipWaitForStableTemperature()
        {
            // WaitForTemperature is used without the null check that the subscription code does.
            _controlSoftware.WaitForTemperature.ContinueWithUnstableTemperature();
        }

        private void AddControlSoftwareEventListners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.InstrumentActivityUpdated += ControlSoftwareInstrumentActivityUpdated;

                // WaitForTemperature may be null. In that case only activity updates are followed
                // and the temperature-wait UI never appears.
                if (_controlSoftware.WaitForTemperature != null)
                {
                    _controlSoftware.WaitForTemperature.StartWaiting += ControlSoftwareStartWaitingForStableTemperature;
                    _controlSoftware.WaitForTemperature.ReadyWaiting += ControlSoftwareReadyWaitingForStableTemperature;
                }
            }
        }

        private void RemoveControlSoftwareEventListners()
        {
            if (_controlSoftware != null)
            {
                _controlSoftware.InstrumentActivityUpdated -= ControlSoftwareInstrumentActivityUpdated;

                if (_controlSoftware.WaitForTemperature != null)
                {
                    _controlSoftware.WaitForTemperature.StartWaiting -= ControlSoftwareStartWaitingForStableTemperature;
                    _controlSoftware.WaitForTemperature.ReadyWaiting -= ControlSoftwareReadyWaitingForStableTemperature;
                }
            }
        }

        /// <summary>
        /// Nothing happens for a null item. Multi-step activities are told apart by their
        /// MultiStepState, and other activities only by State. The checks run in sequence, so a
        /// later match overwrites the header set by an earlier one. A multi-step activity that is
        /// both Running and Aborting ends with the "Aborting" header.
        /// </summary>
        private void HandleActionUpdated(IInstrumentActivityQueuedRequest listItem)
        {
            if (listItem != null)
            {
                var multiStepListItem = listItem as InstrumentActivityQueuedRequestMultiStep;
                if (multiStepListItem != null)
                {
                    if (multiStepListItem.MultiStepState == MultiStepActivityState.UserInputRequired
                     || multiStepListItem.MultiStepState == MultiStepActivityState.Running)
                    {
                        // While a temperature wait is in progress, or when WaitForTemperature is
                        // null, the "Running" header is not written, so the waiting message stays.
                        // The activity is still remembered below.
                        if (_controlSoftware.WaitForTemperature != null && !_controlSoftware.WaitForTemperature.IsWaiting)
                        {
                            StatusHeader = string.Format(CultureInfo.CurrentCulture, "Running {0}...", multiStepListItem.Name);
                        }

                        _currentlyRunningActivity = listItem;
                    }

                    if (multiStepListItem.State == InstrumentActivityRequestState.Aborting)
                    {
                        StatusHeader = string.Format(CultureInfo.CurrentCulture, "Aborting {0}...", multiStepListItem.Name);
                    }

                    if (multiStepListItem.State == InstrumentActivityRequestState.AbortingWashing)
                    {
                        StatusHeader = string.Format(CultureInfo.CurrentCulture, "Washing after abort of {0}...", multiStepListItem.Name);
                    }

                    if (multiStepListItem.State == InstrumentActivityRequestState.ChangingAllSolutions)
                    {
                        StatusHeader = string.Format(CultureInfo.CurrentCulture, "Changing solutions after {0}...", multiStepListItem.Name);
                    }

                    // Only StatusText is set here, so the header chosen above stays. A multi-step
                    // activity running again clears the user-input line.
                    if (multiStepListItem.MultiStepState == MultiStepActivityState.UserInputRequired)
                    {
                        StatusText = "Waiting for user input";
                    }

                    if (multiStepListItem.MultiStepState == MultiStepActivityState.Running)
                    {
                        StatusText = string.Empty;
                    }

                    // A finished or aborted multi-step activity is forgotten, so the end of a
                    // later temperature wait will not bring back its header.
                    if (multiStepListItem.MultiStepState == MultiStepActivityState.Completed || multiStepListItem.MultiStepState == MultiStepActivityState.Aborted)
                    {
                        StatusHeader = "Action completed";
                        StatusText = string.Empty;
                        _currentlyRunningActivity = null;
                    }
                }
                else
                {
                    if (listItem.State == InstrumentActivityRequestState.Running)
                    {
                        if (_controlSoftware.WaitForTemperature != null && !_controlSoftware.WaitForTemperature.IsWaiting)
                        {
                            // A plain activity that is running but paused gets a "Paused" header
                            // instead of "Running", and is still remembered as the current
                            // activity.
                            if (!listItem.ActivityPaused)
                            {
                                StatusHeader = string.Format(CultureInfo.CurrentCulture, "Running {0}...", listItem.Name);
                            }
                            else
                            {
                                StatusHeader = string.Format(CultureInfo.CurrentCulture, "Paused {0}...", listItem.Name);
                            }
                        }

                        _currentlyRunningActivity = listItem;
                    }

                    if (listItem.State == InstrumentActivityRequestState.Aborting)
                    {
                        StatusHeader = string.Format(CultureInfo.CurrentCulture, "Aborting {0}...", listItem.Name);
                    }

                    if (listItem.State == InstrumentActivityRequestState.AbortingWashing)
                    {
                        StatusHeader = string.Format(CultureInfo.CurrentCulture, "Washing after abort of {0}...", listItem.Name);
                    }

                    if (listItem.State == InstrumentActivityRequestState.ChangingAllSolutions)
                    {
                        StatusHeader = string.Format(CultureInfo.CurrentCulture, "Changing solutions after of {0}...", listItem.Name);
                    }

                    if (listItem.State == InstrumentActivityRequestState.Completed || listItem.State == InstrumentActivityRequestState.Aborted)
                    {
                        StatusHeader = "Action completed";
                        StatusText = string.Empty;
                        _currentlyRunningActivity = null;
                    }

                    // A failed activity is forgotten just like a completed one, but it shows its
                    // own header.
                    if (listItem.State == InstrumentActivityRequestState.Failed)
                    {
                        StatusHeader = "Action failed.";
                        StatusText = string.Empty;
                        _currentlyRunningActivity = null;
                    }
                }
            }
        }

        private void ControlSoftwareInstrumentActivityUpdated(object sender, InstrumentActivityListItemEventArgs args)
        {
            // The event arguments are required. A null argument throws instead of being ignored.
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }

            HandleActionUpdated(args.InstrumentActivityListItem);
        }

        private void ControlSoftwareStartWaitingForStableTemperature(object sender, EventArgs args)
        {
            HandleWaitForStableTemperatureState(true);
        }

        private void ControlSoftwareReadyWaitingForStableTemperature(object sender, EventArgs args)
        {
            HandleWaitForStableTemperatureState(false);
        }

        /// <summary>
        /// The _isDisposed flag makes unsubscribing happen at most once. The base Dispose is still
        /// called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEventListners();
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
