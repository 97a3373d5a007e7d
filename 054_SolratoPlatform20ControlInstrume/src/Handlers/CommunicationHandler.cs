/*
 * Checks at connect time whether the instrument reports that it needs a reboot, and keeps this
 * handler offline while it does. Connect starts the query on a background task through
 * GetInstrumentRebootNeededFlag. SetupAfterConnect then blocks until the answer arrives, shows or
 * hides the reboot notification, and marks the handler online only when no reboot is needed.
 * Disconnect disposes the query's runner and hides the notification if SetupAfterConnect had shown
 * it.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    using System;
    using System.Collections.Generic;
    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
    using Solrato.Platform20.Control.InstrumentManagement.Interfaces;

    /// <summary>
    /// Runs one reboot-flag query on a thread-pool task and owns the runner it is given: Dispose
    /// disposes that runner.
    /// </summary>
    internal class GetInstrumentRebootNeededFlag : IDisposable
    {
        private readonly IInstrumentRun _runner;
        private System.Threading.Tasks.Task<bool> _task;

        public GetInstrumentRebootNeededFlag(IInstrumentRun runner)
        {
            _runner = runner;
        }

        private bool GetRebootFlagFromInstrument()
        {
            ExitCode exitCode;
            string info;
            // An aborted command reads as "no reboot needed"; any other failure is thrown as
            // InstrumentErrorException, which surfaces from GetRebootFlag.
            if (!_runner.TryRunCommand("echo %S{InfoRebootNeeded}", 35000, out exitCode, out info))
            {
                if (exitCode.IsAborted)
                {
                    return false;
                }

                throw new InstrumentErrorException(exitCode);
            }

            // Only the exact text "true", in any letter case, counts as a reboot request; output
            // such as "1" or an empty string gives false.
            return info.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public void StartGettingRebootFlag()
        {
            _task = System.Threading.Tasks.Task.Factory.StartNew(GetRebootFlagFromInstrument, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default);
        }

        /// <summary>
        /// Must follow StartGettingRebootFlag, since _task is only assigned there; blocks until the
        /// query ends and rethrows its exception directly rather than wrapped in an
        /// AggregateException.
        /// </summary>
        public bool GetRebootFlag() { return _task.GetAwaiter().GetResult(); }

        public void Dispose()
        {
            _runner.Dispose();
            GC.SuppressFinalize(this);
        }
    }
    internal class CommunicationHandler : IInstrumentModuleHandler
    {
        private readonly ILogger _logger;
        private GetInstrumentRebootNeededFlag _rebootFlagGetter;
        private bool _rebootNeededNotificationIsShown = false;
        private NotificationsHandler _notificationsHandler;

        public CommunicationHandler()
        {
            _logger = LogManager.GetLogger<CommunicationHandler>(this);
        }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        public void Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug(FormattableString.Invariant($"Connect {nameof(CommunicationHandler)}")); // used to see what is connected
            }
            // Each connect creates a new getter and runner; a previous getter is disposed only in
            // Disconnect or Dispose.
            _rebootFlagGetter = new GetInstrumentRebootNeededFlag(new InstrumentRun(address));
            _rebootFlagGetter.StartGettingRebootFlag();

            // The handler stays offline until SetupAfterConnect has the reboot answer.
            IsOnline = false;
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            _notificationsHandler = handlerManager.GetModuleHandler<NotificationsHandler>();
            bool rebootNeeded = false;
            try
            {
                rebootNeeded = _rebootFlagGetter.GetRebootFlag();
            }
            catch (InstrumentErrorException error)
            {
                // A failed query is reported and treated as no reboot needed, so the handler still
                // goes online.
                RunTimeError.ReportError("Checking reboot state", error.ExitCode);
            }
            // Remembered so that Disconnect hides the notification only when this handler showed
            // it.
            _rebootNeededNotificationIsShown = rebootNeeded;

            _notificationsHandler.ShowRebootInstrument(rebootNeeded);

            if (!rebootNeeded)
            {
                IsOnline = true;
            }
        }

        public void Disconnect()
        {
            _rebootFlagGetter?.Dispose();

            if (_rebootNeededNotificationIsShown)
            {
                _notificationsHandler?.ShowRebootInstrument(false);
            }

            IsOnline = false;
        }

        public bool Abort()
        {
            return true;
        }

        public bool IsOnline { get; private set; }

        protected void Dispose(bool disposing)
        {
            if (disposing && _rebootFlagGetter != null)
            {
                _rebootFlagGetter.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
