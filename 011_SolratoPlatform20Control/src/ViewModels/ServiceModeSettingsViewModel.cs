/*
 * Backs a service-mode settings panel with commands that open the error log or exit-code list in
 * Notepad, launch the instrument terminal or simulator, clear boot errors, leave service mode,
 * show a method-trace window and force garbage collection. The simulator, terminal and
 * method-trace commands are gated on a rights object built from the session user in the
 * constructor. The three visibility flags are computed live from the control software, and three
 * subscribed events re-raise their change notifications so bound views refresh. Dispose detaches
 * those handlers and disposes the trace view model.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Control.ApplicationManagement.Models;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Views;

namespace Solrato.Platform20.Control.ViewModels
{
    internal class ServiceModeSettingsViewModel : PropertyChangedNotifier, IDisposable
    {
        /// <summary>
        /// Created on first read of StatusViewModel and then reused.
        /// </summary>
        private StatusViewModel _statusViewModel;
        private readonly InsightSoftwareRights _controlSoftwareRights;
        /// <summary>
        /// The trace window can be replaced once it stops being visible, while its view model is
        /// created once and reattached to each new window.
        /// </summary>
        private MethodTraceView _methodTraceView;
        private MethodTraceViewModel _methodTraceViewModel;
        private bool _disposed;

        private IControlSoftware ControlSoftware { get; }
        private SessionUser User { get; }
        private IDialogService DialogService { get; }
        private ILogHandler LogHandler { get; }

        /// <summary>
        /// Exposed as object; the first read builds the status view model from the same four
        /// dependencies and caches it, so later reads return that instance.
        /// </summary>
        public object StatusViewModel => _statusViewModel ?? (_statusViewModel = new StatusViewModel(ControlSoftware, User, DialogService, LogHandler));

        public ServiceModeSettingsViewModel(IControlSoftware controlSoftware, SessionUser user, IDialogService dialogService, ILogHandler logHandler)
        {
            ControlSoftware = controlSoftware;
            User = user;
            DialogService = dialogService;
            LogHandler = logHandler;
            // Built once from the user; the command predicates and
            // IsGxpAdministratorAndNoOtherRole all read from this object.
            _controlSoftwareRights = new InsightSoftwareRights(user);
            StartSimulatorCommand = new DelegateCommand(StartSimulator, CanStartSimulator);
            ShowInstrumentErrorCodeListCommand = new DelegateCommand(ShowInstrumentErrorCodeList, CheckShowInstrumentErrorCodeList);
            ShowErrorLogCommand = new DelegateCommand(ShowErrorLog);
            ShowSolratoTerminalCommand = new DelegateCommand(ShowSolratoTerminal, CanControlInstrument);
            ClearInstrumentBootErrorsCommand = new DelegateCommand(ClearInstrumentBootErrors);
            ExitServiceModeCommand = new DelegateCommand(ExitServiceMode);
            ShowMethodTrace = new DelegateCommand(StartMethodTrace, CheckShowMethodTrace);
            GarbageCollectCommand = new DelegateCommand(GarbageCollect);
            // The handlers only raise property changes; RemoveControlSoftwareEvents, called from
            // Dispose, is the matching unsubscribe.
            AddControlSoftwareEvents();
        }

        public DelegateCommand ShowErrorLogCommand { get; private set; }
        private void ShowErrorLog()
        {
            var errorLogFile = Folders.ControlSoftware("Error.log");
            // Shell execute starts Notepad as a separate process with the log path as its
            // argument, and Process.Start does not wait for it to exit.
            Process.Start(new ProcessStartInfo { Arguments = errorLogFile, UseShellExecute = true, FileName = "Notepad.exe" });
        }

        private bool CanControlInstrument()
        {
            return _controlSoftwareRights.CanControlInstrument;
        }

        public DelegateCommand ShowSolratoTerminalCommand { get; private set; }
        private void ShowSolratoTerminal()
        {
            StartExternalServiceToolModel.StartInstrumentTerminal(ControlSoftware);
        }

        public DelegateCommand StartSimulatorCommand { get; private set; }
        private bool CanStartSimulator()
        {
            // Disabled while any single-step or multi-step activity is running, and for users
            // without control rights.
            return !ControlSoftware.AnySingleStepOrMultiStepActivityOngoing() && _controlSoftwareRights.CanControlInstrument;
        }
        private void StartSimulator()
        {
            StartExternalServiceToolModel.StartInstrumentSimulator(ControlSoftware);
        }

        public DelegateCommand ShowInstrumentErrorCodeListCommand { get; private set; }
        private bool CheckShowInstrumentErrorCodeList()
        {
            // The exit-code list can be opened by any user at any time.
            return true;
        }
        private void ShowInstrumentErrorCodeList()
        {
            // Prefers MultiInstrumentExitCodeList.txt in the System folder under the application
            // base directory and falls back to InstrumentExitCodeList.txt when that file is
            // absent.
            var systemFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System");
            var filepath2 = System.IO.Path.Combine(systemFolder, "MultiInstrumentExitCodeList.txt");
            if (!System.IO.File.Exists(filepath2))
            {
                filepath2 = System.IO.Path.Combine(systemFolder, "InstrumentExitCodeList.txt");
            }
            Process.Start(new ProcessStartInfo { Arguments = filepath2, UseShellExecute = true, FileName = "Notepad.exe" });
        }

        public DelegateCommand ClearInstrumentBootErrorsCommand { get; private set; }
        private void ClearInstrumentBootErrors()
        {
            ControlSoftware.ClearInstrumentBootErrors();
        }

        public DelegateCommand ExitServiceModeCommand { get; private set; }
        private void ExitServiceMode()
        {
            // Each service-mode flag requires IsServiceMode, so with the level at None all three
            // read false.
            ControlSoftware.ServiceMode = ServiceModeLevel.None;
        }

        public DelegateCommand ShowMethodTrace { get; private set; }
        private bool CheckShowMethodTrace()
        {
            // Enabled only when no trace window exists or the existing one is hidden. This keeps
            // this command to one visible trace window at a time.
            return (_methodTraceView == null || !_methodTraceView.IsVisible) && _controlSoftwareRights.CanControlInstrument;
        }
        private void StartMethodTrace()
        {
            // A window that is no longer visible is dropped and a new one is created, because a
            // closed WPF window cannot be shown again; the view model is kept.
            if (_methodTraceView != null && !_methodTraceView.IsVisible)
            {
                _methodTraceView = null;
            }
            if (_methodTraceView == null)
            {
                _methodTraceView = new MethodTraceView();
            }
            if (_methodTraceViewModel == null)
            {
                _methodTraceViewModel = new MethodTraceViewModel(ControlSoftware, DialogService, LogHandler);
            }
            _methodTraceView.DataContext = _methodTraceViewModel;
            // Shown without taking focus and kept above other windows, so the trace stays in view
            // while the operator keeps working in the main window.
            _methodTraceView.ShowActivated = false;
            _methodTraceView.Topmost = true;
            _methodTraceView.Show();
        }


        public DelegateCommand GarbageCollectCommand { get; private set; }
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.GC.Collect")]
        private void GarbageCollect()
        {
            // Three rounds of full collection, each waiting for finalizers, so objects released by
            // finalizers in one round can be collected in the next.
            for (int i = 0; i < 3; i++)
            {
                GC.Collect(GC.MaxGeneration);
                GC.WaitForPendingFinalizers();
            }
        }

        public bool IsServiceMode
        {
            get
            {
                // Both Service and Internal levels count as service mode. None does not.
                return ControlSoftware.ServiceMode == ServiceModeLevel.Service || ControlSoftware.ServiceMode == ServiceModeLevel.Internal;
            }
        }

        public bool IsServiceModeAndBootErrors
        {
            get
            {
                // Relies on the numeric order of ConnectionState: only states ranked
                // above Initiating count, so boot errors are not offered while connecting or
                // disconnected.
                return IsServiceMode && ControlSoftware.HasInstrumentBootErrors && ((int)ControlSoftware.ConnectionState > (int)Interfaces.Defines.ConnectionState.Initiating);
            }
        }

        public bool IsServiceModeAndNotOnline
        {
            get
            {
                // Refreshed both on service-mode changes and on connection-state changes.
                return IsServiceMode && !ControlSoftware.IsOnline;
            }
        }

        public bool IsGxpAdministratorAndNoOtherRole
        {
            get
            {
                // Passed straight through from the rights object; no handler in this class raises
                // a change notification for it.
                return _controlSoftwareRights.IsGxpAdministratorAndNoOtherRole;
            }
        }

        private void AddControlSoftwareEvents()
        {
            ControlSoftware.ServiceModeChanged += ServiceModeChanged;
            ControlSoftware.Instrument.ConnectionStateChanged += InstrumentConnectionStateChanged;
            ControlSoftware.Instrument.HasInstrumentBootErrorsChanged += InstrumentBootErrorsChanged;
        }

        private void RemoveControlSoftwareEvents()
        {
            // Returns without unsubscribing when either reference is null, because the two
            // instrument events are reached through ControlSoftware.Instrument.
            if (ControlSoftware == null || ControlSoftware.Instrument == null)
            {
                return;
            }
            ControlSoftware.ServiceModeChanged -= ServiceModeChanged;
            ControlSoftware.Instrument.ConnectionStateChanged -= InstrumentConnectionStateChanged;
            ControlSoftware.Instrument.HasInstrumentBootErrorsChanged -= InstrumentBootErrorsChanged;
        }

        private void ServiceModeChanged(object sender, EventArgs e)
        {
            // Service mode feeds all three flags, so all three are re-raised.
            RaisePropertyChanged(() => IsServiceMode);
            RaisePropertyChanged(() => IsServiceModeAndBootErrors);
            RaisePropertyChanged(() => IsServiceModeAndNotOnline);
        }
 
        private void InstrumentConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Connection state affects IsOnline and the state-rank check, but not IsServiceMode,
            // so only the two dependent flags are raised.
            RaisePropertyChanged(() => IsServiceModeAndNotOnline);
            RaisePropertyChanged(() => IsServiceModeAndBootErrors);
        }

        private void InstrumentBootErrorsChanged(object sender, EventArgs e)
        {
            // Only this flag reads HasInstrumentBootErrors.
            RaisePropertyChanged(() => IsServiceModeAndBootErrors);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing. The flag is also set when
            // disposing is false, and in that case nothing is released.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                RemoveControlSoftwareEvents();
                // Null when the method trace was never opened.
                _methodTraceViewModel?.Dispose();
            }
            _disposed = true;
        }
    }
}
