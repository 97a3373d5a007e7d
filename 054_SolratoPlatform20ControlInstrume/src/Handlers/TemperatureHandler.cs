/*
 * Keeps the current flow cell and sample compartment temperatures up to date by reading output
 * lines from a long-running status command on its own instrument link. Connect opens the link,
 * subscribes to its output and ready events, and starts the monitoring command. Each recognised
 * line then updates one property and raises TemperatureChanged with a snapshot of all six values.
 * The handler also creates the set-temperature activities and passes itself to them, so they can
 * read back the target values this stream keeps. Disconnect and Dispose unsubscribe and release
 * the link.
 */
using System;
using System.Globalization;
using System.ComponentModel.Composition;
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Logging;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// The MEF attribute makes each import get its own handler instance, so every instance owns a
    /// separate status link.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class TemperatureHandler : IInstrumentModuleHandler, IDisposable
    {
        #region Fields
        
        private bool _disposed;

        #endregion

        #region Constructor

        internal TemperatureHandler(UsageHandler usageHandler, ILogHandler logHandler, IExceptionHandler exceptionHandler)
        {
            UsageHandler = usageHandler;
            LogHandler = logHandler;
            Logger = logHandler.GetLogger(GetType());

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Creating TemperatureHandler");
            }

            ExceptionHandler = exceptionHandler;
        }

        #endregion

        #region Events

        internal event EventHandler<TemperatureChangedEventArgs> TemperatureChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// These six values start at 0 or false and change only when StatusLink_Output parses a
        /// matching line.
        /// </summary>
        internal float AnalysisTargetTemperature { get; private set; }

        internal float AnalysisTemperature { get; private set; }

        internal bool AnalysisTemperatureStable { get; private set; }

        public float TrayTargetTemperature { get; private set; }

        public float TrayTemperature { get; private set; }

        public bool TrayTemperatureStable { get; private set; }

        private UsageHandler UsageHandler { get; set; }

        private InstrumentLink StatusLink { get; set; }

        private ILogger Logger { get; set; }

        /// <summary>
        /// Address is assigned only in Connect. The factory methods below pass it on, so they
        /// should be called after Connect.
        /// </summary>
        private InstrumentAddress Address { get; set; }

        private IExceptionHandler ExceptionHandler { get; }
        
        private ILogHandler LogHandler { get; }

        #endregion

        #region IInstrumentModuleHandler Members

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors) { }

        void IInstrumentModuleHandler.Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            // The address is stored before the link connects, so it stays set even if the
            // connection below throws.
            Address = address;

            // Create the permanent link
            StatusLink = new InstrumentLink();
            StatusLink.Output += StatusLink_Output;
            StatusLink.Ready += StatusLink_Ready;

            StatusLink.Connect(address);
            // The wait is bounded by 1000, and the decision that follows rests on IsReady, not on
            // the wait's return value.
            StatusLink.OnlineWaitHandle.WaitOne(1000);

            if (StatusLink.IsReady == false)
            {
                // When the link is not ready, IsOnline stays false, and StatusLink stays assigned
                // and subscribed until Disconnect or Dispose.
                throw new InstrumentOfflineException();
            }
            else
            {
                // Monitor temp
                StatusLink.StartCommand("status TempOptics*  TempTray* -d1");
                // IsOnline becomes true only after the monitoring command has been started.
                IsOnline = true;
            }
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager,List<IInitializationError> connectionInitializationErrors) { }

        void IInstrumentModuleHandler.Disconnect()
        {
            // IsOnline is cleared first. The null check makes Disconnect harmless when Connect
            // never ran or Disconnect was already called.
            IsOnline = false;

            if (null != StatusLink)
            {
                // Unsubscribing before Disconnect and Dispose means no more output lines reach
                // this handler.
                StatusLink.Output -= StatusLink_Output;
                StatusLink.Ready -= StatusLink_Ready;

                StatusLink.Disconnect();
                StatusLink.Dispose();
                StatusLink = null;
            }
        }

        bool IInstrumentModuleHandler.Abort()
        {
            return true;
        }

        public bool IsOnline { get; private set; }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        #endregion

        #region Public methods

        internal IInstrumentActivityInternals SetAnalysisTemperature(float targetTemperature, bool waitUntilTemperatureIsStable)
        {
            // Each call builds a new InstrumentRun for the stored address. The handler passes
            // itself so the activity can read AnalysisTargetTemperature.
            return new SetAnalysisTemperatureActivity(Address, this, new InstrumentRun(Address), targetTemperature, waitUntilTemperatureIsStable, UsageHandler, ExceptionHandler, LogHandler);
        }

        internal IInstrumentActivityInternals SetTrayTemperature(float targetTemperature, bool waitUntilTemperatureIsStable)
        {
            return new SetTrayTemperatureActivity(Address, this, new InstrumentRun(Address), targetTemperature, waitUntilTemperatureIsStable, UsageHandler, ExceptionHandler, LogHandler);
        }

        #endregion

        #region Private event handlers

        private void StatusLink_Output(object sender, OutputEventArgs e)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("TemperatureHandler._statusLink_Output=" + e.Text);
            }

            // InstrumentStatusOutput splits the line into Key and Value, and the switch below
            // dispatches on Key.
            var instrumentStatusOutput = new InstrumentStatusOutput(e.Text);
            switch (instrumentStatusOutput.Key)
            {
                case "TempOptics":
                    // Numbers are parsed with the invariant culture, so "21.5" reads as 21.5 in
                    // any locale. A value that is not a number throws FormatException inside this
                    // event handler.
                    AnalysisTemperature = float.Parse(instrumentStatusOutput.Value, CultureInfo.InvariantCulture);
                    break;
                case "TempOpticsTarget":
                    AnalysisTargetTemperature = float.Parse(instrumentStatusOutput.Value, CultureInfo.InvariantCulture);
                    break;
                case "TempOpticsStable":
                    // bool.Parse accepts "True" or "false" in any letter case, and throws
                    // FormatException for anything else.
                    AnalysisTemperatureStable = bool.Parse(instrumentStatusOutput.Value);
                    break;
                case "TempTray":
                    TrayTemperature = float.Parse(instrumentStatusOutput.Value, CultureInfo.InvariantCulture);
                    break;
                case "TempTrayTarget":
                    TrayTargetTemperature = float.Parse(instrumentStatusOutput.Value, CultureInfo.InvariantCulture);
                    break;
                case "TempTrayStable":
                    TrayTemperatureStable = bool.Parse(instrumentStatusOutput.Value);
                    break;
                default:
                    // Unknown keys leave every property unchanged and raise no event.
                    return;
            }

            // The event carries all six values, so subscribers get the full state after every
            // single change.
            TemperatureChanged?.Invoke(this, new TemperatureChangedEventArgs(AnalysisTemperature, AnalysisTargetTemperature, AnalysisTemperatureStable, TrayTemperature, TrayTargetTemperature, TrayTemperatureStable));
        }

        private void StatusLink_Ready(object sender, ReadyEventArgs e)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("_statusLink_Ready=" + e.ExitCode.ToString());
            }

            // Exit codes that show an abort are only logged at debug level. Only error exits that
            // were not aborted are reported as runtime errors.
            if (e.ExitCode.IsAborted == false && e.ExitCode.IsError)
            {
                Logger.Error("Error during temp status command: " + e.ExitCode.ToString());
                RunTimeError.ReportError("Temperature status", e.ExitCode);
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // The finalizer does no work after an explicit Dispose, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        ~TemperatureHandler()
        {
            // The finalizer passes false, so it never touches StatusLink or other managed objects.
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Cleanup managed resources
            if (!_disposed)
            {
                // Disconnect already unsubscribes, disposes and clears StatusLink, so on this path
                // the block below finds StatusLink null.
                if (disposing)
                {
                    ((IInstrumentModuleHandler)this).Disconnect();

                    if (null != StatusLink)
                    {
                        StatusLink.Output -= StatusLink_Output;
                        StatusLink.Ready -= StatusLink_Ready;

                        StatusLink.Dispose();
                        StatusLink = null;
                    }
                }
                // The flag is set even on the finalizer path, so a later call does nothing.
                _disposed = true;
            }
        }
        #endregion
    }
}
