/*
 * Follows the instrument's service-mode flag through a key-value monitor and forwards changes to
 * the callback given to the constructor. Connect starts the monitor on the calling thread's
 * dispatcher and creates a command runner, and Disconnect releases both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class InstrumentServiceModeHandler : IInstrumentModuleHandler
    {
        private IInstrumentKeyValueMonitor _monitor;
        private IInstrumentRun _runner;
        /// <summary>
        /// Set only when the instrument reports service mode on, so a later "off" report is
        /// forwarded only for a service mode entered that way.
        /// </summary>
        private bool _serviceModeStartedFromInstrument;
        private readonly Action<bool> _changeServiceModeHandler;

        public InstrumentServiceModeHandler(Action<bool> changeServiceModeHandlerHandler)
        {
            // Rejecting null here lets the status handler call the callback without a check.
            _changeServiceModeHandler = changeServiceModeHandlerHandler ?? throw new ArgumentNullException(nameof(changeServiceModeHandlerHandler));
        }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            // Monitor for ServiceMode changes
            _monitor = new InstrumentKeyValueMonitor(address, Dispatcher.CurrentDispatcher);
            // The key must match the one named in the monitor's start command; its values arrive
            // in OnInstrumentServiceModeStatusChanged.
            _monitor.AddKeyHandler("InstrumentServiceModeEnabled", OnInstrumentServiceModeStatusChanged);
            _monitor.Ready += _monitor_Ready;
            _monitor.Start("status -d1 InstrumentServiceModeEnabled");
            _runner = new InstrumentRun(address);
            
            IsOnline = true;
        }

        /// <summary>
        /// An aborted monitor is ignored, an error is reported as a run-time error, and a
        /// successful start needs no action.
        /// </summary>
        private void _monitor_Ready(object sender, ReadyEventArgs e)
        {
            if (e.ExitCode.IsAborted)
            {
                return;
            }

            if (e.ExitCode.IsError)
            {
                RunTimeError.ReportError("Instrument service mode monitor", e.ExitCode);
                return;
            }
        }

        private void OnInstrumentServiceModeStatusChanged(string newValue)
        {
            // Case-insensitive; any value other than "true" counts as off. Each "true" report
            // calls the callback again and resends the command.
            if (newValue.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                // Track the fact that service mode was started from the instrument,
                // we need to now how to exit it
                _serviceModeStartedFromInstrument = true;

                _changeServiceModeHandler(true);

                // Tell the instrument an is-alive check
                if (!_runner.TryRunCommand("ServiceMode v", 10000, out var exitCode))
                {
                    // By this point the callback has already been told service mode is on; the
                    // failure is only reported.
                    RunTimeError.ReportError("Instrument service mode", exitCode);
                    return;
                }
            }
            else 
            {
                if (_serviceModeStartedFromInstrument)
                {
                    _changeServiceModeHandler(false);
                    _serviceModeStartedFromInstrument = false;
                }
            }
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        public void Disconnect()
        {
            // Runner disposal depends on this check because Connect creates both together; the
            // Ready handler is detached before the monitor is disposed.
            if (_monitor != null)
            {
                _monitor.Ready -= _monitor_Ready;
                _monitor.Dispose();
                _runner?.Dispose();
                _monitor = null;
                _runner = null;
            }

            IsOnline = false;
        }

        public bool Abort()
        {
            return true;
        }

        public bool IsOnline { get; private set; }
    }
}
