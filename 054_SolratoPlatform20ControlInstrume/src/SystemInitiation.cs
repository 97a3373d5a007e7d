/*
 * Keeps one instrument connection alive on a background thread. Connect creates a communication
 * link and a terminal connection for an address, then starts ConnectThread, which connects the
 * link, waits for the link's state callbacks, verifies the system and starts instrument services
 * on the dispatcher captured at construction. Three ManualResetEvents coordinate that thread with
 * the link's ConnectionStateChanged handler and with Disconnect: the online event is set on Online
 * or Failure, the offline event on NotConnected or Offline, and the disconnect event by Disconnect
 * and InternalDisconnect. Link states are mapped to ConnectionState values and raised through
 * ConnectionStateChanged, together with initialization errors gathered in a ConcurrentBag that is
 * replaced on each attempt and on disconnect. The type and id of the last verified instrument are
 * written to a file and reloaded at construction.
 */
namespace Solrato.Platform20.Control.InstrumentManagement
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows.Threading;

    using Solrato.InstrumentCommunication;
    using Solrato.InstrumentCommunication.EventArgs;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.ProgramData;
    using Solrato.Platform20.Control.InstrumentManagement.ErrorHandling;
    using Solrato.Platform20.Control.InstrumentManagement.Handlers;
    using Solrato.Platform20.Control.InstrumentManagement.Internals;
    using Solrato.Platform20.Control.InstrumentManagement.Properties;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.Defines;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
    using Solrato.Platform20.Control.Interfaces.MultiSystem;

    using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;
    using ConnectionStateChangedEventArgs = Solrato.InstrumentCommunication.EventArgs.ConnectionStateChangedEventArgs;
    using SystemConnectionStateChangedEventArgs = Solrato.Platform20.Control.Interfaces.EventArgsInstrument.ConnectionStateChangedEventArgs;

    /// <summary>
    /// The constructor captures the dispatcher of the thread that creates the instance. Both
    /// service-start callbacks later run synchronously on that thread, so the connection thread
    /// blocks until they return.
    /// </summary>
    internal class SystemInitiation : IDisposable
    {
        /// <summary>
        /// Reports link states to the handlers below. Connect creates a new one each time, and
        /// InternalDisconnect unsubscribes, disposes and nulls it. Disconnect also disposes it
        /// early to break off slow communication.
        /// </summary>
        private InstrumentLink _connectionSupervisorCommunicationLink;
        private ILogger Logger { get; set; }
        private InstrumentProperties _instrumentProperties;
        /// <summary>
        /// Set by the link handler on Online or Failure. ConnectThread resets it before each
        /// attempt and waits on it together with _disconnectEvent.
        /// </summary>
        private ManualResetEvent _instrumentOnlineEvent;
        /// <summary>
        /// Signalled while the instrument counts as offline. It starts signalled, is set on
        /// NotConnected and Offline, and is reset on Initiating and right after ConnectThread's
        /// online wait, so WaitForOfflineOrDisconnect then blocks until the next drop.
        /// </summary>
        private ManualResetEvent _instrumentOfflineEvent;
        /// <summary>
        /// Tells ConnectThread to stop. Connect resets it, and Disconnect and InternalDisconnect
        /// set it. Every wait inside ConnectThread includes this handle, so setting it ends any
        /// wait at once.
        /// </summary>
        private ManualResetEvent _disconnectEvent;
        private Thread _instrumentConnectionThread;
        /// <summary>
        /// ConnectThread uses this as its loop condition. Setting it to null is how Disconnect
        /// tells the loop to end.
        /// </summary>
        private InstrumentAddress _address;
        private readonly SystemVerificationConfiguration _verificationConfiguration;
        private readonly Instrument.InstrumentServicesGuiThreadHandler _startInstrumentServices;
        private readonly Instrument.InstrumentServicesGuiThreadHandler _finishStartingInstrumentService;
        private readonly ModuleHandlerManager _moduleHandler;
        private readonly Dispatcher _currentUiDispatcher;
        /// <summary>
        /// Holds the args from the link's last Online report. They are passed on after services
        /// have started, so that the Initiating event carries the instrument id, type and flags
        /// from that report.
        /// </summary>
        private ConnectionStateChangedEventArgs _lastConnectionStateChangedOnlineEventArgs;
        public LastInstrument LastInstrument { get; private set; }
        private const string LastConnectedInstrumentFileName = "LastInstrument.xml";
        
        /// <summary>
        /// This bag is replaced rather than cleared on each attempt and on disconnect. A caller
        /// that took the old bag through InitializationErrors keeps its contents, but will not see
        /// errors from the next attempt.
        /// </summary>
        private ConcurrentBag<IInitializationError> _initializationErrors;

        internal event EventHandler<SystemConnectionStateChangedEventArgs> ConnectionStateChanged;   

        public SystemInitiation(SystemVerificationConfiguration systemVerificationConfiguration, Instrument.InstrumentServicesGuiThreadHandler startInstrumentServices,
            Instrument.InstrumentServicesGuiThreadHandler finishStartingInstrumentService, ModuleHandlerManager moduleHandler)
        {
            Logger = LogManager.Instance.GetLogger(GetType());

            _verificationConfiguration = systemVerificationConfiguration;
            _startInstrumentServices = startInstrumentServices;
            _finishStartingInstrumentService = finishStartingInstrumentService;
            _moduleHandler = moduleHandler;
            // Captured here so that StartInstrumentServices and FinishStartingInstrumentServices
            // can marshal their callbacks back to this thread.
            _currentUiDispatcher = Dispatcher.CurrentDispatcher;
            ConnectionState = ConnectionState.NotConnected;
            _instrumentOnlineEvent = new ManualResetEvent(false);
            _disconnectEvent = new ManualResetEvent(false);
            _instrumentOfflineEvent = new ManualResetEvent(true);
            _initializationErrors = new ConcurrentBag<IInitializationError>();

            // Reloads the instrument that ConnectThread last stored after a successful
            // verification.
            LastInstrument = LastInstrument.FromFile(Folders.ControlSoftware(LastConnectedInstrumentFileName));
        }

        /// <summary>
        /// Does not block: the work runs on ConnectThread and results arrive through
        /// ConnectionStateChanged. Any running connection thread is stopped first, so only one
        /// ConnectThread exists at a time.
        /// </summary>
        internal void Connect(InstrumentAddress address)
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info(FormattableString.Invariant($"Connect: {address}"));
            }

            if (_instrumentConnectionThread != null)
            {
                Disconnect();
            }

            // Handlers are attached before the thread starts and before the link connects, so no
            // early link state change is missed.
            _connectionSupervisorCommunicationLink = new InstrumentLink();
            _connectionSupervisorCommunicationLink.ConnectionStateChanged += _connectionSupervisorCommunicationLink_ConnectionStateChanged;
            _connectionSupervisorCommunicationLink.ProgressReport += _connectionSupervisorCommunicationLink_ProgressReport;
            // The terminal connection is used only for device blocking: its DeviceStateChanged
            // event and its IsDeviceBlocked flag.
            _instrumentConnection = InstrumentCommunicationManager.Instance.GetTerminalConnection(address);
            _instrumentConnection.DeviceStateChanged += _instrumentConnection_DeviceStateChanged;
            // Must happen before the thread starts. A disconnect signal left set by an earlier
            // Disconnect would otherwise make the new thread's first wait return immediately.
            _disconnectEvent.Reset();
            // Assigned before Start, because ConnectThread's loop exits right away when the
            // address is null.
            _address = address;
            _instrumentConnectionThread = new Thread(ConnectThread) { Name = "ConnectThread", IsBackground = true };
            _instrumentConnectionThread.Start();
        }

        /// <summary>
        /// Releases the link and unsubscribes from the terminal connection without joining the
        /// thread. ConnectThread can therefore call it on itself when the link is not ready.
        /// Disconnect also calls it as its last step. Setting the disconnect event makes any wait
        /// still running in the thread return.
        /// </summary>
        private void InternalDisconnect()
        {
            _initializationErrors = new ConcurrentBag<IInitializationError>();
            _address = null;
            _disconnectEvent.Set();

            if (_instrumentConnection != null)
            {
                _instrumentConnection.DeviceStateChanged -= _instrumentConnection_DeviceStateChanged;
                _instrumentConnection = null;
            }

            if (_connectionSupervisorCommunicationLink != null)
            {
                _connectionSupervisorCommunicationLink.ConnectionStateChanged -= _connectionSupervisorCommunicationLink_ConnectionStateChanged;
                _connectionSupervisorCommunicationLink.ProgressReport -= _connectionSupervisorCommunicationLink_ProgressReport;
                _connectionSupervisorCommunicationLink.Disconnect();
                _connectionSupervisorCommunicationLink.Dispose();
                _connectionSupervisorCommunicationLink = null;
            }
        }

        /// <summary>
        /// Stops the thread in order: it clears the address and sets the disconnect event so the
        /// loop and its waits end, disposes the link to cut off blocking calls, then joins for up
        /// to 2 s. If the thread is still running, it is aborted and joined for another 2 s. When
        /// no thread exists, only the error bag is replaced before InternalDisconnect runs.
        /// </summary>
        internal void Disconnect()
        {
            if (Logger.IsInfoEnabled)
            {
                Logger.Info(FormattableString.Invariant($"Disconnect: {_address?.ToString() ?? "null"}"));
            }

            _initializationErrors = new ConcurrentBag<IInitializationError>();

            if (_instrumentConnectionThread != null)
            {
                _address = null;
                _disconnectEvent.Set();
                _connectionSupervisorCommunicationLink?.Dispose(); // Interrupt any communication in very slow states; null once the thread released the link itself.
                if (!_instrumentConnectionThread.Join(2000))
                {
                    try // "Join" may get out of sync when thread.Abort is used.
                    {
                        _instrumentConnectionThread.Abort();
                        _instrumentConnectionThread.Join(2000);
                    }
                    catch (ThreadAbortException) { }
                }
                _instrumentConnectionThread = null;
                // Gives the link handler up to 500 ms to report offline. The result is ignored, so
                // this step never waits longer than that.
                WaitHandle.WaitAny(new WaitHandle[] { _instrumentOfflineEvent }, 500);
            }

            InternalDisconnect();
        }

        /// <summary>
        /// Called on the connection thread. Dispatcher.Invoke blocks it until the callback has
        /// finished on the captured thread.
        /// </summary>
        private void StartInstrumentServices(InstrumentProperties instrumentData)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("StartInstrumentServices: ThreadId=" + (Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture)));
            }

            _currentUiDispatcher?.Invoke(_startInstrumentServices, instrumentData);
        }

        /// <summary>
        /// Second start phase. ConnectThread calls it only after _moduleHandler.IsOnline has become
        /// true while the link stayed ready.
        /// </summary>
        private void FinishStartingInstrumentServices(InstrumentProperties instrumentData)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("FinishStartingInstrumentServices: ThreadId=" + (Thread.CurrentThread.ManagedThreadId.ToString(CultureInfo.InvariantCulture)));
            }

            _currentUiDispatcher?.Invoke(_finishStartingInstrumentService, instrumentData);
        }

        /// <summary>
        /// Each loop pass is one connection attempt: reset the errors and the online event, connect
        /// the link, wait for Online/Failure or a disconnect, verify, start services, wait for
        /// modules, finish starting, then wait until the instrument goes offline and try again. The
        /// thread ends on a disconnect, or when the link is connected but not ready. Exceptions
        /// raised while connecting or verifying are recorded as initialization errors, and the
        /// thread keeps running.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ConnectThread()
        {
            bool verificationOk = false;

            while (_address != null)
            {
                // Local copy, because Disconnect can null _address from another thread between the
                // loop check and its use.
                InstrumentAddress address = _address;
                if (address == null) // -> Disconnect called
                {
                    break;
                }

                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("CT>Reset initialization errors");
                }
                _initializationErrors = new ConcurrentBag<IInitializationError>();
                // Reset so that the next wait reacts only to a report from this attempt.
                _instrumentOnlineEvent.Reset();

                try
                {

                    // On a later pass, after the instrument went offline, the old link connection
                    // is dropped before reconnecting.
                    if (_connectionSupervisorCommunicationLink.IsConnected())
                    {
                        _connectionSupervisorCommunicationLink.Disconnect();
                    }
                    _connectionSupervisorCommunicationLink.Connect(address);

                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("CT>Wait for instrument online");
                    }
                    // Waits with no timeout until the link handler sets the online event (on
                    // Online or Failure) or a disconnect is requested.
                    int ipcWait = WaitHandle.WaitAny(new WaitHandle[] { _instrumentOnlineEvent, _disconnectEvent });
                    
                    // Reset here so that the later offline wait needs a fresh NotConnected or
                    // Offline report, instead of returning on the signal left from before the
                    // connection.
                    _instrumentOfflineEvent.Reset();
                    
                    if (ipcWait == 1) // Disconnect
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("CT>Disconnected, exit");
                        }
                        return;
                    }

                    // The online event is also set on Failure. This check separates that case: a
                    // failed or dropped link skips verification, waits until it goes offline, and
                    // then the loop retries.
                    if (_connectionSupervisorCommunicationLink.ConnectionState == InstrumentCommunication.ConnectionState.Failure ||
                        _connectionSupervisorCommunicationLink.ConnectionState == InstrumentCommunication.ConnectionState.NotConnected)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("CT>Instrument Conneciton Failure state");
                        }
                        if (WaitForOfflineOrDisconnect())
                        {
                            return;
                        }
                        continue;
                    }

                    // The link is connected but not ready. The thread releases everything through
                    // InternalDisconnect and ends, which avoids joining itself.
                    if (!_connectionSupervisorCommunicationLink.IsReady)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("CT>Link not ready, exit");
                        }
                        InternalDisconnect();
                        return;
                    }

                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("CT>Initiating...");
                    }
                    // Raised without args or errors, so subscribers see Initiating with instrument
                    // id 0 and an empty type before verification.
                    OnConnectionStateChanged(ConnectionState.Initiating);

                    if (_verificationConfiguration != null)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug("CT>Verify system");
                        }
                        // Runs the init sequence on the instrument and adds any problems to
                        // _initializationErrors. _instrumentProperties is replaced even when
                        // verification fails.
                        verificationOk = SystemVerification.VerifySystem(address, _initializationErrors, out _instrumentProperties, _verificationConfiguration);
                        if (verificationOk) // Successfully verified the instrument -> Write down last detected InstrumentType and InstrumentId
                        {
                            LastInstrument = new LastInstrument
                            {
                                InstrumentType = _instrumentProperties.InstrumentType,
                                InstrumentId = _instrumentProperties.InstrumentId.ToString(CultureInfo.InvariantCulture)
                            };
                            // Written only after a successful verification, so the file names the
                            // last instrument that passed.
                            LastInstrument.ToFile(Folders.ControlSoftware(LastConnectedInstrumentFileName));
                        }
                    }
                    else // Verification is disabled when no verification configuration is given
                    {
                        verificationOk = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Debug(FormattableString.Invariant($"CT>Exception: {ex.Message}"));
                    Logger.Info(ex);
                    // The attempt continues after an exception. The branch below then decides,
                    // using verificationOk and the link's readiness, whether services start or a
                    // fault is reported.
                    _initializationErrors.Add(new InitializationError(ex));
                }

                // Readiness is checked again because the link may have dropped during
                // verification.
                if (verificationOk && _connectionSupervisorCommunicationLink.IsReady)
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("CT>Start instrument services");
                    }
                    // The services get properties built from the link's connection data, not the
                    // _instrumentProperties parsed during verification.
                    StartInstrumentServices(new InstrumentProperties(_connectionSupervisorCommunicationLink.ConnectionData));

                    // Polls the module state once per second while the link stays ready. A
                    // disconnect during this wait ends the thread at once.
                    while (_moduleHandler.IsOnline == false && _connectionSupervisorCommunicationLink.IsReady)
                    {
                        if (Logger.IsDebugEnabled)
                        {
                            Logger.Debug(FormattableString.Invariant($"CT>Waiting for: {_moduleHandler.GetOfflineModuleNames()}"));
                        }

                        if (_disconnectEvent.WaitOne(1000))
                        {
                            return;
                        }
                    }

                    // The link dropped while the modules were coming online. The finish step is
                    // skipped and a new attempt starts directly, without the offline wait.
                    if (!_connectionSupervisorCommunicationLink.IsReady)
                    {
                        continue;
                    }
                    FinishStartingInstrumentServices(new InstrumentProperties(_connectionSupervisorCommunicationLink.ConnectionData));

                    // Reports Initiating with the saved Online args. If the error bag is not
                    // empty, the event carries the errors instead of the instrument id and type.
                    OnConnectionStateChanged(ConnectionState.Initiating, _lastConnectionStateChangedOnlineEventArgs, _initializationErrors);
                }
                else
                {
                    if (Logger.IsDebugEnabled)
                    {
                        Logger.Debug("CT>Verification failed");
                    }
                    // Faulted is reported only when the link state compares at or above Online. A
                    // lower state raises no event here and goes straight to the offline wait.
                    if (_connectionSupervisorCommunicationLink.ConnectionState >= InstrumentCommunication.ConnectionState.Online)
                    {
                        OnConnectionStateChanged(ConnectionState.Faulted, null, _initializationErrors);
                    }
                }

                // Every attempt that reaches this point ends here. A disconnect ends the thread;
                // going offline raises Offline, and the loop reconnects while an address is still
                // set.
                if (WaitForOfflineOrDisconnect())
                {
                    return;
                }

            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("CT>CT Thread exited");
            }
        }

        /// <summary>
        /// Returns true when a disconnect was requested. Otherwise it returns false after the
        /// offline event and raises Offline, which OnConnectionStateChanged forwards only when the
        /// device is blocked.
        /// </summary>
        private bool WaitForOfflineOrDisconnect()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("CT>Wait for offline or disconnect");
            }
            if (WaitHandle.WaitAny(new WaitHandle[] { _instrumentOfflineEvent, _disconnectEvent }) == 1)
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("CT>CT Disconnect, exit");
                }
                return true;
            }
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("CT>CT Offline");
            }
            OnConnectionStateChanged(ConnectionState.Offline, null, _initializationErrors);
            return false;
        }

        /// <summary>
        /// Short form with no link args and no errors. States above Offline then carry instrument
        /// id 0, an empty type and online false.
        /// </summary>
        private void OnConnectionStateChanged(ConnectionState state)
        {
            OnConnectionStateChanged(state, null, null);
        }

        /// <summary>
        /// Builds one of three event-arg shapes. States at or below Offline carry the address and
        /// the blocked flag, and Offline itself is dropped unless the device is blocked. Otherwise,
        /// a non-empty error bag selects the error form, and without errors the id/type form is
        /// used. The ConnectionState property changes only when an event is actually raised.
        /// </summary>
        private void OnConnectionStateChanged(ConnectionState state, ConnectionStateChangedEventArgs originalEventArgs, ConcurrentBag<IInitializationError> initializationErrors)
        {
            bool isOnline = false;
            uint instrumentId = 0;
            string instrumentType = "";
            bool startupExitDetected = false;

            if (Logger.IsInfoEnabled)
            {
                Logger.Info("OnConnectionStateChanged=" + state);
            }

            // Read once, because Disconnect can null _address concurrently.
            InstrumentAddress instrumentAddress = _address;

            if (originalEventArgs != null)
            {
                instrumentId = originalEventArgs.InstrumentId;
                instrumentType = originalEventArgs.InstrumentType;
                isOnline = ((int)originalEventArgs.Flags & 8) == 8;
                // A startup failure counts only when the instrument did not boot in safe mode.
                startupExitDetected = originalEventArgs.IsStartupFailureDetected && (!originalEventArgs.IsSafeBoot);
                // Passes the connected type to the static decoder before any exit code below is
                // decoded.
                InstrumentExitCodeDecoder.ConnectedInstrumentType = instrumentType;
                // Startup exit codes become errors only when the link reported Failure, the
                // current bag is still empty and an address is still set.
                if(originalEventArgs.State == InstrumentCommunication.ConnectionState.Failure && InitializationErrors.Count == 0 && instrumentAddress !=null)
                {
                    // There are no errors in the initialization errors.
                    // But there were startup exit codes issued.
                    // Detect any issues with those startup exit codes and aggregate them with the initialization errors.

                    if(initializationErrors == null)
                    {
                        // Falls back to the shared bag, so the decoded errors show up both through
                        // InitializationErrors and in the raised event.
                        initializationErrors = _initializationErrors;
                    }

                    var isInvalidInstrumentType = instrumentType.Equals("Invalid", StringComparison.OrdinalIgnoreCase);

                    foreach (var exitCode in originalEventArgs.ConnectionData.StartupExitCodes)
                    {
                        var exitCodeToParse = exitCode;
                        
                        // Tray jam codes are only logged and never become initialization errors
                        // here.
                        if (exitCodeToParse.Equals(Definitions.TrayJamExitCode))
                        {
                            Logger.Error("Tray jam detected at startup, exit code: " + exitCodeToParse);
                            continue;
                        }

                        // When the type reads "Invalid", a missing-firmware code is reported as
                        // the configuration-mismatch code. If the mismatch code is already in the
                        // list, the missing-firmware code is dropped instead. For example, codes
                        // [missing-firmware, mismatch] give one mismatch error, and
                        // [missing-firmware] alone also gives one.
                        if (exitCodeToParse.Equals(Definitions.NoFirmwarePackageForInstrumentTypeExitCode) &&
                            isInvalidInstrumentType)
                        {
                            Logger.Error($"Hide exit code {exitCodeToParse}" +
                                        $" as the the issue is that the configuration is messed up," +
                                        $" translate it to an {Definitions.InstumentTypeConfigMismatchExitCode} if needed");

                            if (originalEventArgs.ConnectionData.StartupExitCodes.Any(e =>
                                    e.Equals(Definitions.InstumentTypeConfigMismatchExitCode)))
                            {
                                // The mismatch exit code is already reported by itself, so this one is skipped
                                continue;
                            }

                            exitCodeToParse = Definitions.InstumentTypeConfigMismatchExitCode;
                        }

                        // The user message comes from the decoder for this type, and the severity
                        // follows TreatStartupErrorsAsWarnings.
                        var error = new InitializationError(
                            InstrumentExitCodeDecoder.TryGetForSystemOrFallBackToDefault(exitCodeToParse, instrumentType).UserErrorMessage,
                            _verificationConfiguration.TreatStartupErrorsAsWarnings ? InitializationErrorSeverity.Warning : InitializationErrorSeverity.Error);
                        initializationErrors.Add(error);
                        Logger.Error("Instrument startup exit code: " + exitCodeToParse);
                    }

                    // If no error resulted, for example when the list held only a tray jam code,
                    // and this is not a safe boot, the instrument's startup errors are cleared and
                    // the state raised becomes Initiating instead of the requested one.
                    if (InitializationErrors.Count == 0 && originalEventArgs.ConnectionData.StartupExitCodes.Length != 0 && !originalEventArgs.ConnectionData.IsSafeBoot)
                    {
                        InstrumentCommunicationManager.Instance.ClearStartupErrors(instrumentAddress);
                        state = ConnectionState.Initiating;
                    }
                }
            }

            SystemConnectionStateChangedEventArgs connectionStateChangedEventArgs;

            // The blocked flag is read from the terminal connection and counts as false when there
            // is none.
            if (state <= ConnectionState.Offline)
            {
                connectionStateChangedEventArgs = new SystemConnectionStateChangedEventArgs
                    (state, instrumentAddress, _instrumentConnection?.IsDeviceBlocked ?? false);
                if (state == ConnectionState.Offline && !connectionStateChangedEventArgs.IsConnectionBlocked)
                    return; // Dont send ConnectionState.Disabled unless connection is blocked.
            }
            else if (initializationErrors != null && initializationErrors.Count > 0)
            {
                connectionStateChangedEventArgs = new SystemConnectionStateChangedEventArgs
                    (state, instrumentAddress, startupExitDetected, initializationErrors);
            }
            else
            {
                connectionStateChangedEventArgs = new SystemConnectionStateChangedEventArgs
                    (state, isOnline, instrumentAddress, instrumentId, instrumentType, startupExitDetected);
            }

            // Set just before raising, so a dropped Offline leaves the previous state in place.
            ConnectionState = state;
            // Raised on the calling thread, with no marshalling to the captured dispatcher.
            ConnectionStateChanged?.Invoke(this, connectionStateChangedEventArgs);
        }

        private void _connectionSupervisorCommunicationLink_ProgressReport(object sender, ProgressReportEventArgs e)
        {
        }

        /// <summary>
        /// Sets the offline event so that ConnectThread's offline wait returns, and clears the
        /// online event for the next attempt.
        /// </summary>
        private void GotoNotConnectedState(ConnectionStateChangedEventArgs e)
        {
            OnConnectionStateChanged(ConnectionState.NotConnected, e, null);
            _instrumentOnlineEvent.Reset();
            _instrumentOfflineEvent.Set();
        }

        /// <summary>
        /// Translates link states. Online raises no event here; it only stores the args and
        /// releases ConnectThread, which reports after verification and service start. Failure both
        /// reports Faulted and sets the online event, so ConnectThread wakes up and sees the
        /// failure state.
        /// </summary>
        private void _connectionSupervisorCommunicationLink_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("_connectionSupervisorCommunicationLink_ConnectionStateChanged=" + e.State);
            }
            try
            {
                switch (e.State)
                {
                    case InstrumentCommunication.ConnectionState.NotConnected:
                        GotoNotConnectedState(e);
                        break;

                    case InstrumentCommunication.ConnectionState.Offline:
                        OnConnectionStateChanged(ConnectionState.Offline);
                        _instrumentOnlineEvent.Reset();
                        _instrumentOfflineEvent.Set();
                        break;

                    case InstrumentCommunication.ConnectionState.Initiating:
                        OnConnectionStateChanged(ConnectionState.Initiating, e, null);
                        _instrumentOfflineEvent.Reset();
                        break;
                    case InstrumentCommunication.ConnectionState.Loading:
                        OnConnectionStateChanged(ConnectionState.Loading, e, null);
                        break;

                    case InstrumentCommunication.ConnectionState.Online:
                        _lastConnectionStateChangedOnlineEventArgs = e;
                        _instrumentOnlineEvent.Set();
                        break;

                    case InstrumentCommunication.ConnectionState.Failure:
                        OnConnectionStateChanged(ConnectionState.Faulted, e, null);
                        _instrumentOnlineEvent.Set();
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions during Initiating are recorded as initialization errors, and all
                // others are rethrown to the raiser of the link event.
                if (e.State == InstrumentCommunication.ConnectionState.Initiating)
                {
                    _initializationErrors.Add(new InitializationError(ex));
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Only a blocked device is reported. It goes through the Offline path, which forwards the
        /// event only when the connection's IsDeviceBlocked reads true.
        /// </summary>
        private void _instrumentConnection_DeviceStateChanged(object sender, DeviceStateChangedEventArgs e)
        {
            if (e.IsBlocked)
            {
                OnConnectionStateChanged(ConnectionState.Offline);
            }
        }

        /// <summary>
        /// True while the link exists and reports a connection. IsOnline below is stricter and
        /// requires the Online state exactly.
        /// </summary>
        internal bool IsConnected => _connectionSupervisorCommunicationLink != null && _connectionSupervisorCommunicationLink.IsConnected();
        internal bool IsOnline => _connectionSupervisorCommunicationLink != null && _connectionSupervisorCommunicationLink.ConnectionState == InstrumentCommunication.ConnectionState.Online;

        /// <summary>
        /// Returns the current bag. The reference changes with each attempt and each disconnect.
        /// </summary>
        internal ConcurrentBag<IInitializationError> InitializationErrors => _initializationErrors;

        /// <summary>
        /// Set by verification. It is an empty InstrumentProperties when the init command could not
        /// run.
        /// </summary>
        internal InstrumentProperties Properties => _instrumentProperties;

        internal InstrumentAddress Address => _address;

        internal ConnectionState ConnectionState { get; private set; }

        #region IDisposable Members

        private bool _disposed;
        /// <summary>
        /// Assigned in Connect and only unsubscribed in InternalDisconnect; it is disposed in
        /// Dispose below.
        /// </summary>
        private Connection _instrumentConnection;

        /// <summary>
        /// Releases all resources owned by an instance of SystemInitiation.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all resources owned by an instance of SystemInitiation.
        /// </summary>
        ~SystemInitiation()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disconnect runs first so that the thread stops before the wait handles it uses are
        /// disposed. On the finalizer path nothing is released; the instance is only marked
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    Disconnect();
                    if (_disconnectEvent != null)
                    {
                        _disconnectEvent.Dispose();
                        _disconnectEvent = null;
                    }
                    if (_instrumentOfflineEvent != null)
                    {
                        _instrumentOfflineEvent.Dispose();
                        _instrumentOfflineEvent = null;
                    }
                    if (_instrumentOnlineEvent != null)
                    {
                        _instrumentOnlineEvent.Dispose();
                        _instrumentOnlineEvent = null;
                    }
                    if (_instrumentConnection != null)
                    {
                        _instrumentConnection.Dispose();
                        _instrumentConnection = null;
                    }
                }
                _disposed = true;
            }
        }

        #endregion
    }
}
