/*
 * Tracks whether the instrument reports the peristaltic pump clamps as fastened, and asks the user
 * to fasten them when they are not. Connect registers a handler for the PumpsClamped key and
 * starts a monitor script. The GoReceived event from that monitor is what marks the handler
 * online. SetupAfterConnect fetches the notification interface that VerifyPumpClamps later blocks
 * on, so setup must come before any verification that reaches the prompt.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Properties;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Common.Logging;
using IInstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentKeyValueMonitor;
using InstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentKeyValueMonitor;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    public class PumpHandler : IInstrumentModuleHandler,IPumpVerification
    {
        #region fields

        private IInstrumentKeyValueMonitor _monitor;
        private IInstrumentRun _runner;
        private bool _pumpsClamped;
        private INotificationsIO _notificationHandler;
        #endregion

        #region props
        public event EventHandler PumpsClampedChanged;

        /// <summary>
        /// The setter raises PumpsClampedChanged only on a real change, so repeated identical
        /// reports from the instrument fire no event.
        /// </summary>
        public bool PumpsClamped
        {
            get { return _pumpsClamped; }
            private set
            {
                if (value == _pumpsClamped) return;
                _pumpsClamped = value;

                if (PumpsClampedChanged != null) PumpsClampedChanged(this, new EventArgs());
            }
        }
        #endregion

        #region IInstrumentModuleHandler implementation

        /// <summary>
        /// Registers this instance under IPumpVerification so other handlers can fetch it from the
        /// manager. The handler stays offline until the monitor signals Go.
        /// </summary>
        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            IsOnline = false;
            handlerManager.AddCustomInterface<IPumpVerification>(this);
        }


        public void Connect(IInstrumentKeyValueMonitor monitor, IInstrumentRun runner)
        {
            
            _monitor = monitor;
            _runner = runner;
            // Each reported value is converted to a boolean and goes through the property setter,
            // which raises the change event.
            _monitor.AddKeyHandler("PumpsClamped", s => PumpsClamped = InstrumentHelper.ConvertInstrumentStringToBoolean(s));
            _monitor.GoReceived += (_monitor_GoReceived);
            // The Echo of Go sits between the initial status query and the ongoing status command.
            // GoReceived is the only place that sets IsOnline to true.
            _monitor.StartWhenOnline(FormattableString.Invariant($"status PumpsClamped\nEcho {"Go"}\nstatus -d1 PumpsClamped"));
        }

        private void _monitor_GoReceived(object sender, EventArgs e)
        {
            IsOnline = true;
        }

        /// <summary>
        /// Builds a monitor and a runner on the same address and passes both to the other Connect
        /// overload.
        /// </summary>
        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            Connect(new InstrumentKeyValueMonitor(address), new InstrumentRun(address));
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData,
                                      ModuleHandlerManager handlerManager,
                                      List<IInitializationError> connectionInitializationErrors)
        {

            _notificationHandler = handlerManager.GetCustomInterface<INotificationsIO>();
            
        }

        /// <summary>
        /// Each field is null-checked because Dispose calls Disconnect even if Connect never ran.
        /// </summary>
        public void Disconnect()
        {
            if (_monitor != null)
            {
                _monitor.GoReceived -= _monitor_GoReceived;
            }
            if (_monitor != null) _monitor.Dispose();
            if (_runner != null) _runner.Dispose();
            IsOnline = false;
        }

        public bool Abort()
        {
            return true;
        }
        public bool IsOnline { get; private set; }

        ModuleHandlerState IInstrumentModuleHandler.ModuleHandlerState { get; set; }

        #endregion
        #region IPumpVerification implementation
        /// <summary>
        /// Returns true at once, without pausing, when the pumps are already reported clamped.
        /// Otherwise it pauses, asks the user, and resumes in the finally block whatever the
        /// outcome, including an exception from the prompt.
        /// </summary>
        public bool VerifyPumpClamps(PauseStateChangedCallback pauseStateChangedCallback)
        {
            if (PumpsClamped)
                return true;
            ExitCode exitCode;
            try
            {
                if (pauseStateChangedCallback != null)
                pauseStateChangedCallback(true);

                // Blocks until the user confirms or aborts; any answer but Confirm ends with
                // false.
                var result = _notificationHandler.ReportActivityRequiredAndWaitForConfirmOrAbort("Fasten clamps", "Fasten both the outer gray and the inner blue clamps of the peristaltic pumps");
                if (result == ConfirmAbort.Confirm)
                {
                    // A failed status update is reported but does not change the answer, since the
                    // user confirmed. The command may wait up to 35000 ms.
                    if (!_runner.TryRunCommand("StatusFile -vb PumpsClamped=true", 35000, out exitCode))
                        RunTimeError.ReportError("Updating pump clamp status", exitCode);
                    return true;
                }
            }
            finally
            {
                if (pauseStateChangedCallback != null)
                    pauseStateChangedCallback(false);
            }
            // Reached for any answer other than Confirm.
            return false;
        } 

        #endregion

        #region IDisposable implementation

        private bool _disposed;

        /// <summary>
        /// _disposed makes repeated calls harmless, so only the first one disconnects.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Disconnect();
                }
                _disposed = true;
            }
        }
        #endregion
    }
}
