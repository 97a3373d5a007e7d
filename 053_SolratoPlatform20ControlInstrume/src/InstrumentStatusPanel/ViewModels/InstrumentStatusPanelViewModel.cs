/*
 * Turns the state of an IControlSoftware instance into bindable properties for an instrument
 * status panel: connection, analysis and tray temperatures, docked chip, sample hotel door,
 * compartment light, buffer bottles and an ongoing-action slot. The constructor builds the child
 * view models and buffer collection, subscribes to the control software's events, and then syncs
 * the standby, connection and bound state once. Each event handler raises property-changed only
 * for the properties it affects. The ongoing-action slot holds one of three child view models
 * (standard, idle or standby), and a tracked running activity takes precedence over standby. A
 * faulted connection is reported as a single malfunction notification, and Dispose unsubscribes
 * the handlers before disposing the child view models.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;

using System.Collections.ObjectModel;
using System.Globalization;

using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Instrument.Models;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.GxP;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.Notifications;
using Solrato.Platform20.Common.Formatting;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.ApplicationManagement;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;
using Solrato.Platform20.Control.Interfaces.Navigation;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentStatusPanel.ViewModels
{
    public class InstrumentStatusPanelViewModel : ValidatingViewModel
    {
        private readonly IControlSoftware _controlSoftware;
        private readonly IDialogService _dialogService;
        private readonly ApplicationManager _applicationManager;
        /// <summary>
        /// Built once and reused, so its NotificationId always finds the notification this view
        /// model added earlier; Heading and Description are filled in each time the connection
        /// becomes Faulted.
        /// </summary>
        private readonly InstrumentConnectionStateNotificationHandler _connectionStateFaultedNotificationHandler;
        private readonly NotificationManager _notificationManager;
        /// <summary>
        /// Typed as object so the view can pick a template for whichever of the three child view
        /// models it currently holds; the setter compares by reference.
        /// </summary>
        private object _currentOngoingActionStatusViewModel;
        private InstrumentStatusPanelOngoingActionStandardViewModel _statusStandardViewModel;
        private InstrumentStatusPanelOngoingActionIdleViewModel _statusIdleViewModel;
        private InstrumentStatusPanelOngoingActionStandbyViewModel _statusStandbyViewModel;
        /// <summary>
        /// Set while an activity is reported in a running-like state; while it is non-null, standby
        /// changes leave the ongoing-action slot alone.
        /// </summary>
        private IInstrumentActivityQueuedRequest _currentlyRunningActivity;
        private string _currentBufferName;
        private readonly IServiceFactory _serviceFactory;
        /// <summary>
        /// Standby states that count as ongoing and show the standby child view model; any other
        /// StandbyState counts as not in standby.
        /// </summary>
        private readonly StandbyState[] _standbyOngoingStates;

        /// <summary>
        /// Determines if the position of the buffer is available relative to the option.
        /// </summary>
        /// <param name="position">Buffer position.</param>
        /// <param name="option">Buffer selector option.</param>
        public static bool IsBufferPositionAvailable(BufferPosition position, BufferSelectorOption option)
        {
            // None is never available, not even under Abcd.
            if (position == BufferPosition.None)
            {
                return false;
            }

            // Each option enables a prefix of the positions: with option Ab, A and B return true
            // while C and D return false.
            switch (option)
            {
                case BufferSelectorOption.A:
                    return position == BufferPosition.A;
                case BufferSelectorOption.Ab:
                    return position == BufferPosition.A || position == BufferPosition.B;
                case BufferSelectorOption.Abc:
                    return position == BufferPosition.A || position == BufferPosition.B || position == BufferPosition.C;
                case BufferSelectorOption.Abcd:
                    // Every position that is not None reaches this case, so all four count as
                    // available.
                    return true;
                default:
                    // Also covers BufferSelectorOption.None, since it has no case of its own.
                    return false;
            }
        }

        /// <summary>
        /// Update the current status for the buffer positions.
        /// </summary>
        /// <param name="bufferModels">The current buffer bottle models.</param>
        /// <param name="bufferPosition">The current buffer position.</param>
        /// <param name="option">The current buffer selector option.</param>
        public static void UpdateBufferPositionState(ObservableCollection<BufferBottleStatusInfoViewModel> bufferModels, BufferPosition bufferPosition, BufferSelectorOption option)
        {
            // The collection is rebuilt only when its size does not match the option: four slots,
            // A to D, for any real option, or one None slot when there is no selector. A
            // collection that already has the right size keeps its items and only has their status
            // updated.
            if (bufferModels.Count != 4 && option != BufferSelectorOption.None)
            {
                bufferModels.Clear();
                foreach (var position in new[] { BufferPosition.A, BufferPosition.B, BufferPosition.C, BufferPosition.D })
                {
                    bufferModels.Add(new BufferBottleStatusInfoViewModel(position));
                }
            }
            else if (bufferModels.Count != 1 && option == BufferSelectorOption.None)
            {
                bufferModels.Clear();
                bufferModels.Add(new BufferBottleStatusInfoViewModel(BufferPosition.None));
            }

            // Example: option Ab and position B give A ActivatedNotCurrentlyUsed, B CurrentlyUsed,
            // and C and D Inactivated. With option None, the single None slot is always
            // CurrentlyUsed.
            foreach (BufferBottleStatusInfoViewModel bufferModel in bufferModels)
            {
                if (option == BufferSelectorOption.None)
                {
                    bufferModel.BufferBottleStatus = BufferBottleStatus.CurrentlyUsed;
                }
                else if (IsBufferPositionAvailable(bufferModel.BufferPosition, option))
                {
                    bufferModel.BufferBottleStatus = bufferPosition == bufferModel.BufferPosition ? BufferBottleStatus.CurrentlyUsed : BufferBottleStatus.ActivatedNotCurrentlyUsed;
                }
                else
                {
                    bufferModel.BufferBottleStatus = BufferBottleStatus.Inactivated;
                }
            }
        }

        /// <summary>
        /// Update the current buffer identifier.
        /// </summary>
        /// <param name="bufferName">The current name of the selected buffer.</param>
        public InstrumentStatusPanelViewModel(IControlSoftware controlSoftware, IDialogService dialogService, ApplicationManager applicationManager,
            NotificationManager notificationManager, IErrorReport errorReport, IServiceFactory serviceFactory)
        {
            _controlSoftware = controlSoftware;
            _dialogService = dialogService;
            _applicationManager = applicationManager;
            _notificationManager = notificationManager;
            _serviceFactory = serviceFactory;
            // Heading and description start empty and are set in
            // CreateNotificationForConnectionStateFailed before the handler is passed to the
            // notification manager.
            _connectionStateFaultedNotificationHandler = new InstrumentConnectionStateNotificationHandler(string.Empty, string.Empty, errorReport);
            _standbyOngoingStates = new[] { StandbyState.Starting, StandbyState.Running, StandbyState.Ending };
            _statusStandardViewModel = new InstrumentStatusPanelOngoingActionStandardViewModel(controlSoftware);
            _statusIdleViewModel = new InstrumentStatusPanelOngoingActionIdleViewModel(controlSoftware);
            _statusStandbyViewModel = new InstrumentStatusPanelOngoingActionStandbyViewModel(controlSoftware, dialogService);
            // Starts as idle; HandleStandbyStateChanged below can switch it to standby if the
            // instrument is already in standby when the panel is built.
            _currentOngoingActionStatusViewModel = _statusIdleViewModel;
            ViewChipInfoCommand = new DelegateCommand(OpenChipInfo, CanOpenChipInfo);
            OpenHotelDoorCommand = new DelegateCommand(OpenHotelDoor, CanOpenHotelDoor);
            // Has to exist before UpdateBufferPositionState, which fills it in place rather than
            // returning a new collection.
            BufferBottleViewModels = new ObservableCollection<BufferBottleStatusInfoViewModel>();
            UpdateBufferPositionState(BufferBottleViewModels, _controlSoftware.Buffer.Position, _controlSoftware.Buffer.SelectorOption);
            UpdateBufferName(_controlSoftware.Buffer.RunningBufferName);

            // Subscribing comes before the initial sync calls, which read the current state
            // directly so that state set before subscription is still shown.
            AddControlSoftwareEventListners();
            HandleStandbyStateChanged();
            HandleConnectionStateChanged();
            // Makes any bound view re-read every property once after construction.
            UpdateAllControls();
        }

        private void UpdateBufferName(string bufferName)
        {
            // Null or whitespace-only names become an empty string, so the setter's equality check
            // does not notify on a change from null to empty.
            CurrentBufferName = !string.IsNullOrWhiteSpace(bufferName) ? bufferName : "";
        }

        public DelegateCommand ViewChipInfoCommand { get; set; }

        public DelegateCommand OpenHotelDoorCommand { get; set; }

        public bool IsNotOnline
        {
            get { return !_controlSoftware.Instrument.IsOnline; }
        }

        public bool IsOnline
        {
            get { return _controlSoftware.Instrument.IsOnline; }
        }

        /// <summary>
        /// Text for the current ConnectionState; it is also refreshed when the connection state
        /// changes.
        /// </summary>
        public string NotOnlineText
        {
            get
            {
                var retval = string.Empty;
                // Returns an empty string when no control software was given, and also for any
                // ConnectionState without a case below.
                if (_controlSoftware == null)
                {
                    return retval;
                }

                switch (_controlSoftware.ConnectionState)
                {
                    case ConnectionState.Online:
                        retval = "Instrument online";
                        break;
                    case ConnectionState.NotConnected:
                        retval = "Instrument offline";
                        break;
                    case ConnectionState.Offline:
                        retval = "No instrument connected";
                        break;
                    case ConnectionState.Initiating:
                        retval = "Initiating instrument...";
                        break;
                    case ConnectionState.Loading:
                        retval = "Loading instrument...";
                        break;
                    case ConnectionState.Faulted:
                        retval = "Instrument connection failure";
                        break;
                }
                return retval;
            }
        }

        private string CreateConnetionStateFaultedErrorText()
        {
            // Example: two initialization errors with messages "A" and "B" give "A\n\nB"; a null
            // entry shows as "null", and a null or empty list gives the fallback sentence.
            return _controlSoftware.InitializationErrors?.Count > 0
                ? string.Join("\n\n", _controlSoftware.InitializationErrors.Select(e => e?.Message ?? "null"))
                : "No initialization errors detected";
        }

        public object CurrentOngoingActionStatusViewModel
        {
            get { return _currentOngoingActionStatusViewModel; }
            set
            {
                // Reassigning the same child view model raises no notification.
                if (_currentOngoingActionStatusViewModel == value) return;

                _currentOngoingActionStatusViewModel = value;
                RaisePropertyChanged(() => CurrentOngoingActionStatusViewModel);
            }
        }

        public InstrumentStatusPanelOngoingActionStandardViewModel OngoingActionStandardViewModel
        {
            get { return _statusStandardViewModel; }
        }

        public InstrumentStatusPanelOngoingActionIdleViewModel OngoingActionIdleViewModel
        {
            get { return _statusIdleViewModel; }
        }

        public StatusLevel AnalysisTemperatureStatus
        {
            get
            {
                // Maps the stability flag to a level: Normal when stable, otherwise Error.
                return _controlSoftware.Instrument.AnalysisTemperatureStable ? StatusLevel.Normal : StatusLevel.Error;
            }
        }

        public string AnalysisTemperature
        {
            // Current temperatures are shown with one decimal via Formatter, while the targets
            // below are rounded to whole degrees and put in parentheses.
            get { return string.Format(CultureInfo.CurrentCulture, "{0}", Formatter.WithOneDecimal(_controlSoftware.Instrument.AnalysisTemperature)); }
        }

        public string AnalysisTargetTemperature
        {
            // Math.Round defaults to rounding half to even, so a target of 36.5 shows as "(36)"
            // and 37.5 shows as "(38)".
            get { return string.Format(CultureInfo.CurrentCulture, "({0})", Math.Round(_controlSoftware.Instrument.AnalysisTargetTemperature)); }
        }

        public string TrayTemperature
        {
            get { return string.Format(CultureInfo.CurrentCulture, "{0}", Formatter.WithOneDecimal(_controlSoftware.Instrument.TrayTemperature)); }
        }

        public string TrayTargetTemperature
        {
            get { return string.Format(CultureInfo.CurrentCulture, "({0})", Math.Round(_controlSoftware.Instrument.TrayTargetTemperature)); }
        }

        public string ChipInfo
        {
            get
            {
                // Gives "type, name, lot number" from CurrentChip when a chip is docked, otherwise
                // the fallback text.
                var retVal = "No chip docked";

                if (IsChipDocked)
                {
                    retVal = string.Format(CultureInfo.CurrentCulture, "{0}, {1}, {2}",
                            _controlSoftware.CurrentChip.ChipType,
                            _controlSoftware.CurrentChip.Name,
                            _controlSoftware.CurrentChip.LotNumber);
                }

                return retVal;
            }
        }

        public bool IsChipDocked
        {
            get
            {
                // A missing control software also counts as no chip docked.
                return _controlSoftware?.CurrentChip != null;
            }
        }

        public string HotelDoorStatusText
        {
            get
            {
                string doorStatus;
                // Open takes precedence: an open door reads "open" even if it is also locked, and
                // "locked" only applies to a closed door.
                if (_controlSoftware.HotelDoorOpen)
                {
                    doorStatus = "open";
                }
                else if (_controlSoftware.HotelDoorLocked && _controlSoftware.HotelDoorOpen == false)
                {
                    doorStatus = "locked";
                }
                else
                {
                    doorStatus = "closed";
                }

                return doorStatus;
            }
        }

        public StatusLevel HotelDoorStatus
        {
            get
            {
                // Only an open door is flagged as an error; locked or closed both count as Normal.
                return _controlSoftware.HotelDoorOpen ? StatusLevel.Error : StatusLevel.Normal;
            }
        }

        public bool IsHotelDoorPossibleToOpen
        {
            // True only when the door is neither locked nor already open.
            get { return !_controlSoftware.HotelDoorLocked && !_controlSoftware.HotelDoorOpen; }
        }

        public bool IsSampleIlluminationOn
        {
            get
            {
                return _controlSoftware.SampleCompartmentLightOn;
            }
            set
            {
                // The assigned value is used only for this comparison; ChangeIllumination then
                // toggles whatever state the control software currently reports.
                if (value == _controlSoftware.SampleCompartmentLightOn)
                {
                    return;
                }

                // Shows the busy cursor before the light request is sent to the instrument.
                BusyMouseCursor.Show();

                ChangeIllumination();
                // Makes the binding read the light state from the control software again instead
                // of keeping the value the view assigned.
                RaisePropertyChanged(() => IsSampleIlluminationOn);
            }
        }

        /// <summary>
        /// Holds one slot per buffer position (or a single None slot); it is updated in place by
        /// UpdateBufferPositionState.
        /// </summary>
        public ObservableCollection<BufferBottleStatusInfoViewModel> BufferBottleViewModels { get; }

        public string CurrentBufferName
        {
            get
            {
                return _currentBufferName;
            }

            private set
            {
                if (value == _currentBufferName)
                {
                    return;
                }

                _currentBufferName = value;
                RaisePropertyChanged(() => CurrentBufferName);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsCurrentBufferAvailable
        {
            get { return true; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        public bool IsBufferInfoAvailable
        {
            get { return true; }
        }

        private void AddControlSoftwareEventListners()
        {
            // Each subscription here is matched by an unsubscription in
            // RemoveControlSoftwareEventListners; a handler added here but not removed there keeps
            // this view model reachable from the control software after Dispose.
            _controlSoftware.Instrument.ConnectionStateChanged += InstrumentConnectionStateChanged;
            _controlSoftware.TemperatureChanged += ControlSoftwareTemperatureChanged;
            _controlSoftware.Instrument.CurrentChipChanged += InstrumentCurrentChipChanged;
            _controlSoftware.Hotel.StateChanged += InstrumentSampleHotelStateChanged;
            _controlSoftware.Instrument.StandbyStateChanged += InstrumentStandbyStateChanged;
            _controlSoftware.InstrumentActivityUpdated += ControlSoftwareInstrumentActivityUpdated;
            _controlSoftware.Buffer.BufferStateChanged += ControlSoftwareBufferSettingsChanged;
        }

        private void RemoveControlSoftwareEventListners()
        {
            // Returns without unsubscribing when there is no control software, so Dispose can
            // still go ahead.
            if (_controlSoftware == null)
            {
                return;
            }

            _controlSoftware.Instrument.ConnectionStateChanged -= InstrumentConnectionStateChanged;
            _controlSoftware.TemperatureChanged -= ControlSoftwareTemperatureChanged;
            _controlSoftware.Instrument.CurrentChipChanged -= InstrumentCurrentChipChanged;
            _controlSoftware.Hotel.StateChanged -= InstrumentSampleHotelStateChanged;
            _controlSoftware.Instrument.StandbyStateChanged -= InstrumentStandbyStateChanged;
            _controlSoftware.InstrumentActivityUpdated -= ControlSoftwareInstrumentActivityUpdated;
            _controlSoftware.Buffer.BufferStateChanged -= ControlSoftwareBufferSettingsChanged;
        }

        /// <summary>
        /// Raises every bound property in one pass, grouped in the same way as the event handlers
        /// further down.
        /// </summary>
        private void UpdateAllControls()
        {
            // Instrument connect
            RaisePropertyChanged(() => IsNotOnline);
            RaisePropertyChanged(() => IsOnline);
            RaisePropertyChanged(() => NotOnlineText);

            // Instrument activity
            RaisePropertyChanged(() => CurrentOngoingActionStatusViewModel);

            // Instrument temperature
            RaisePropertyChanged(() => AnalysisTemperatureStatus);
            RaisePropertyChanged(() => AnalysisTemperature);
            RaisePropertyChanged(() => AnalysisTargetTemperature);
            RaisePropertyChanged(() => TrayTemperature);
            RaisePropertyChanged(() => TrayTargetTemperature);

            // Chip
            RaisePropertyChanged(() => ChipInfo);
            RaisePropertyChanged(() => IsChipDocked);

            // Hotel
            RaisePropertyChanged(() => HotelDoorStatusText);
            RaisePropertyChanged(() => HotelDoorStatus);
            RaisePropertyChanged(() => IsHotelDoorPossibleToOpen);
            RaisePropertyChanged(() => IsSampleIlluminationOn);
        }

        private void HandleActionUpdated(IInstrumentActivityQueuedRequest listItem)
        {
            // A null item changes nothing, so the slot and the tracked activity stay as they were.
            if (listItem == null)
            {
                return;
            }

            // A multi-step activity counts as ongoing while it runs, waits for user input, aborts,
            // washes after an abort or changes all solutions. It then becomes the tracked activity
            // and the standard view model is shown.
            if (listItem is Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep multiStepItem &&
                (multiStepItem.MultiStepState == MultiStepActivityState.Running ||
                 multiStepItem.MultiStepState == MultiStepActivityState.UserInputRequired ||
                 multiStepItem.MultiStepState == MultiStepActivityState.Aborting ||
                 multiStepItem.MultiStepState == MultiStepActivityState.AbortingWashing ||
                 multiStepItem.MultiStepState == MultiStepActivityState.ChangingAllSolutions))
            {
                _currentlyRunningActivity = listItem;
                CurrentOngoingActionStatusViewModel = _statusStandardViewModel;
                return;
            }

            // An InstrumentActivityQueuedRequest counts as ongoing while it is running, has been
            // sent to the instrument or is aborting or washing after an abort.
            if (listItem is InstrumentActivityQueuedRequest &&
                 (listItem.State == InstrumentActivityRequestState.Running ||
                 listItem.State == InstrumentActivityRequestState.RequestSentToInstrument ||
                 listItem.State == InstrumentActivityRequestState.Aborting ||
                 listItem.State == InstrumentActivityRequestState.AbortingWashing))
            {
                _currentlyRunningActivity = listItem;
                CurrentOngoingActionStatusViewModel = _statusStandardViewModel;
                return;
            }

            // Any other update changes the slot only if it refers to the tracked activity, which
            // means that activity has left its ongoing states. The slot then returns to idle.
            // Updates for other activities in non-running states are ignored.
            if (listItem == _currentlyRunningActivity)
            {
                _currentlyRunningActivity = null;
                CurrentOngoingActionStatusViewModel = _statusIdleViewModel;
            }
        }

        private void HandleConnectionStateChanged()
        {
            CreateNotificationForConnectionStateFailed();
        }

        /// <summary>
        /// Keeps at most one faulted-connection notification: on Faulted it replaces any earlier
        /// one with fresh error text, and on any other state it confirms the earlier one.
        /// </summary>
        private void CreateNotificationForConnectionStateFailed()
        {
            if (_controlSoftware == null)
            {
                return;
            }

            Notification notification;
            if (_controlSoftware.ConnectionState == ConnectionState.Faulted)
            {
                // The earlier notification is cancelled before the new one is added, so repeated
                // Faulted reports replace it instead of stacking up.
                notification = _notificationManager.GetNotification(_connectionStateFaultedNotificationHandler.NotificationId);
                if (notification != null)
                {
                    _notificationManager.CancelNotification(notification);
                }

                _connectionStateFaultedNotificationHandler.Heading = "Error connecting to instrument";
                _connectionStateFaultedNotificationHandler.Description = CreateConnetionStateFaultedErrorText();

                // Posted as a malfunction notification with a "Create system report" action.
                _notificationManager.AddNotificationMalfunction(_connectionStateFaultedNotificationHandler, false, "Create system report", null, null);
            }
            else
            {
                // Leaving Faulted confirms the notification instead of cancelling it.
                notification = _notificationManager.GetNotification(_connectionStateFaultedNotificationHandler.NotificationId);
                if (notification != null)
                {
                    _notificationManager.SetNotificationConfirmed(notification);
                }
            }
        }

        private void HandleStandbyStateChanged()
        {
            // Switches between standby and idle only while no activity is tracked; during an
            // activity the standard view model stays, and the standby state is applied again on
            // the next standby change.
            if (_standbyOngoingStates.Contains(_controlSoftware.StandbyState))
            {
                if (_currentlyRunningActivity == null)
                {
                    CurrentOngoingActionStatusViewModel = _statusStandbyViewModel;
                }
            }
            else
            {
                if (_currentlyRunningActivity == null)
                {
                    CurrentOngoingActionStatusViewModel = _statusIdleViewModel;
                }
            }
        }

        private void OpenChipInfo()
        {
            // Reads the chip from Instrument.CurrentChip, the same source its ChipId and the
            // instrument type come from.
            if (_controlSoftware?.Instrument.CurrentChip != null)
            {
                // A control service is created per call; it is disposed when this block ends,
                // after ShowChipOverviewDialog returns.
                using (var controlService = _serviceFactory.CreateControlService())
                {
                    // The chip's immobilization history is loaded from the data layer by ChipId
                    // and handed to the ChipInfoModel together with the chip and the instrument
                    // type.
                    var history = controlService.GetImmobilizationActivityHistoriesByChipId(_controlSoftware.Instrument.CurrentChip.ChipId);
                    var chipModel = new ChipInfoModel(_controlSoftware.Instrument.CurrentChip, history,
                       _controlSoftware.Instrument.CurrentInstrument.Type);

                    _applicationManager.ShowChipOverviewDialog(chipModel);
                }
            }
            else
            {
                // Reached when no instrument chip is available at click time; the user sees an
                // error message box.
                _dialogService.ShowMessageBoxError("Cannot access any docked chip.");
            }
        }

        private bool CanOpenChipInfo()
        {
            // Always true, so the chip info command stays enabled and OpenChipInfo itself handles
            // the case with no chip.
            return true;
        }

        public void OpenHotelDoor()
        {
            var request = _controlSoftware.OpenHotelDoor();

            // Only an Error result is reported to the user; any other result type returns without
            // a message.
            if (request.Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError("Failed to open the hotel door.");
            }
        }

        private bool CanOpenHotelDoor()
        {
            return true;
        }

        public void ChangeIllumination()
        {
            // Sends the request for the opposite of the current light state, so each call toggles
            // the light.
            InstrumentActivityRequestResult request =
                _controlSoftware.SampleCompartmentLightOn ? _controlSoftware.TurnSampleCompartmentLightOff()
                                                                            : _controlSoftware.TurnSampleCompartmentLightOn();

            if (request.Result == InstrumentActivityRequestResult.ResultType.Error)
            {
                _dialogService.ShowMessageBoxError("Failed to change the illumination status.");
            }
        }

        /// <summary>
        /// Is called from any thread.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="args">Event args.</param>
        public void InstrumentConnectionStateChanged(object sender, ConnectionStateChangedEventArgs args)
        {
            // Refreshes the connection-dependent properties before updating the faulted-connection
            // notification.
            RaisePropertyChanged(() => IsNotOnline);
            RaisePropertyChanged(() => IsOnline);
            RaisePropertyChanged(() => NotOnlineText);
            HandleConnectionStateChanged();
        }

        /// <summary>
        /// The instruments temperature has changed. Requery the bindings.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Any event argument.</param>
        public void ControlSoftwareTemperatureChanged(object sender, TemperatureChangedEventArgs e)
        {
            // Refreshes every temperature property, since one event covers both analysis and tray
            // values.
            RaisePropertyChanged(() => AnalysisTemperature);
            RaisePropertyChanged(() => AnalysisTargetTemperature);
            RaisePropertyChanged(() => AnalysisTemperatureStatus);
            RaisePropertyChanged(() => TrayTemperature);
            RaisePropertyChanged(() => TrayTargetTemperature);
        }

        /// <summary>
        /// Chip docked has changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Event arguments.</param>
        public void InstrumentCurrentChipChanged(object sender, EventArgs e)
        {
            // IsChipDocked and ChipInfo both depend on the current chip, so both are refreshed.
            RaisePropertyChanged(() => ChipInfo);
            RaisePropertyChanged(() => IsChipDocked);
        }

        /// <summary>
        /// Hotel has changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="args">Event arguments.</param>
        public void InstrumentSampleHotelStateChanged(object sender, SampleHotelStateChangedEventArgs args)
        {
            // The light state is refreshed together with the door properties, because both are
            // read after a hotel state change.
            RaisePropertyChanged(() => HotelDoorStatusText);
            RaisePropertyChanged(() => HotelDoorStatus);
            RaisePropertyChanged(() => IsHotelDoorPossibleToOpen);
            RaisePropertyChanged(() => IsSampleIlluminationOn);
        }

        /// <summary>
        /// Standby state has changed.
        /// </summary>
        /// <param name="sender"> The sender object.</param>
        /// <param name="args">Event args.</param>
        public void InstrumentStandbyStateChanged(object sender, StandbyStateChangedEventArgs args)
        {
            // The event args are not read; HandleStandbyStateChanged reads StandbyState from the
            // control software instead.
            HandleStandbyStateChanged();
        }

        /// <summary>
        /// One of the instrument activities has reported an update.
        /// </summary>
        /// <param name="sender">The events sender.</param>
        /// <param name="args">Event arguments.</param>
        public void ControlSoftwareInstrumentActivityUpdated(object sender, InstrumentActivityListItemEventArgs args)
        {
            // Null args throw here, while a null list item inside the args is ignored by
            // HandleActionUpdated.
            if (args == null)
            {
                throw new ArgumentNullException(nameof(args));
            }

            HandleActionUpdated(args.InstrumentActivityListItem);
        }

        private void ControlSoftwareBufferSettingsChanged(object sender, BufferStateChangedEventArgs e)
        {
            // Uses the position, option and name carried by the event args instead of reading the
            // buffer again.
            UpdateBufferPositionState(BufferBottleViewModels, e.Position, e.Option);
            UpdateBufferName(e.BufferName);
        }

        protected override void Dispose(bool disposing)
        {
            // The _isDisposed flag makes cleanup run only once, but base.Dispose is still called
            // on every call.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Unsubscribes before disposing the child view models, so no event handler
                    // runs against disposed or null children.
                    RemoveControlSoftwareEventListners();

                    if (_statusStandardViewModel != null)
                    {
                        _statusStandardViewModel.Dispose();
                        _statusStandardViewModel = null;
                    }

                    if (_statusIdleViewModel != null)
                    {
                        _statusIdleViewModel.Dispose();
                        _statusIdleViewModel = null;
                    }

                    if (_statusStandbyViewModel != null)
                    {
                        _statusStandbyViewModel.Dispose();
                        _statusStandbyViewModel = null;
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Set once the first Dispose call has finished cleanup.
        /// </summary>
        private bool _isDisposed;
    }
}
