/*
 * Presents instrument connection and initialization status to the UI and lets the user connect,
 * disconnect and reload the configuration. Most properties read live from the injected control
 * software instead of caching, so they stay current only by re-raising property notifications when
 * the instrument's events fire; the constructor subscribes those handlers and Dispose removes
 * them. Connecting, reloading and opening the connection popup are gated by rights derived from
 * the session user. Initialization errors are copied into a list and summarised as one highest
 * severity, recomputed on connection changes and error-change events. Disconnecting during a
 * running instrument activity goes through a confirmation popup first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Controls.Primitives;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Enumerations;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Components.PopupWindowWithTextView;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ViewModels
{
    internal class StatusViewModel : ValidationBase
    {
        /// <summary>
        /// Built from the session user in the constructor; read by the connect and reload checks
        /// and by the IsConnectionPopupOpen setter.
        /// </summary>
        private readonly InsightSoftwareRights _controlSoftwareRights;

        private IControlSoftware ControlSoftware { get; set; }

        /// <summary>
        /// Its confirm action is DisconnectInstrument. It is disposed and set to null in Dispose.
        /// </summary>
        private PopupWindowWithTextViewModel _disconnectConfirmationViewModel;

        private bool _disposed;

        public bool IsOnline { get { return ControlSoftware.IsOnline; } }

        /// <summary>
        /// Always the opposite of ShowConnect, so exactly one of the two is true at any time.
        /// </summary>
        public bool ShowDisconnect { get { return !ShowConnect; } }

        public bool ShowConnect { get { return ControlSoftware.ConnectionState == ConnectionState.NotConnected; } }

        public ConnectionState ConnectionState { get { return ControlSoftware.ConnectionState; } }

        /// <summary>
        /// Meant to be appended after a name, hence the leading " is ".
        /// </summary>
        public string ConnectionStateText
        {
            get
            {
                // Default text is the state name lower-cased, e.g. Online gives " is online".
                var state = ControlSoftware.ConnectionState.ToString().ToLower(CultureInfo.CurrentCulture);
                var c1State = ControlSoftware.ConnectionState;

                // A blocked connection overrides every state and gives " is in use".
                if (ControlSoftware.IsConnecctionBlocked)
                {
                    state = "in use";
                }
                else if (c1State == ConnectionState.NotConnected)
                {
                    // NotConnected with no known address gives " is not connected"; with an
                    // address it gives " is offline".
                    if (ControlSoftware.InstrumentAddress == null)
                        state = "not connected";

                    else
                        state = "offline";
                }

                return " is " + state;
            }
        }


        public string InstrumentId => ControlSoftware.Instrument.InstrumentId;


        public List<InstrumentViewModel> AvailableInstruments { get; set; }


        private InstrumentViewModel _selectedInstrument;
        /// <summary>
        /// The setter re-queries ConnectToInstrumentCommand, because connecting requires a
        /// selection; assigning the same reference does nothing.
        /// </summary>
        public InstrumentViewModel SelectedInstrument
        {
            get { return _selectedInstrument; }
            set
            {
                if (_selectedInstrument == value) return;
                _selectedInstrument = value;
                ConnectToInstrumentCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SelectedInstrument);
            }
        }

        public DelegateCommand ConnectToInstrumentCommand { get; private set; }
        /// <summary>
        /// Reached only through the command, whose check guarantees SelectedInstrument is non-null.
        /// Closes the connection popup after starting the connection.
        /// </summary>
        private void ConnectToInstrument()
        {
            ControlSoftware.Connect(SelectedInstrument.Address);
            IsConnectionPopupOpen = false;
        }

        /// <summary>
        /// Requires a selection, no current connection and the right to control the instrument.
        /// </summary>
        private bool CheckConnectToInstrument()
        {
            return SelectedInstrument != null
                && ControlSoftware.ConnectionState == ConnectionState.NotConnected
                && _controlSoftwareRights.CanControlInstrument;
        }

        public DelegateCommand DisconnectInstrumentCommand { get; private set; }
        /// <summary>
        /// With a running activity only the confirmation popup opens; the disconnect itself happens
        /// if the user confirms, through the action given to the popup. Without one, disconnects at
        /// once.
        /// </summary>
        public void DisconnectInstrumentWithConfirmationQuestion()
        {
            if (ControlSoftware.CurrentRunningInstrumentActivity != null)
            {
                _disconnectConfirmationViewModel.HeaderText = "A running instrument activity exists. If you disconnect from the instrument, the activity will be aborted. Proceed?";
                _disconnectConfirmationViewModel.IsOpen = true;
            }
            else
            {
                DisconnectInstrument();
            }
        }

        private void DisconnectInstrument()
        {
            ControlSoftware.Disconnect();
            IsConnectionPopupOpen = false;
        }

        /// <summary>
        /// Enabled in every state except NotConnected, including Loading and Offline.
        /// </summary>
        private bool CheckDisconnectInstrument()
        {
            return ControlSoftware.ConnectionState != ConnectionState.NotConnected;
        }

        private bool _isConnectionPopupOpen;
        public bool IsConnectionPopupOpen
        {
            get { return _isConnectionPopupOpen; }
            set
            {
                if (_isConnectionPopupOpen == value) return;
                // Opening is refused for users without control rights: the field becomes false,
                // but the notification is still raised. Closing always succeeds.
                _isConnectionPopupOpen = value && _controlSoftwareRights.CanControlInstrument;
                RaisePropertyChanged(() => IsConnectionPopupOpen);
            }
        }

        public DelegateCommand ToggleConnectionPopupIsOpenCommand { get; private set; }
        private bool CheckToggleConnectionPopupIsOpen()
        {
            return true;
        }

        private void ToggleConnectionPopupIsOpen()
        {
            IsConnectionPopupOpen = !IsConnectionPopupOpen;
        }

        public DelegateCommand CloseConnectionPopupCommand { get; private set; }
        private bool CheckCloseConnectionPopup()
        {
            return true;
        }

        private void CloseConnectionPopup()
        {
            IsConnectionPopupOpen = false;
        }

        public string PortNameOrIpAddress
        {
            get
            {
                // Prefers the selected entry's address over the connected instrument's; e.g.
                // "COM3" gives " on COM3", and no address gives an empty string.
                var selectedAddressString = SelectedInstrument?.Address ?? ControlSoftware.Instrument?.Address?.ToString();
                return string.IsNullOrWhiteSpace(selectedAddressString) ? string.Empty : " on " + selectedAddressString;
            }
        }

        public StatusLevel ConnectionStatus
        {
            get
            {
                // NotConnected, like any state not listed, maps to Off.
                switch (ControlSoftware.ConnectionState)
                {
                    case ConnectionState.Online:
                        return StatusLevel.Ok;


                    case ConnectionState.Offline:
                        return StatusLevel.Error;


                    case ConnectionState.Loading:
                        return StatusLevel.Warning;

                    default:
                        return StatusLevel.Off;
                }
            }
        }

        public InitializationErrorSeverity InitializationErrorSeverity { get; private set; }

        public StatusLevel InitializationErrorSeverityStatus
        {
            get
            {
                // Error and Exception both display as Error; any value not listed displays as Off.
                switch (InitializationErrorSeverity)
                {
                    case InitializationErrorSeverity.OK:        return StatusLevel.Ok;
                    case InitializationErrorSeverity.Information:      return StatusLevel.Info;
                    case InitializationErrorSeverity.Warning:   return StatusLevel.Warning;
                    case InitializationErrorSeverity.Error:     return StatusLevel.Error;
                    case InitializationErrorSeverity.Exception:     return StatusLevel.Error;
                    default:                                    return StatusLevel.Off;
                }
            }
        }

        /// <summary>
        /// The same list instance is kept and refilled in place by
        /// AnalysInstrumentInitializationErrors.
        /// </summary>
        public List<IInitializationError> InitializationErrors { get; private set; }

        private bool _isStatusPopupOpen;
        public bool IsStatusPopupOpen
        {
            get { return _isStatusPopupOpen; }
            set
            {
                if (_isStatusPopupOpen == value) return;
                _isStatusPopupOpen = value;
                RaisePropertyChanged(() => IsStatusPopupOpen);
            }
        }

        public DelegateCommand ToggleStatusPopupIsOpenCommand { get; private set; }
        private bool CheckToggleStatusPopupIsOpen()
        {
            return true;
        }

        private void ToggleStatusPopupIsOpen()
        {
            IsStatusPopupOpen = !IsStatusPopupOpen;
        }

        public DelegateCommand CloseStatusPopupCommand { get; private set; }
        private bool CheckCloseStatusPopup()
        {
            return true;
        }

        private void CloseStatusPopup()
        {
            IsStatusPopupOpen = false;
        }

        /// <summary>
        /// Needs an instrument whose activity list is empty and idle plus control rights; a null
        /// control software or instrument disables the command.
        /// </summary>
        private bool CheckReloadConfiguration()
        {
            return ControlSoftware != null &&
                ControlSoftware.Instrument != null &&
                ControlSoftware.Instrument.IsInstrumentActivityListEmptyAndIdle &&
                _controlSoftwareRights.CanControlInstrument;
        }

        public DelegateCommand ReloadConfigurationCommand { get; private set; }
        private void ReloadConfiguration()
        {
            ControlSoftware.ReloadConfiguration();
        }

        /// <summary>
        /// Gets the disconnect confirmation.
        /// </summary>
        /// <value>
        /// The disconnect confirmation.
        /// </value>
        public PopupWindowWithTextViewModel DisconnectConfirmationViewModel => _disconnectConfirmationViewModel;

        private ILogger Logger { get; }

        public StatusViewModel(IControlSoftware controlSoftware, SessionUser user, IDialogService dialogService, ILogHandler logHandler)
        {
            Logger = logHandler.GetLogger(GetType());
            if (Logger.IsDebugEnabled) Logger.Debug("creating StatusViewModel");
            // Created before AnalysInstrumentInitializationErrors runs below, which clears and
            // fills it.
            InitializationErrors = new List<IInitializationError>();
            // The popup's confirm action is DisconnectInstrument, which the confirmation path in
            // DisconnectInstrumentWithConfirmationQuestion relies on.
            _disconnectConfirmationViewModel = new PopupWindowWithTextViewModel(PlacementMode.Bottom, true, "Disconnect", DisconnectInstrument, false);

            // Must be assigned before AddControlSoftwareEvents, which subscribes to its
            // Instrument.
            ControlSoftware = controlSoftware;
            AddControlSoftwareEvents();
            _controlSoftwareRights = new InsightSoftwareRights(user);

            // Created before SelectedInstrument is assigned below, because that setter calls
            // ConnectToInstrumentCommand.RaiseCanExecuteChanged.
            ConnectToInstrumentCommand = new DelegateCommand(ConnectToInstrument, CheckConnectToInstrument);
            DisconnectInstrumentCommand = new DelegateCommand(DisconnectInstrumentWithConfirmationQuestion, CheckDisconnectInstrument);

            // Copied once into view models; this class does not rebuild the list later.
            AvailableInstruments = ControlSoftware.AvailableInstruments.Select(i => new InstrumentViewModel(i)).ToList();

            // With no instruments available, no entry is selected.
            var currentPort = ControlSoftware.InstrumentAddress?.ToString() ?? AvailableInstruments.FirstOrDefault()?.ToString();
            // Picks the entry whose address matches currentPort ignoring case, otherwise the first
            // entry, otherwise null.
            SelectedInstrument = AvailableInstruments
                .FirstOrDefault(i => i.Address.Equals(currentPort, StringComparison.OrdinalIgnoreCase)) ?? AvailableInstruments.FirstOrDefault();

            AnalysInstrumentInitializationErrors(ControlSoftware.InitializationErrors);
            ReloadConfigurationCommand = new DelegateCommand(ReloadConfiguration, CheckReloadConfiguration);

            // Runs after _controlSoftwareRights is set, since the setter reads it.
            IsConnectionPopupOpen = false;
            ToggleConnectionPopupIsOpenCommand = new DelegateCommand(ToggleConnectionPopupIsOpen, CheckToggleConnectionPopupIsOpen);
            CloseConnectionPopupCommand = new DelegateCommand(CloseConnectionPopup, CheckCloseConnectionPopup);

            IsStatusPopupOpen = false;
            ToggleStatusPopupIsOpenCommand = new DelegateCommand(ToggleStatusPopupIsOpen, CheckToggleStatusPopupIsOpen);
            CloseStatusPopupCommand = new DelegateCommand(CloseStatusPopup, CheckCloseStatusPopup);
        }

        /// <summary>
        /// Each subscription here has a matching removal in RemoveControlSoftwareEvents; keep the
        /// two in step when adding handlers.
        /// </summary>
        private void AddControlSoftwareEvents()
        {
            ControlSoftware.Instrument.ConnectionStateChanged += Instrument_ConnectionStateChanged;
            ControlSoftware.Instrument.ChipStateChanged += Instrument_ChipStateChanged;
            ControlSoftware.Instrument.StandbyStateChanged += Instrument_StandbyStateChanged;
            ControlSoftware.Instrument.InitializationErrorsChanged += Instrument_InitializationErrorsChanged;
            ControlSoftware.Instrument.IsOnlineChanged += Instrument_IsOnlineChanged;
            ControlSoftware.Instrument.CurrentInstrumentChanged += Instrument_CurrentInstrumentChanged;
        }

        private void RemoveControlSoftwareEvents()
        {
            // Returns quietly when there is nothing to unsubscribe from.
            if (ControlSoftware == null || ControlSoftware.Instrument == null) return;

            ControlSoftware.Instrument.ConnectionStateChanged -= Instrument_ConnectionStateChanged;
            ControlSoftware.Instrument.ChipStateChanged -= Instrument_ChipStateChanged;
            ControlSoftware.Instrument.StandbyStateChanged -= Instrument_StandbyStateChanged;
            ControlSoftware.Instrument.InitializationErrorsChanged -= Instrument_InitializationErrorsChanged;
            ControlSoftware.Instrument.IsOnlineChanged -= Instrument_IsOnlineChanged;
            ControlSoftware.Instrument.CurrentInstrumentChanged -= Instrument_CurrentInstrumentChanged;
        }

        /// <summary>
        /// Rebuilds the list and the summary severity from scratch. Only Exception, Error, Warning
        /// and Information entries are kept; other severities are skipped. Severity starts at OK
        /// and each kept entry raises it to its own level when that is higher in the enum's order,
        /// so it ends at the highest-ranked kept entry: Warning, Information, Error gives three
        /// entries and the higher of Warning and Error.
        /// </summary>
        private void AnalysInstrumentInitializationErrors(IEnumerable<IInitializationError> errors)
        {
            InitializationErrors.Clear();
            InitializationErrorSeverity = InitializationErrorSeverity.OK;

            foreach (var error in errors)
            {
                switch (error.Severity)
                {
                    case InitializationErrorSeverity.Exception:
                        InitializationErrors.Add(error);
                        if (InitializationErrorSeverity < InitializationErrorSeverity.Exception)
                            InitializationErrorSeverity = InitializationErrorSeverity.Exception;
                        break;

                    case InitializationErrorSeverity.Error:
                        InitializationErrors.Add(error);
                        if (InitializationErrorSeverity < InitializationErrorSeverity.Error)
                            InitializationErrorSeverity = InitializationErrorSeverity.Error;
                        break;

                    case InitializationErrorSeverity.Warning:
                        InitializationErrors.Add(error);
                        if (InitializationErrorSeverity < InitializationErrorSeverity.Warning)
                            InitializationErrorSeverity = InitializationErrorSeverity.Warning;
                        break;

                    case InitializationErrorSeverity.Information:
                        InitializationErrors.Add(error);
                        if (InitializationErrorSeverity < InitializationErrorSeverity.Information)
                            InitializationErrorSeverity = InitializationErrorSeverity.Information;
                        break;
                }
            }

            // The list was changed in place, so this notification is what makes bindings re-read
            // it.
            RaisePropertyChanged(() => InitializationErrorSeverity);
            RaisePropertyChanged(() => InitializationErrors);
        }

        /// <summary>
        /// Called on connection, standby and chip state changes, since each can change whether
        /// connect or disconnect is allowed.
        /// </summary>
        private void UpdateInstrumentConnectionCommands()
        {
            ConnectToInstrumentCommand.RaiseCanExecuteChanged();
            DisconnectInstrumentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// An entry is selected only when its address, upper-cased with the invariant culture,
        /// equals the given address exactly; with several matches the last wins, and with none the
        /// selection stays as it was.
        /// </summary>
        private void UpdateInstrumentConnectionSelection(string address)
        {
            foreach (var instrumentSelectionItem in AvailableInstruments)
            {
                if (instrumentSelectionItem.Address
                    .ToUpper(CultureInfo.InvariantCulture)
                    .Equals(address))
                {
                        SelectedInstrument = instrumentSelectionItem;
                }
            }
        }

        /// <summary>
        /// Updates commands, selection and errors first, then notifies every property derived from
        /// the connection state so the view re-reads them.
        /// </summary>
        private void Instrument_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            UpdateInstrumentConnectionCommands();

            UpdateInstrumentConnectionSelection(e.Address);
            AnalysInstrumentInitializationErrors(ControlSoftware.InitializationErrors);
            RaisePropertyChanged(() => ConnectionStatus);
            RaisePropertyChanged(() => PortNameOrIpAddress);
            RaisePropertyChanged(() => ConnectionState);
            RaisePropertyChanged(() => ConnectionStateText);
            RaisePropertyChanged(() => ShowConnect);
            RaisePropertyChanged(() => ShowDisconnect);
        }

        private void Instrument_StandbyStateChanged(object sender, StandbyStateChangedEventArgs e)
        {
            UpdateInstrumentConnectionCommands();
        }


        private void Instrument_ChipStateChanged(object sender, ChipStateChangedEventArgs e)
        {
            UpdateInstrumentConnectionCommands();
        }

        private void Instrument_InitializationErrorsChanged(object sender, EventArgs e)
        {
            AnalysInstrumentInitializationErrors(ControlSoftware.InitializationErrors);
        }

        /// <summary>
        /// InstrumentId is re-notified too, as it is read through the same control software.
        /// </summary>
        private void Instrument_IsOnlineChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => IsOnline);
            RaisePropertyChanged(() => InstrumentId);
        }

        private void Instrument_CurrentInstrumentChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => InstrumentId);
        }

#pragma warning disable CA1063 // Implement IDisposable Correctly
        /// <summary>
        /// _disposed makes the cleanup run once; unsubscribing stops the instrument's events from
        /// calling into this view model. base.Dispose runs on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    RemoveControlSoftwareEvents();
                    if (_disconnectConfirmationViewModel != null)
                    {
                        _disconnectConfirmationViewModel.Dispose();
                        _disconnectConfirmationViewModel = null;
                    }
                }
                _disposed = true;
            }
            base.Dispose(disposing);
        }
#pragma warning restore CA1063 // Implement IDisposable Correctly

    }
}
