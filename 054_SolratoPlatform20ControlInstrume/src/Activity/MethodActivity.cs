/*
 * Runs one method on an instrument and turns the stream of run, cycle, curve, injection,
 * report-point and dip events from a MethodRunManager into entity objects (Run, Cycle, Curve,
 * InjectData and their metadata), re-raising each as a method-level event. MainThreadProcedure
 * owns the lifecycle on a dispatcher thread: tray recovery, a prep sequence, Start, a blocking
 * Dispatcher.Run, then abort handling, an end sequence and tray ejection. Start builds and wires
 * the MethodRunManager. RunReady or a failed Start shuts the dispatcher down, which lets
 * MainThreadProcedure continue. Client objects travel through the ClientMethodData,
 * ClientCycleData, ClientCurveData and ClientInjectionData slots of the event args, so later
 * events find what earlier handlers created. The run is saved after the run starts, after each
 * cycle and at run end, with a fallback to a restore file.
 */
namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using Solrato.InstrumentCommunication;
    using Solrato.Platform20.Common.ExceptionManagement;
    using Solrato.Platform20.Common.Logging;
    using Solrato.Platform20.Common.Positioning.RackPositions;
    using Solrato.Platform20.Common.Resources.Exceptions;
    using Solrato.Platform20.Control.Configuration;
    using Solrato.Platform20.Control.Immobilization;
    using Solrato.Platform20.Control.Interfaces;
    using Solrato.Platform20.Control.Interfaces.MultiSystem;
    using Solrato.Platform20.Control.Interfaces.Defines;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
    using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
    using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
    using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
    using Solrato.Platform20.Control.InstrumentManagement.ErrorHandling;
    using Solrato.Platform20.Control.InstrumentManagement.Handlers;
    using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
    using Solrato.Platform20.Control.InstrumentManagement.Internals;
    using Solrato.Platform20.Control.InstrumentManagement.MethodCallbackCommands;
    using Solrato.Platform20.Control.MethodRun;
    using Solrato.Platform20.Control.MethodRun.DataProcessing;
    using Solrato.Platform20.Control.MethodRun.EventArgs;
    using Solrato.Platform20.Control.MethodRun.Metadata;
    using Solrato.Platform20.Control.MethodRun.RackHandling;
    using Solrato.Platform20.DAL.Data.Service;
    using Solrato.Platform20.DAL.Entity.DataGenerators;
    using Solrato.Platform20.DAL.Entity.Models;
    using RunState = Solrato.Platform20.DAL.Entity.Models.RunState;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Yet to refactor this class.")]
    internal class MethodActivity : InstrumentActivity, IInstrumentMethodActivity, IInstrumentActivityInternals, IMethodCallbackEventRaiser
    {
        #region instance variables

        /// <summary>
        /// Shared by every MethodActivity because it is static. RunStarted resets it to -1 and
        /// CurveStarted decrements it before use, so the first curve of a run gets -2, the next -3,
        /// and so on; negative values are placeholder curve ids.
        /// </summary>
        private static int _temporaryCurveId = 0;
        /// <summary>
        /// Static, so each new MethodActivity overwrites the detector that all instances subscribe
        /// to and unsubscribe from in the handler setup and removal methods; the most recently
        /// constructed activity's detector wins.
        /// </summary>
        private static IWaitForTemperature _waitForTemperatureDetector;
        /// <summary>
        /// Null until the first CallbackStarted event; each callback replaces it with a new
        /// CallbackManager, and WaitForPendingCallbackCommands only waits on the latest one.
        /// </summary>
        private CallbackManager _callbackManager;
        private readonly IInstrument _instrument;
        private readonly ModuleHandlerManager _moduleHandlerManager;
        private MethodDataReceivedHandshakeHandler _dataReceivedHandshakeHandler;

        /// <summary>
        /// Highest number of injections seen on any single curve in the current cycle; CycleStarted
        /// resets it to 0 and CurveInjectionStarted raises it, deciding when the inline-injection
        /// flag on MethodInjectionDataStarted is true.
        /// </summary>
        private int _injectPulseCount = 0;
        readonly MethodHandler _methodHandler;
        readonly ISampleHotelHandler _hotelHandler;
        readonly List<IRackTray> _rackTrays;
        readonly IPumpVerification _pumpVerification;
        readonly ProgressFeeder _updateEstimatesFeeder;
        readonly string _requiredChipType;
        MethodTraceAdapter _mainTraceAdapter;
        MethodTraceAdapter _cycleTraceAdapter;
        /// <summary>
        /// Set in MethodRunManager_RunReady and read by MainThreadProcedure after Dispatcher.Run
        /// returns, to choose between offline handling, pending abort activities and the end
        /// sequence.
        /// </summary>
        ExitCode _exitCodeFromMethod;
        /// <summary>
        /// The dispatcher of the thread running MainThreadProcedure; shutting it down from Start,
        /// RunReady or Dispose is what ends the blocking Dispatcher.Run call. It is cleared when
        /// the procedure finishes so later shutdown calls become no-ops.
        /// </summary>
        Dispatcher _threadDispatcher;
        readonly IStartMethodActivityProcessor _processor;
        private readonly IInstrumentCommunicationFactory _instrumentCommunicationFactory;
        private readonly IWaitForTemperatureInternals _waitForTemperatureInternals;
        private readonly ICurrentState _currentState;
        private readonly ToolDefinitions _toolDefinitions;
        private readonly Solrato.Platform20.Common.Positioning.RackPositions.RackDefinitions _rackDefinitions;
        private readonly IInteractiveRunCallback _interactiveRunCallback;
        /// <summary>
        /// Tracks run progress separately from the base State: RunStarted sets Running, Stop and
        /// Abort set Stopping or Aborting, and RunReady writes the final state. CanStop,
        /// CanAbortWhenNotAborting and CheckIfConnectionWasLost read it.
        /// </summary>
        public InstrumentActivityState InternalState;
        /// <summary>
        /// Follows the hotel handler's ChangingTray events; while true the activity reports that it
        /// cannot be aborted.
        /// </summary>
        private bool _isHotelBusy;
        private readonly IRuntimePredictor _runtimePredictor;
        private bool _disposed;

        #endregion instance variables

        #region construction and destruction

        private bool Stopped { get; set; }

        private string MdlMethod { get; }

        private CommandManager CommandManager { get; set; }

        internal MethodRunManager MethodRunManager { get; set; }

        public IRunService RunService { get; }

        public bool SaveRun { get; set; }

        private Solrato.Platform20.Common.Positioning.RackPositions.Rack ReagentStation { get; set; }

        public List<Axistype> AxisTypeList { get; set; }

        public Run Run { get; private set; }

        /// <summary>
        /// Each read pulls the current estimate from the runtime predictor (TimeSpan.Zero when
        /// there is none) and stores it in the base property before returning it. The protected
        /// setter ignores assignments, so the predictor remains the only source of the value.
        /// </summary>
        public override TimeSpan EstimatedRuntime
        {
            get
            {
                base.EstimatedRuntime = _runtimePredictor?.EstimatedRuntime ?? TimeSpan.Zero;
                return base.EstimatedRuntime;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// The activity requires only an online instrument when a start without a chip is allowed,
        /// and a docked chip otherwise. Tool and rack definitions are mandatory and throw
        /// ArgumentNullException when null. A null run leaves ExternalId, MdlMethod, Information
        /// and the run state untouched, and Start needs MdlMethod, so a run is needed for a method
        /// to load.
        /// </summary>
        internal MethodActivity(InstrumentAddress address, MethodHandler methodHandler, IRunService runService, bool saveRun,
            CommandManager commandManager, Run run, IStartMethodActivityProcessor processor,
            string mdlMethod, ISampleHotelHandler hotelHandler, List<IRackTray> rackTrays, Solrato.Platform20.Common.Positioning.RackPositions.Rack reagentStation,
            IPumpVerification pumpVerification, IRuntimePredictor runtimePredictor, ProgressFeeder updateEstimatesFeeder,
            bool allowStartWithoutChip, string requiredChipType, string name, string displayName, ILogHandler logHandler,
            IWaitForTemperature waitForTemperature, IInstrument instrument, ModuleHandlerManager moduleHandlerManager,
            IInstrumentCommunicationFactory instrumentCommunicationFactory, IWaitForTemperatureInternals waitForTemperatureInternals, ICurrentState currentState,
            ToolDefinitions toolDefinitions, RackDefinitions rackDefinitions, IInteractiveRunCallback interactiveRunCallback)
            : base(InstrumentActivityType.MethodRun, allowStartWithoutChip ? ActivityRequirements.Online : ActivityRequirements.Docked, address, TimeSpan.Zero)
        {
            Logger = logHandler.GetLogger(GetType());
            // A null processor is replaced by NoProcessing, so CycleReady and RunReady can call
            // the processor without null checks.
            _processor = processor ?? new NoProcessing();
            Name = "Control." + name;
            DisplayName = displayName;
            _runtimePredictor = runtimePredictor;
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Creating DockActivity");
            }

            SaveRun = saveRun;
            RunService = runService;
            CommandManager = commandManager;
            Run = run;
            if (run != null)
            {
                ExternalId = run.RunId;
            }
            _methodHandler = methodHandler;
            _hotelHandler = hotelHandler;
            _rackTrays = rackTrays;
            _pumpVerification = pumpVerification;
            _updateEstimatesFeeder = updateEstimatesFeeder;
            _requiredChipType = requiredChipType;
            ReagentStation = reagentStation;

            InternalState = InstrumentActivityState.Ready;

            // The run is marked Unstarted and, when saving is enabled, persisted straight away;
            // the axis types already in the database are loaded only when saving, otherwise
            // AxisTypeList stays null and CurveStarted creates an empty list on first use.
            if (run != null)
            {
                run.State = RunState.Unstarted;
                if (SaveRun)
                {
                    RunService.Save();
                }

                if (SaveRun)
                {
                    AxisTypeList = RunService.FetchAllAxisType();
                }

                MdlMethod = mdlMethod;
                Information = "Run Method: " + run.Name;
            }

            _waitForTemperatureDetector = waitForTemperature;
            _instrument = instrument;
            _moduleHandlerManager = moduleHandlerManager;
            _instrumentCommunicationFactory = instrumentCommunicationFactory;
            _waitForTemperatureInternals = waitForTemperatureInternals;
            _currentState = currentState;
            _toolDefinitions = toolDefinitions ?? throw new ArgumentNullException(nameof(toolDefinitions));
            _rackDefinitions = rackDefinitions ?? throw new ArgumentNullException(nameof(rackDefinitions));
            _interactiveRunCallback = interactiveRunCallback;
        }

        #region IInstrumentActivity method implementations

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        public override void Start()
        {
            // The order matters: any previous MethodRunManager is disposed first, the new one and
            // its rack manager, handshake handler and trace adapters are built, pump clamps are
            // verified, the MDL text is parsed against the current prerun state, chip information
            // is checked, and only then are event handlers attached and the run started. Handlers
            // are attached before MethodRunManager.Start so no early event is missed.
            try
            {
                Error = null;
                if (MethodRunManager != null)
                {
                    DisposeMethodRunManager();
                }

                if (_runtimePredictor != null)
                {
                    OnEstimatedRuntimeChanged();
                }
                // The rack manager is created from the hotel's rack trays converted to method-run
                // form, together with the reagent station and rack definitions, and it is given
                // the hotel handler right after construction.
                MethodRunManager = new MethodRunManager(CommandManager, _rackDefinitions, Address)
                {
                    RackManager = new RackManager(true, HotelAdaptor.ToMethodRunRackTraysList(_rackTrays), ReagentStation, _rackDefinitions)
                };
                MethodRunManager.RackManager.HotelHandler = _hotelHandler;
                _dataReceivedHandshakeHandler = new MethodDataReceivedHandshakeHandler(MethodRunManager.ClientUpdateRegulator);

                _mainTraceAdapter = new MethodTraceAdapter(MethodRunManager.MainMethodTraceItems);
                _cycleTraceAdapter = new MethodTraceAdapter(MethodRunManager.CycleMethodTraceItems);

                // A failed or cancelled pump clamp check throws OperationCanceledException, which
                // the first catch turns into the Aborted state rather than an error.
                if (_pumpVerification.VerifyPumpClamps(OnPauseStateChanged) == false)
                {
                    throw new OperationCanceledException();
                }

                MdlMethod method = MethodRunManager.LoadMethod(new StringReader(MdlMethod), _methodHandler.CreateCurrentInitialPrerunState());
                // On parse errors the exit code is recorded before throwing, so the general catch
                // below keeps this specific error instead of replacing it with
                // ExceptionStartingMethod; only the first parse error becomes the exception
                // message.
                if (method.ErrorList.Count > 0)
                {
                    InstrumentManagerExitCode errorCode = InstrumentManagerExitCode.TriedToStartMethodWithPrerunError;
                    Error = new InstrumentActivityError(RunTimeError.CreateExitCode(errorCode));
                    throw new MdlSyntaxException(method.ErrorList.First());
                }
                _instrument.VerifyIfcManufactureCodeIsUnchanged();
                UpdateChipInformation();

                SetupMethodRunManagerEventHandlers();
                MethodRunManager.Start(method, Run);
                State = InstrumentActivityState.Running;
            }
            catch (OperationCanceledException)
            {
                State = InstrumentActivityState.Aborted;
            }
            catch (InstrumentErrorException exception)
            {
                Error = new InstrumentActivityError(exception.ExitCode);
            }
            catch (InstrumentExitCodeException exception)
            {
                Error = new InstrumentActivityError(exception.ExitCode);
            }
            catch (Exception exception)
            {
                ExceptionManager.Instance.LogException(exception);
                if (Error == null)
                {
                    Error = new InstrumentActivityError(RunTimeError.CreateExitCode(InstrumentManagerExitCode.ExceptionStartingMethod));
                }
                Exception = exception;
            }

            // If the activity didn't start we need to dispose the status pump
            if (Error != null || State == InstrumentActivityState.Aborted)
            {
                DisposeMethodRunManager();
                if (State != InstrumentActivityState.Aborted)
                {
                    State = InstrumentActivityState.Failed;
                }

                // Break the message pump
                _threadDispatcher?.BeginInvokeShutdown(DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// With a chip present, a required chip type must match ignoring case (for example "abc"
        /// matches "ABC") or the start fails with OtherChipTypeRequired. The latest chip, with its
        /// chip spots and spots, is then read from the run service, stamped with the current time
        /// as last use and attached to the run. Without chip information a docked chip is an error;
        /// when no chip is docked nothing is attached, which fits starts allowed without a chip.
        /// </summary>
        private void UpdateChipInformation()
        {
            Chip chipInfo = _instrument.CurrentInstrument.Chip;

            if (chipInfo != null)
            {
                if (!string.IsNullOrWhiteSpace(_requiredChipType))
                {
                    if (_requiredChipType.Equals(chipInfo.ChipType, StringComparison.OrdinalIgnoreCase) == false)
                    {
                        throw new InstrumentErrorException(RunTimeError.CreateExitCode(InstrumentManagerExitCode.OtherChipTypeRequired));
                    }
                }

                Chip chip = RunService.GetLatestChipChipSpotsAndSpots(chipInfo.ChipId);
                chip.LastUseDate = DateTimeOffset.Now;
                Run.Chip = chip;
            }
            else if (_instrument.ChipState == ChipState.Docked)
            {
                throw new InstrumentErrorException(RunTimeError.CreateExitCode(InstrumentManagerExitCode.DockedChipHasNoChipInformation));
            }
        }

        /// <summary>
        /// Checks if it is permissible to stop the instrument activity
        /// </summary>
        /// <returns>True if it is permissible to stop the instrument activity</returns>
        public override bool CanStop()
        {
            // Stopping is offered only once: the run must be running, abortable, and not already
            // stopped, since Stop sets the Stopped flag.
            if (InternalState == InstrumentActivityState.Running && IsAbortable && !Stopped)
            {
                return true;
            }

            return false;
        }

        public override void Stop()
        {
            // Stopped is set before the manager is told to stop, so a successful RunReady maps the
            // final state to Stopped instead of Ready.
            Stopped = true;
            MethodRunManager.Stop();

            State = InstrumentActivityState.Stopping;
            InternalState = InstrumentActivityState.Stopping;

            OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.Stopping);
        }

        protected override bool CanAbortWhenNotAborting()
        {
            // Aborting is refused while the hotel is changing a tray, as reported through
            // ChangingTray.
            return InternalState == InstrumentActivityState.Running && !_isHotelBusy;
        }

        protected override void OnInstrumentActivityUpdate(InstrumentActivityUpdateReason reason)
        {
            // The callback manager, when one exists, sees each update before the base class raises
            // it.
            _callbackManager?.InstrumentActivityUpdate(reason);
            base.OnInstrumentActivityUpdate(reason);
        }
        /// <summary> Aborts the start method activity. </summary>
        /// <param name="abortActivity"> The abort activity. </param>
        public override void Abort(IInstrumentActivityInternals abortActivity)
        {
            // The abort activity is queued with the AbortManager, and MainThreadProcedure runs
            // pending abort activities after the dispatcher loop ends. The manager may already be
            // disposed after RunReady, hence the null-conditional call.
            State = InstrumentActivityState.Aborting;
            InternalState = InstrumentActivityState.Aborting;
            AbortManager.AddAbortPendingActivity(abortActivity);
            MethodRunManager?.Abort();
        }
        #endregion

        #region IInstrumentActivityInternals Members

        /// <summary>
        /// Runs on the activity's own thread. Capturing the current dispatcher first lets Start and
        /// RunReady end the message loop later. Dispatcher.Run blocks here while method events are
        /// handled and returns only after a BeginInvokeShutdown. RunSequenceAndThenDisposeRunner is
        /// async void, so it returns at its first await and the prep sequence runs alongside Start
        /// rather than before it.
        /// </summary>
        protected override void MainThreadProcedure()
        {
            _threadDispatcher = Dispatcher.CurrentDispatcher;
            RecoverJammedTrayIfNeeded();
            RunSequenceAndThenDisposeRunner(new InstrumentRun(Address), @"RunPrep.seq");

            Start();
            Dispatcher.Run();

            // An aborted exit code is checked against the instrument: when the probe shows the
            // connection was lost, the activity fails with ConnectionLostError and reports the
            // instrument offline instead of running the end steps.
            if (_exitCodeFromMethod.IsAborted && CheckIfConnectionWasLost())
            {
                _threadDispatcher = null;
                Error = new InstrumentActivityError(ExitCode.ConnectionLostError);
                State = InstrumentActivityState.Failed;
                throw new InstrumentException(InstrumentExceptionType.InstrumentOffline);
            }

            // Pending abort activities run after an abort while the instrument is still online,
            // and after any run that did not end in error.
            if ((_exitCodeFromMethod.IsAborted && !_exitCodeFromMethod.IsOffline) || (_exitCodeFromMethod.IsError == false))
            {
                AbortManager.RunAnyPendingAbortActivity();
            }

            // The end sequence and tray ejection need the instrument, so both are skipped when the
            // exit code reports it offline.
            if (_exitCodeFromMethod.IsOffline == false)
            {
                RunSequenceAndThenDisposeRunner(new InstrumentRun(Address), @"RunEnd.seq");
                EjectTrayIfNeeded();
            }

            _threadDispatcher = null;
        }

        /// <summary>
        /// Only with an enabled hotel. Errors are logged and reported but do not stop the run;
        /// offline exit codes are not reported here.
        /// </summary>
        private void RecoverJammedTrayIfNeeded()
        {
            if (_hotelHandler.IsEnabled)
            {
                ExitCode exitCode = _hotelHandler.RecoverJammedTrayWhenNeeded();
                if (exitCode.IsError && !exitCode.IsOffline)
                {
                    InstrumentExitCodeException exception = InstrumentExitCodeException.Create(exitCode);
                    Logger.Error(exception);

                    RunTimeError.ReportError("Ejecting tray when needed", exitCode);
                }
            }
        }

        /// <summary>
        /// Unloads the tray through the hotel handler after a run. As with jam recovery, only
        /// non-offline errors are logged and reported, and nothing is thrown.
        /// </summary>
        private void EjectTrayIfNeeded()
        {
            if (_hotelHandler.IsEnabled)
            {
                ExitCode exitCode = _hotelHandler.UnloadTray(true);
                if (exitCode.IsError
                    && !exitCode.IsOffline)
                {
                    InstrumentExitCodeException exception = InstrumentExitCodeException.Create(exitCode);
                    Logger.Error(exception);

                    RunTimeError.ReportError("Ejecting tray when needed", exitCode);
                }
            }
        }

        /// <summary>
        /// Runs a sequence file on the instrument through a background task, allowing 120000 ms
        /// (two minutes) for the command, for example "sequence -q RunPrep.seq". A failed command
        /// is reported, and the runner is disposed after the task completes in either case.
        /// </summary>
        private static async void RunSequenceAndThenDisposeRunner(IInstrumentRun runner, string sequenceFileName)
        {
            await Task.Run(() =>
            {
                ExitCode exitCode;
                if (!runner.TryRunCommand(string.Format(CultureInfo.InvariantCulture, "sequence -q {0}", sequenceFileName), 120000, out exitCode))
                {
                    RunTimeError.ReportError(string.Format(CultureInfo.InvariantCulture, "Failed to run {0}", sequenceFileName), exitCode);
                }
            });
            runner.Dispose();
        }

        #endregion IInstrumentActivity method implementations

        /// <summary>
        /// Disposes the MethodRunManager
        /// </summary>
        private void DisposeMethodRunManager()
        {
            // Handlers are removed before the trace adapters and the manager are disposed, so no
            // event arrives in this activity while those objects are torn down. Clearing
            // CommandManager as well means Start relies on the one given to the constructor only
            // once.
            RemoveMethodRunManagerEventHandlers();
            if (_mainTraceAdapter != null)
            {
                _mainTraceAdapter.Dispose();
                _mainTraceAdapter = null;
            }

            if (_cycleTraceAdapter != null)
            {
                _cycleTraceAdapter.Dispose();
                _cycleTraceAdapter = null;
            }

            CommandManager = null;

            if (MethodRunManager != null)
            {
                MethodRunManager.Dispose();
                MethodRunManager = null;
            }
        }

        /// <summary>
        /// Sets up the MethodRunManager event handlers
        /// </summary>
        private void SetupMethodRunManagerEventHandlers()
        {
            // Register the MethodRunManager events
            MethodRunManager.BurstNotification += MethodRunManager_BurstNotification;
            // Each subscription here has a matching removal in
            // RemoveMethodRunManagerEventHandlers; an event added to one list must be added to the
            // other, or handlers stay attached to the hotel handler and the shared temperature
            // detector after the run.
            MethodRunManager.RunStarted += MethodRunManager_RunStarted;
            MethodRunManager.RunDataAdded += MethodRunManager_RunDataAdded;
            MethodRunManager.RunReady += MethodRunManager_RunReady;
            MethodRunManager.RuntimeEstimateUpdate += MethodRunManager_RuntimeEstimateUpdate;
            MethodRunManager.DipReady += MethodRunManager_DipReady;
            MethodRunManager.CycleStarted += MethodRunManager_CycleStarted;
            MethodRunManager.CycleReady += MethodRunManager_CycleReady;
            MethodRunManager.CycleEventAdded += MethodRunManager_CycleEventAdded;
            MethodRunManager.CurveStarted += MethodRunManager_CurveStarted;
            MethodRunManager.CurveDataAdded += MethodRunManager_CurveDataAdded;
            MethodRunManager.CurveInjectionStarted += MethodRunManager_CurveInjectionStarted;
            MethodRunManager.CurveInjectionDataAdded += MethodRunManager_CurveInjectionDataAdded;
            MethodRunManager.CurveInjectionReady += MethodRunManager_CurveInjectionReady;
            MethodRunManager.ReportPointAdded += MethodRunManager_ReportPointAdded;
            MethodRunManager.CurveReady += MethodRunManager_CurveReady;
            MethodRunManager.CurveDipWarningsReady += MethodRunManagerCurveDipWarningsReady;
            MethodRunManager.CurveTimeCorrectionsReady += MethodRunManager_CurveTimeCorrectionsReady;
            MethodRunManager.Notified += MethodRunManager_Notified;
            MethodRunManager.StatusMessage += MethodRunManager_StatusMessage;
            MethodRunManager.CallbackStarted += MethodRunManager_CallbackStarted;
            MethodRunManager.SimulatorUpdateChipInfo += MethodRunManager_SimulatorUpdateChipInfo;
            MethodRunManager.AllEventsReceivedHandshake += MethodRunManager_AllEventsReceivedHandshake;
            MethodRunManager.UnhandledException += MethodRunManager_UnhandledException;

            _hotelHandler.PauseStateChanged += _hotelHandler_PauseStateChanged;
            _hotelHandler.ChangingTray += _hotelHandler_ChangingTray;

            _waitForTemperatureDetector.StartWaiting += _waitForTemperatureDetector_StartWaiting;
            _waitForTemperatureDetector.ReadyWaiting += _waitForTemperatureDetector_ReadyWaiting;
        }

        /// <summary>
        /// Removes the MethodRunManager event handlers
        /// </summary>
        private void RemoveMethodRunManagerEventHandlers()
        {
            // The removal is skipped when there is no manager, which also skips the hotel and
            // temperature detector handlers; DisposeMethodRunManager can therefore be called
            // repeatedly. Removing a handler that was never added is harmless in C#.
            if (MethodRunManager == null)
            {
                return;
            }
            MethodRunManager.BurstNotification -= MethodRunManager_BurstNotification;
            MethodRunManager.RunStarted -= MethodRunManager_RunStarted;
            MethodRunManager.RunDataAdded -= MethodRunManager_RunDataAdded;
            MethodRunManager.RunReady -= MethodRunManager_RunReady;
            MethodRunManager.RuntimeEstimateUpdate -= MethodRunManager_RuntimeEstimateUpdate;
            MethodRunManager.DipReady -= MethodRunManager_DipReady;
            MethodRunManager.CycleStarted -= MethodRunManager_CycleStarted;
            MethodRunManager.CycleReady -= MethodRunManager_CycleReady;
            MethodRunManager.CycleEventAdded -= MethodRunManager_CycleEventAdded;
            MethodRunManager.CurveStarted -= MethodRunManager_CurveStarted;
            MethodRunManager.CurveDataAdded -= MethodRunManager_CurveDataAdded;
            MethodRunManager.CurveInjectionStarted -= MethodRunManager_CurveInjectionStarted;
            MethodRunManager.CurveInjectionDataAdded -= MethodRunManager_CurveInjectionDataAdded;
            MethodRunManager.CurveInjectionReady -= MethodRunManager_CurveInjectionReady;
            MethodRunManager.ReportPointAdded -= MethodRunManager_ReportPointAdded;
            MethodRunManager.CurveReady -= MethodRunManager_CurveReady;
            MethodRunManager.CurveDipWarningsReady -= MethodRunManagerCurveDipWarningsReady;
            MethodRunManager.CurveTimeCorrectionsReady -= MethodRunManager_CurveTimeCorrectionsReady;
            MethodRunManager.Notified -= MethodRunManager_Notified;
            MethodRunManager.StatusMessage -= MethodRunManager_StatusMessage;
            MethodRunManager.CallbackStarted -= MethodRunManager_CallbackStarted;
            MethodRunManager.SimulatorUpdateChipInfo -= MethodRunManager_SimulatorUpdateChipInfo;
            MethodRunManager.AllEventsReceivedHandshake -= MethodRunManager_AllEventsReceivedHandshake;
            MethodRunManager.UnhandledException -= MethodRunManager_UnhandledException;

            _hotelHandler.PauseStateChanged -= _hotelHandler_PauseStateChanged;
            _hotelHandler.ChangingTray -= _hotelHandler_ChangingTray;

            _waitForTemperatureDetector.StartWaiting -= _waitForTemperatureDetector_StartWaiting;
            _waitForTemperatureDetector.ReadyWaiting -= _waitForTemperatureDetector_ReadyWaiting;
        }

        /// <summary>
        /// Signals the handshake wait handle carried by the event args, so the method run side
        /// waiting for confirmation that all cycle events were received can continue.
        /// </summary>
        private void MethodRunManager_AllEventsReceivedHandshake(object sender, CycleDataHandshakeEventArgs e)
        {
            e.DataReceivedEvent.Set();
        }

        /// <summary>
        /// Method RunManager manager_ unhandled exception.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void MethodRunManager_UnhandledException(object sender, System.UnhandledExceptionEventArgs args)
        {
            // Logging and forwarding are wrapped in a catch so a failure while reporting an
            // exception from the method run does not raise a new one from this event handler. A
            // non-Exception object becomes a null Exception here.
            try
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug("MethodRunManager_UnhandledException: Run data:" + args.ExceptionObject?.ToString());
                }

                Exception = args.ExceptionObject as Exception;
                ExceptionManager.Instance.LogException(Exception);
                Logger.Error(Exception);
                UnhandledException?.Invoke(this, new Control.Interfaces.EventArgsInstrument.UnhandledExceptionEventArgs(args.ExceptionObject as Exception));
            }
            catch (Exception exception)
            {
                ExceptionManager.Instance.LogException(exception);
            }
        }

        private void _hotelHandler_PauseStateChanged(object sender, EventArguments.PauseStateChangedEventArgs e)
        {
            OnPauseStateChanged(e.Paused);
        }

        /// <summary>
        /// Records whether the hotel is busy changing a tray, then pushes an update so listeners
        /// can read the new abort availability.
        /// </summary>
        private void _hotelHandler_ChangingTray(object sender, EventArguments.ChangingTrayEventArgs e)
        {
            _isHotelBusy = e.IsBusy;
            OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);
        }

        private void _waitForTemperatureDetector_ReadyWaiting(object sender, EventArgs e)
        {
            OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);
        }

        private void _waitForTemperatureDetector_StartWaiting(object sender, EventArgs e)
        {
            OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);
        }

        /// <summary>
        /// MethodRunManager_BurstNotification initiates the waiting of update the MDL-methods.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event arguments.
        /// </param>
        private void MethodRunManager_BurstNotification(object sender, BurstNotificationEventArgs e)
        {
            // Started and Ready bursts are mapped to the method burst reasons; any reason other
            // than Started is reported as Ready.
            MethodBurstNotification?.Invoke(this,
                new MethodBurstNotificationEventArgs(e.Reason == Control.MethodRun.EventArgs.BurstReason.Started ? MethodBurstReason.Started : MethodBurstReason.Ready));

            // At the end of a burst, client updates are paused until a receiver confirms, and the
            // handshake handler is handed out in the event so a subscriber can give that
            // confirmation.
            if (e.Reason == Control.MethodRun.EventArgs.BurstReason.Ready)
            {
                _dataReceivedHandshakeHandler.PauseUpdatesUntilReceiveConfirmation();
                MethodDataReceivedHandshake?.Invoke(this, new MethodDataReceivedHandshakeEventArgs(_dataReceivedHandshakeHandler));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void MethodRunManager_RunStarted(object sender, RunStartedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_RunStarted: Run data:" + args.IsResultDataGenerated().ToString());
            }
            // Subscribers receive the trace notification collections of both adapters, whether the
            // method has stoppable injections, and -1 as the last argument.
            MethodRunStarted?.Invoke(this, new MethodRunStartedEventArgs(this, args.ClientMethodData as Run, args.IsResultDataGenerated(), _mainTraceAdapter.MethodRunTraceItemNotificationCollection, _cycleTraceAdapter.MethodRunTraceItemNotificationCollection, args.Method, _methodHandler.HasStoppableInjections(args.Method), -1));

            Run run = args.ClientMethodData as Run;
            InternalState = InstrumentActivityState.Running;

            // The run is marked Running, an update is raised, creation and modification times are
            // set to now, the modifying user is copied from the creating user, and the run is
            // saved when saving is enabled.
            if (run != null)
            {
                run.State = RunState.Running;

                this.OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);
                run.CreateDate = DateTimeOffset.Now;
                run.ModifiedDate = DateTimeOffset.Now;
                run.ModifiedBySolratoUser = run.CreatedBySolratoUser;

                if (SaveRun)
                {
                    RunService.Save();
                }
            }

            // Resets the shared temporary curve id counter so each run starts its placeholder ids
            // at -2.
            _temporaryCurveId = -1;
        }

        private void MethodRunManager_RuntimeEstimateUpdate(object sender, RuntimeEstimateUpdateEventArgs e)
        {
            // The pause callback is re-registered on each estimate update before new progress data
            // is passed, so the feeder always has it when it needs to pause.
            if (_updateEstimatesFeeder != null)
            {
                _updateEstimatesFeeder.SetPauseUpdateProcedure(PauseProgressUpdateProcedure);

                _updateEstimatesFeeder.UpdateProgressData(e.EstimatedReadyTime, e.ValidUntilTime, e.RemainingSecondsTo);
            }
        }

        private void PauseProgressUpdateProcedure(object activityObject, TimeSpan remainingTime, TimeSpan totalTime)
        {
            EstimatedRuntime = remainingTime;
        }

        private void MethodRunManager_RunDataAdded(object sender, RunDataEventArgs args)
        {
            Run run = args.ClientMethodData as Run;
            if (run == null)
            {
                return;
            }

            MetadataItem valuePair = args.Metadata;

            // The running buffer is not stored as run metadata: it is written to the run under a
            // lock and handed to the buffer name handler, and no MethodRunDataAdded event is
            // raised for it.
            if (valuePair.Name.Equals("RunningBuffer", StringComparison.OrdinalIgnoreCase))
            {
                lock (run)
                {
                    run.RunningBuffer = args.RunningBuffer;
                }

                _methodHandler.BufferNameHandler.IsRunningBufferDefinedInThisRun = true;
                _methodHandler.BufferNameHandler.RunningBufferName = args.RunningBuffer;
                return;
            }

            // Values are stored as strings with a type tag. Numbers use the invariant culture, so
            // 0.5 is stored as "0.5" regardless of the machine's decimal separator; text values
            // are stored as given.
            RunMetaData item = new RunMetaData { Key = valuePair.Name };

            // It could be "double" or "string". In DB we always store a string. Other axis are defined as enum "float"
            // or "string". So we can assume that meta value are defined like that also.
            if (valuePair.DataType == MetadataType.Text)
            {
                item.ValueType = (byte)MetadataType.Text;
                item.Value = valuePair.TextValue;
            }
            else
            {
                item.ValueType = (byte)MetadataType.Number;
                item.Value = valuePair.NumericValue.ToString(CultureInfo.InvariantCulture);
            }
            // The item is added, and linked to the run and its id, under a lock on the metadata
            // collection, since these handlers may run while other code reads the run.
            lock (run.RunMetaDataCollection)
            {
                run.RunMetaDataCollection.Add(item);
                item.Run = run;
                item.RunId = run.RunId;
            }

            MethodRunDataAdded?.Invoke(this, new MethodRunDataAddedEventArgs(run, item));
        }

        private void MethodRunManager_CycleStarted(object sender, CycleStartedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CycleStarted");
            }

            // A new cycle restarts the injection count used to flag the first curve reaching each
            // injection number.
            _injectPulseCount = 0;
            Run run = args.ClientMethodData as Run;

            // The cycle number is cast to short, and the title is built from it, for example
            // "Cycle 3". The cycle starts in the running state until CycleReady clears it.
            Cycle cycle = new Cycle
            {
                CycleNumber = (short)args.CycleNumber,
                Title = "Cycle " + args.CycleNumber.ToString(CultureInfo.InvariantCulture),
                IsRunning = true,
                StepName = args.StepName,
                Temperature = args.Temperature,
                StepPurpose = MethodRunToDataAccessLayer.ConvertStepPurposeType(args.StepPurpose),
                Locked = args.IsLocked
            };

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CycleStarted: Cycle Id:" + cycle.CycleNumber.ToString(CultureInfo.InvariantCulture));
            }

            foreach (MetadataItem keyValuePair in args.Metadata)
            {
                CycleMetaData item = new CycleMetaData { Key = keyValuePair.Name };

                // It could be "double" or "string". In DB we always store a string. In MetaData.cs we assume that it is a
                // double. That makes down below comparing faster.
                if (keyValuePair.DataType == MetadataType.Text)
                {
                    item.ValueType = (byte)MetadataType.Text;
                    item.Value = keyValuePair.TextValue;
                }
                else
                {
                    item.ValueType = (byte)MetadataType.Number;
                    item.Value = keyValuePair.NumericValue.ToString(CultureInfo.InvariantCulture);
                }
                cycle.CycleMetaDataCollection.Add(item);
            }

            // Without a run the cycle is built but neither attached nor stored in ClientCycleData,
            // so later curve and cycle events for it carry no Cycle and skip their work.
            if (run != null)
            {
                lock (run.Cycles)
                {
                    run.Cycles.Add(cycle);
                    cycle.Run = run;
                }
                args.ClientCycleData = cycle;
                MethodCycleStarted?.Invoke(this, new MethodCycleStartedEventArgs(Name, run, cycle));
            }
        }

        private void MethodRunManager_CycleEventAdded(object sender, CycleEventAddedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CycleEvent");
            }
            Cycle cycle = args.ClientCycleData as Cycle;
            // All events are converted and added to the cycle under one lock, and the event raised
            // afterwards carries only the items from this batch, not the whole cycle history.
            List<DAL.Entity.Models.CycleEvent> list = new List<DAL.Entity.Models.CycleEvent>();
            if (cycle != null)
            {
                lock (cycle.CycleEvents)
                {
                    foreach (var @event in args.Events)
                    {
                        DAL.Entity.Models.CycleEvent item = new DAL.Entity.Models.CycleEvent
                        {
                            EventTime = @event.TimeInMilliseconds,
                            EventId = (short)@event.EventId,
                            EventParameters = @event.Parameters
                        };
                        cycle.CycleEvents.Add(item);
                        item.Cycle = cycle;
                        list.Add(item);
                    }
                }

                MethodCycleEventsAdded?.Invoke(this, new MethodCycleEventEventArgs(cycle, list));
            }
        }

        /// <summary>
        /// The method run manager_ curve started.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Yet to refactor this class.")]
        private void MethodRunManager_CurveStarted(object sender, CurveStartedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CurveStarted");
            }
            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;

            // the Curve object Ids are a combination of the CycleId
            // and channelIndex so that they have to be unique in the run.
            // this is not possible now since the curve itself does not
            // exist yet, but in MethodRunManager_CurveDataAdded every
            // time there is new data, it will pick up then. We can 
            // give here temporary Ids which are replace before we insert
            // these objects into the database
            _temporaryCurveId--;

            // Integer-scaled data is tagged with the int type name and everything else with float;
            // the precision scale factor is kept as a byte.
            Curve curve = new Curve
            {
                CurveId = _temporaryCurveId,
                CurveType = (CurveType)(short)args.CurveType,
                CurveName = args.Name,
                DiodeRow = (short)args.DiodeRow,
                YType = args.YPrecision == DataPrecision.FixedPointInteger ? typeof(int).FullName : typeof(float).FullName,
                YScale = (byte)args.YPrecisionScaleFactor,
                IsUsed = args.IsUsed
            };

            // Check if we got a new type for the x-axes, and create a new if needed...
            AxisTypeList = AxisTypeList ?? new List<Axistype>();
            // Axis types are shared by name and unit. A pair not in the list gets a new sequential
            // GUID and is appended, so later curves with the same pair reuse it and only one new
            // axis type exists per pair.
            Axistype existingAxis = AxisTypeList.FirstOrDefault(x => x.Type == args.XAxis.Name && x.Unit == args.XAxis.Unit);
            if (existingAxis != null)
            {
                curve.AxisTypeX = existingAxis;
            }
            else
            {
                Axistype newaxis = new Axistype
                {
                    Axistypeid = SequentialGuidGenerator.NewSequentialGuid(),
                    Type = args.XAxis.Name,
                    Unit = args.XAxis.Unit
                };
                AxisTypeList.Add(newaxis);
                curve.AxisTypeX = newaxis;
            }

            // Check if we got a new type for the y-axes, and create a new if needed...
            Axistype yexisistingAxis = AxisTypeList.FirstOrDefault(y => y.Type == args.YAxis.Name && y.Unit == args.YAxis.Unit);

            if (yexisistingAxis != null)
            {
                curve.AxisTypeY = yexisistingAxis;
            }
            else
            {
                Axistype newaxis = new Axistype
                {
                    Axistypeid = SequentialGuidGenerator.NewSequentialGuid(),
                    Type = args.YAxis.Name,
                    Unit = args.YAxis.Unit
                };
                AxisTypeList.Add(newaxis);
                curve.AxisTypeY = newaxis;
            }

            // Curves that are not XY curves store their x axis as a single delta and offset entry
            // at index 0 instead of explicit x values.
            if (!args.IsXYCurve)
            {
                XDeltaValue xvalue = new XDeltaValue
                {
                    Index = 0,
                    DeltaValue = (decimal)(args.XDelta),
                    Offset = (decimal)args.XOffset
                };
                curve.XDeltaValues.Add(xvalue);
            }

            if (args.IsFlowCellDefined())
            {
                // A curve with a flow cell but no channel uses channel 0. The spot is looked up on
                // the activity's Run chip; no chip or no matching spot leaves the curve without a
                // spot.
                int channel = args.IsChannelDefined() ? args.Channel : 0;
                Spot spot = Run.Chip?.ChipSpots?.Select(x => x.Spot).FirstOrDefault(s => s.FlowCell == args.FlowCell && s.FlowChannel == channel);
                if (spot != null)
                {
                    curve.Spot = spot;
                }
            }
            else
            {
                // Reference curve is not flow cell and channel defined
                // Prepare for generating flow cell mapping for divide 
                // subtraction

                object data = args.ReferenceSubtractedCurve?.SourceCurveData;
                // A reference-subtracted curve takes the spot of its source curve. When the
                // reference curve also has a spot and a cycle exists, a source-to-reference flow
                // cell mapping is added to the cycle, but only if that exact pair is not already
                // mapped, so each pair appears once per cycle.
                if (data is Curve sourceCurve && sourceCurve.Spot != null)
                {
                    curve.Spot = sourceCurve.Spot;

                    data = args.ReferenceSubtractedCurve?.SubtractedCurveData;

                    if (data is Curve referenceCurve && referenceCurve.Spot != null && cycle != null)
                    {
                        if (!cycle.ReferenceFlowCellMappings.Any(x =>
                            x.UsedFlowCell == sourceCurve.Spot.FlowCell &&
                            x.ReferenceFlowCell == referenceCurve.Spot.FlowCell))
                        {
                            cycle.ReferenceFlowCellMappings.Add(new ReferenceFlowCellMapping
                            {
                                ReferenceFlowCell = referenceCurve.Spot.FlowCell,
                                UsedFlowCell = sourceCurve.Spot.FlowCell
                            });
                        }
                    }
                }
            }

            // The first curve of the cycle contains most of the cycle level information
            foreach (MetadataItem keyValuePair in args.Metadata)
            {
                CurveMetaData item = new CurveMetaData { Key = keyValuePair.Name };

                // It could be "double" or "string". In DB we always store a string. In MetaData.cs we assume that it is a
                // double. That makes down below comparing faster.
                if (keyValuePair.DataType == MetadataType.Text)
                {
                    item.ValueType = (byte)MetadataType.Text;
                    item.Value = keyValuePair.TextValue;
                }
                else
                {
                    item.ValueType = (byte)MetadataType.Number;
                    item.Value = keyValuePair.NumericValue.ToString(CultureInfo.InvariantCulture);
                }
                curve.CurveMetaDataCollection.Add(item);
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CurveStarted: Curve Name:" + curve.CurveName);
            }

            // Without a cycle the curve is not attached or stored in ClientCurveData, and later
            // data, report point and injection events for it find no curve and do nothing.
            if (cycle != null)
            {
                lock (cycle.Curves)
                {
                    cycle.Curves.Add(curve);
                    curve.Cycle = cycle;
                }
                args.ClientCurveData = curve;

                MethodCurveStarted?.Invoke(this, new MethodCurveStartedEventArgs(run, cycle, curve));
            }
        }

        /// <summary>
        /// Method run managerr_ dip ready.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="args">dip data.</param>
        private void MethodRunManager_DipReady(object sender, DipReadyEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_DipReady");
            }
            Run run = args.ClientMethodData as Run;
            if (run == null)
            {
                return;
            }
            Chip chip = run.Chip;

            // A detector read gets a new sequential GUID, a cycle time of 0 when none is given,
            // and its run location cast from the method-run value through int to byte.
            DetectorRead detectorRead = new DetectorRead
            {
                Chip = chip,
                CreateDate = args.CreateDate,
                Cycle = args.Cycle,
                CycleTime = args.CycleTime ?? 0,
                Id = SequentialGuidGenerator.NewSequentialGuid(),
                Name = args.Name,
                RunLocation = (RunLocation)(byte)(int)args.RunLocation
            };

            foreach (Control.MethodRun.DataProcessing.Dip dip in args.Dips)
            {
                // Create the dip
                DAL.Entity.Models.Dip dataDip = new DAL.Entity.Models.Dip
                {
                    DiodeRow = (short)dip.DiodeRow,
                    Normalized = dip.IsNormalized,
                    YValuesInteger = dip.DiodeValues.ToArray()
                };

                // We need to make a Flow cell and channel to the main chip.
                if (dip.FlowCell != null)
                {
                    // A dip is tied to a chip spot only when both flow cell and flow channel are
                    // known and a matching spot exists on the activity's Run chip; otherwise it is
                    // stored without a spot.
                    if (dip.FlowChannel != null)
                    {
                        Spot spot = Run.Chip?.ChipSpots?.Select(x => x.Spot).FirstOrDefault(
                            s => s.FlowCell == dip.FlowCell && s.FlowChannel == dip.FlowChannel);
                        if (spot != null)
                        {
                            dataDip.Spot = spot;
                        }
                    }
                }
                detectorRead.Dips.Add(dataDip);
            }
            run.DetectorReads.Add(detectorRead);
        }

        /// <summary>
        /// The method run manager_ curve data added.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CurveDataAdded(object sender, CurveDataAddedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CurveDataAdded");
            }

            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;
            Curve curve = args.ClientCurveData as Curve;

            if (Logger.IsDebugEnabled && curve != null)
            {
                Logger.Debug("MethodRunManager_CurveDataAdded Curve Id: " + curve.CurveName);
            }

            if (curve != null)
            {
                // Add the values to the curve
                lock (curve)
                {
                    curve.YvalueList.AddRange(args.YValues);
                    curve.XvalueList.AddRange(args.XValues);
                    if (args.DipWarningsValues != null)
                    {
                        curve.DipWarningList.AddRange(args.DipWarningsValues);
                    }

                    MethodCurveDataAdded?.Invoke(this, new MethodCurveDataAddedEventArgs(run, cycle, curve,
                        args.YValues, args.XValues, args.DipWarningsValues));
                }
            }
        }

        /// <summary>
        /// The method run manager_ report point added.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_ReportPointAdded(object sender, ReportPointAddedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_ReportPointAdded");
            }

            Curve curve = args.ClientCurveData as Curve;
            // Each calculated statistic that is null or NaN is stored as 0, for example a NaN
            // slope over a flat window becomes 0; absolute and relative response are copied as
            // given.
            ReportPoint reportPoint = new ReportPoint
            {
                Time = args.Time,
                Window = args.Window,
                BaseLine = args.IsBaseline,
                AbsoluteResponse = args.CalculatedValues.AbsoluteResponse,
                Slope = args.CalculatedValues.Slope != null && !double.IsNaN((double)args.CalculatedValues.Slope) ? args.CalculatedValues.Slope : 0,
                SD = args.CalculatedValues.StandardDeviation != null && !double.IsNaN((double)args.CalculatedValues.StandardDeviation) ? args.CalculatedValues.StandardDeviation : 0,
                Lrsd = args.CalculatedValues.LinearRegressionStandardDeviation != null && !double.IsNaN((double)args.CalculatedValues.LinearRegressionStandardDeviation) ? args.CalculatedValues.LinearRegressionStandardDeviation : 0,
                MinValue = args.CalculatedValues.MinValue != null && !double.IsNaN((double)args.CalculatedValues.MinValue) ? args.CalculatedValues.MinValue : 0,
                MaxValue = args.CalculatedValues.MaxValue != null && !double.IsNaN((double)args.CalculatedValues.MaxValue) ? args.CalculatedValues.MaxValue : 0,
                MeanValue = args.CalculatedValues.MeanValue != null && !double.IsNaN((double)args.CalculatedValues.MeanValue) ? args.CalculatedValues.MeanValue : 0,
                RelativeResponse = args.RelativeResponse,
                Name = args.Id
            };

            if (curve != null)
            {
                lock (curve)
                {
                    curve.ReportPoints.Add(reportPoint);
                    reportPoint.Curve = curve;
                }
                MethodReportPointAdded?.Invoke(this, new MethodReportPointAddedEventArgs(curve, reportPoint, args.Location));
            }
        }

        /// <summary>
        /// The method run manager_ curve ready.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CurveReady(object sender, CurveReadyEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CurveReady");
            }

            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;
            Curve curve = args.ClientCurveData as Curve;
            if (curve != null)
            {
                curve.WarningType = MethodRunToDataAccessLayer.ConvertWarningType(args.Warnings);
            }
            if (Logger.IsDebugEnabled && curve != null)
            {
                Logger.Debug("MethodRunManager_CurveReady Curve Id: " + curve.CurveName);
            }

            MethodCurveReady?.Invoke(this, new MethodCurveReadyEventArgs(run, cycle, curve));
        }

        /// <summary>
        /// Manages the method run manager curve dip warnings ready.
        /// </summary>
        /// <param name="sender">
        /// The sender object.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManagerCurveDipWarningsReady(object sender, CurveDipWarningsReadyEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManagerCurveDipWarningsReady");
            }

            Curve curve = args.ClientCurveData as Curve;

            // Indexes and Warnings are read as parallel arrays up to Count, pairing the index at
            // position i with the flag at position i. Items are only stored when the curve exists.
            for (int index = 0; index < args.Count; index++)
            {
                DipWarning item = new DipWarning { Index = args.Indexes[index], Flag = args.Warnings[index] };
                if (curve != null)
                {
                    lock (curve)
                    {
                        curve.DipWarnings.Add(item);
                        item.Curve = curve;
                    }
                }
            }
        }

        /// <summary>
        /// The method run manager_ curve time corrections ready.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CurveTimeCorrectionsReady(object sender, CurveTimeCorrectionsReadyEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CurveTimeCorrectionsReady");
            }
            Curve curve = args.ClientCurveData as Curve;
            if (curve != null)
            {
                lock (curve.TimeCorrections)
                {
                    // Each time correction is copied with its correction converted to decimal and
                    // linked back to the curve under a lock on the curve's correction list.
                    foreach (Control.MethodRun.DataProcessing.TimeCorrection item in args.TimeCorrections)
                    {
                        DAL.Entity.Models.TimeCorrection timeCorrectionEntity = new DAL.Entity.Models.TimeCorrection
                        {
                            FromTime = item.FromTime,
                            Correction = (decimal)item.Correction
                        };
                        curve.TimeCorrections.Add(timeCorrectionEntity);
                        timeCorrectionEntity.Curve = curve;
                    }
                }
            }
        }

        /// <summary>
        /// The method run manager_ curve injection started.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CurveInjectionStarted(object sender, CurveInjectionDataEventArgs args)
        {
            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;
            Curve curve = args.ClientCurveData as Curve;

            InjectData injectData = new InjectData
            {
                Index = args.InjectionData.InjectionCommandIndex,
                Flow = args.InjectionData.Flow,
                StartTime = args.InjectionData.StartTime,
                Position = args.InjectionData.Position,
                InjectType = MethodRunToDataAccessLayer.ConvertInjectType(args.InjectionData.InjectType),
                Solution = args.InjectionData.Solution,
                Concentration = args.InjectionData.Concentration,
                ConcentrationUnit = MethodRunToDataAccessLayer.ConvertConcentrationUnitType(args.InjectionData.ConcentrationUnit),
                ConcentrationLocked = args.InjectionData.IsConcentrationLocked,
                ConcentrationUsed = args.InjectionData.IsConcentrationUsed,
                DilutionFactor = args.InjectionData.Dilution,
                DilutionFactorLocked = args.InjectionData.IsDilutionLocked,
                DilutionFactorUsed = args.InjectionData.IsDilutionUsed,
                DissociationTime = (short?)args.InjectionData.DissociationTime,
                MolecularWeight = args.InjectionData.MolecularWeight,
                MixSolution = args.InjectionData.MixSolution,
                MixSolutionLocked = args.InjectionData.IsMixSolutionLocked,
                MixFraction = (short?)args.InjectionData.MixFraction
            };

            // The meta values are NOT sent at the end of injection, this is a oneshot thing!
            foreach (MetadataItem keyValuePair in (MetadataCollection)args.InjectionData)
            {
                InjectMetaData item = new InjectMetaData { Key = keyValuePair.Name, ValueLocked = keyValuePair.IsLocked };

                // It could be "double" or "string". In DB we always store a string. In MetaData.cs we assume that it is a
                // double. That makes down below comparing faster.
                if (keyValuePair.DataType == MetadataType.Text)
                {
                    item.ValueType = (byte)MetadataType.Text;
                    if (!keyValuePair.IsNull)
                    {
                        item.Value = keyValuePair.TextValue;
                    }
                }
                else
                {
                    item.ValueType = (byte)MetadataType.Number;
                    if (!keyValuePair.IsNull)
                    {
                        item.Value = keyValuePair.NumericValue.ToString(CultureInfo.InvariantCulture);
                    }
                }
                injectData.InjectMetaDataCollection.Add(item);
            }

            if (curve != null)
            {
                bool inlineInjectionPushZBFix = false;
                lock (curve)
                {
                    curve.InjectDataCollection.Add(injectData);
                    injectData.Curve = curve;

                    // The flag is true only for the first curve in the cycle to reach a new
                    // injection count. For example, with two curves each getting their first
                    // injection, the first curve makes the count 1 > 0 and is flagged, while the
                    // second gives 1, which is not greater than 1, and is not.
                    if (curve.InjectDataCollection.Count > this._injectPulseCount)
                    {
                        this._injectPulseCount = curve.InjectDataCollection.Count;

                        inlineInjectionPushZBFix = true;
                    }
                }
                // Storing the entity here lets the following data-added and ready events for this
                // injection find and update it.
                args.ClientInjectionData = injectData;

                MethodInjectionDataStarted?.Invoke(this,
                    new MethodInjectionDataEventArgs(Name, run, cycle, curve, injectData, inlineInjectionPushZBFix));
            }
        }

        /// <summary>
        /// The method run manager_ curve injection data added.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CurveInjectionDataAdded(object sender, CurveInjectionDataEventArgs args)
        {
            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;
            Curve curve = args.ClientCurveData as Curve;
            InjectData data = args.ClientInjectionData as InjectData;

            // Without an injection entity from the start event nothing is updated or raised;
            // otherwise only the stop time changes on intermediate updates.
            if (data == null)
            {
                return;
            }

            lock (data)
            {
                data.StopTime = args.InjectionData.StopTime;
            }

            MethodInjectionDataAdded?.Invoke(this,
                new MethodInjectionDataEventArgs(Name, run, cycle, curve, data, false));
        }

        /// <summary>
        /// The method run manager_ curve injection ready.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CurveInjectionReady(object sender, CurveInjectionDataEventArgs args)
        {
            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;
            Curve curve = args.ClientCurveData as Curve;
            InjectData data = args.ClientInjectionData as InjectData;
            if (data == null)
            {
                return;
            }

            // At the end of an injection the final values reported by the instrument overwrite
            // those captured at its start, under a lock on the injection entity.
            lock (data)
            {
                data.DissociationEndTime = args.InjectionData.DissociationEndTime;
                data.StopTime = args.InjectionData.StopTime;
                data.ReadyTime = args.InjectionData.ReadyTime;
                data.Concentration = args.InjectionData.Concentration;
                data.ConcentrationUnit = MethodRunToDataAccessLayer.ConvertConcentrationUnitType(args.InjectionData.ConcentrationUnit);
                data.ConcentrationLocked = args.InjectionData.IsConcentrationLocked;
                data.ConcentrationUsed = args.InjectionData.IsConcentrationUsed;
                data.DilutionFactor = args.InjectionData.Dilution;
                data.DilutionFactorLocked = args.InjectionData.IsDilutionLocked;
                data.DilutionFactorUsed = args.InjectionData.IsDilutionUsed;
                data.MixSolution = args.InjectionData.MixSolution;
                data.MixSolutionLocked = args.InjectionData.IsMixSolutionLocked;
                data.MolecularWeight = args.InjectionData.MolecularWeight;
                data.MolecularWeightLocked = args.InjectionData.IsMolecularWeightLocked;
                data.MolecularWeightUsed = args.InjectionData.IsMolecularWeightUsed;
                data.PlateIdentity = args.InjectionData.PlateId;
                data.ControlType = MethodRunToDataAccessLayer.ConvertInjectionControlType(args.InjectionData.ControlType);
                data.ControlTypeLocked = args.InjectionData.IsControlTypeLocked;
                data.Solution = args.InjectionData.Solution;
                data.SolutionLocked = args.InjectionData.IsSolutionLocked;
                data.PauseResumeStopped = args.InjectionData.IsPausedResumedOrStopped;
                data.WarningType = MethodRunToDataAccessLayer.ConvertWarningType(args.InjectionData.Warnings);
                data.MixFraction = (short?)args.InjectionData.MixFraction;
                data.ContactTime = (short?)args.InjectionData.ContactTime;
                data.DissociationTime = (short?)args.InjectionData.DissociationTime;
            }

            MethodInjectionDataReady?.Invoke(this,
                new MethodInjectionDataEventArgs(Name, run, cycle, curve, data, false));
        }

        /// <summary>
        /// The method run manager_ cycle ready.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void MethodRunManager_CycleReady(object sender, CycleReadyEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CycleReady");
            }

            Run run = args.ClientMethodData as Run;
            Cycle cycle = args.ClientCycleData as Cycle;

            if (cycle == null)
            {
                return;
            }

            // The cycle stops running and its curves are prepared for saving under a lock on the
            // cycle. A preparation failure is logged and rethrown, so the save, the processor call
            // and the ready event are skipped for that cycle.
            lock (cycle)
            {
                cycle.IsRunning = false;
                try
                {
                    PrepareCurvesForSaving.PrepareForSave(cycle);
                }
                catch (Exception exception)
                {
                    ExceptionManager.Instance.LogException(exception);
                    throw;
                }
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_CycleReady Cycle Id: " + cycle.CycleNumber.ToString(CultureInfo.CurrentCulture));
            }

            // After a successful save the run's restore file is deleted, as the database now holds
            // the data. A failed save is logged and, when saving is enabled, the run is written to
            // a restore file instead; the processor and subscribers are notified in both cases.
            try
            {
                if (SaveRun)
                {
                    RunService.Save();

                    if (run != null)
                    {
                        RestoreService.DeleteFile(run.RunId);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionManager.Instance.LogException(exception);
                if (SaveRun)
                {
                    SaveUnsavedDataToFile(run, RunService);
                }
            }

            _processor.CycleFinished(run, cycle);
            MethodCycleReady?.Invoke(this, new MethodCycleReadyEventArgs(Name, run, cycle));
        }

        /// <summary>
        /// The method run manager_ run ready.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void MethodRunManager_RunReady(object sender, RunReadyEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_RunReady Exitcode: " + args.ExitCode.ToString());
            }

            // The state starts as Running and is replaced once the exit code has been examined;
            // the finally block always writes it to both states, even when the method returns
            // early because there is no run.
            InstrumentActivityState finalActivityState = InstrumentActivityState.Running;
            try
            {
                Run run = args.ClientMethodData as Run;
                if (run == null)
                {
                    return;
                }

                // Custom callback commands get up to 30 seconds to finish before the run's stop
                // time and exit code are recorded.
                WaitForPendingCallbackCommands();

                run.StopDate = DateTimeOffset.Now;
                run.ModifiedDate = DateTimeOffset.Now;
                run.ExitCode = args.ExitCode.ToString();
                // Recorded MDL is appended to the run's used MDL rather than replacing it.
                if (args.RecordedMdl.Length > 0)
                {
                    run.UsedMdl += args.RecordedMdl;
                }
                _exitCodeFromMethod = args.ExitCode;
                if (args.ExitCode.IsAborted || args.Aborted || args.ExitCode.IsError)
                {
                    // An aborted exit code that does not already report a lost connection, when no
                    // abort was requested, is checked against the instrument; if the connection
                    // proves lost, the event args are rebuilt with ConnectionLostError so the
                    // error below reflects it.
                    if (args.ExitCode.IsAborted && args.ExitCode.IsConnectionLost == false)
                    {
                        if (!args.Aborted && CheckIfConnectionWasLost())
                        {
                            // overwrite the exit code
                            args = new RunReadyEventArgs(args.Method, args.ClientMethodData, ExitCode.ConnectionLostError, args.RunException, args.Aborted);
                        }
                    }
                    Error = new InstrumentActivityError(args.ExitCode);
                    run.ErrorDescription = Error.CreateErrorMessage();
                    // A requested abort, or an aborted exit code without a lost connection, marks
                    // the run Aborted and the activity Aborting. An error or offline exit code
                    // marks both as failed and logs the exit code, error message and run
                    // exception, whose message becomes the run's error description.
                    if (args.Aborted || (args.ExitCode.IsAborted && !args.ExitCode.IsConnectionLost))
                    {
                        run.State = RunState.Aborted;
                        finalActivityState = InstrumentActivityState.Aborting;
                        Logger.Info("StartMethodActivity Aborted");
                    }
                    else if (args.ExitCode.IsError || args.ExitCode.IsOffline)
                    {
                        run.State = RunState.Failed;
                        finalActivityState = InstrumentActivityState.Failed;
                        Logger.Error("StartMethodActivity Exitcode: " + args.ExitCode.ToString());
                        if (args.ErrorMessage != null)
                        {
                            Logger.Error("Error Message: " + args.ErrorMessage);
                        }
                        if (args.RunException != null)
                        {
                            Exception = args.RunException;
                            run.ErrorDescription = args.RunException.Message;
                            Logger.Error("Run Exception: " + args.RunException?.ToString());
                        }
                        Logger.Error(Error.CreateErrorMessage());
                    }
                }
                else
                {
                    // A clean end marks the run Ready, and the activity Stopped if Stop was
                    // called, Ready otherwise.
                    run.State = RunState.Ready;
                    finalActivityState = Stopped ? InstrumentActivityState.Stopped : InstrumentActivityState.Ready;
                }

                OnInstrumentActivityUpdate(InstrumentActivityUpdateReason.None);

                // The processor runs before subscribers are notified and before the final save;
                // when it reports that it changed the chip, the chip handler reloads the current
                // chip after saving.
                var returnDataAccessRun = _processor.RunFinished(run);
                MethodRunReady?.Invoke(this, new MethodRunReadyEventArgs(run, new InstrumentExitCode(args.ExitCode), RequestId));

                if (SaveRun)
                {
                    RunService.Save();
                }

                if (returnDataAccessRun == StartMethodActivityProcessorState.ChipUpdated)
                {
                    _moduleHandlerManager.GetModuleHandler<ChipHandler>().RefreshCurrentChip();
                }
            }
            catch (DatabaseLostConnectionException)
            {
                SaveDataOnException(args.ClientMethodData as Run);
            }
            catch (Exception exception)
            {
                finalActivityState = InstrumentActivityState.Failed;

                Exception = exception;
                Error = new InstrumentActivityError(RunTimeError.CreateExitCode(InstrumentManagerExitCode.UnknownExceptionWhileFinishingMethod));
                ExceptionManager.Instance.LogException(exception);

                if (exception.InnerException != null)
                {
                    ExceptionManager.Instance.LogException(exception.InnerException);
                }

                SaveDataOnException(args.ClientMethodData as Run);
            }
            finally
            {
                // Whatever happened, the buffer flag is cleared, both states get the final value,
                // a failure resets after the instrument error, the dispatcher is shut down so
                // MainThreadProcedure continues, and the manager and its handlers are released.
                _methodHandler.BufferNameHandler.IsRunningBufferDefinedInThisRun = false;
                InternalState = finalActivityState;
                State = finalActivityState;
                if (finalActivityState == InstrumentActivityState.Failed)
                {
                    ResetAfterInstrumentError();
                }

                _threadDispatcher?.BeginInvokeShutdown(DispatcherPriority.Background);

                DisposeMethodRunManager();
            }
        }

        /// <summary>
        /// Sends a short wait-and-echo command with a 5000 ms timeout. A timeout or offline result
        /// counts as a lost connection. An aborted result counts only when this activity was not
        /// itself aborting or stopping, since then the abort came from elsewhere. A successful
        /// reply or any other failure returns false.
        /// </summary>
        private bool CheckIfConnectionWasLost()
        {
            using (var inst = new InstrumentRun(Address))
            {
                ExitCode exitCode;
                string response;
                if (!inst.TryRunCommand("WAIT -i 1\nECHO online", (int)TimeSpan.FromSeconds(5).TotalMilliseconds, out exitCode, out response))
                {
                    if (exitCode.IsTimeout || exitCode.IsOffline)
                    {
                        return true;
                    }

                    if (exitCode.IsAborted)
                    {
                        return InternalState != InstrumentActivityState.Aborting && InternalState != InstrumentActivityState.Stopping;
                    }
                }
            }

            return false;
        }

        /// <summary> Wait for pending callback commands. </summary>
        private void WaitForPendingCallbackCommands()
        {
            if (_callbackManager == null)
            {
                return;
            }

            // The stopwatch only feeds the debug message; elapsed milliseconds are divided by 1000
            // in integer arithmetic, so 2500 ms is logged as 2 s.
            Stopwatch stopwatch = Stopwatch.StartNew();
            if (!_callbackManager.WaitUntilFinished(TimeSpan.FromSeconds(30)))
            {
                Logger.Error(
                    FormattableString.Invariant($"Wait for custom command {_callbackManager.CurrentCallbackName} failed"));
            }
            else
            {
                if (Logger.IsDebugEnabled)
                {
                    Logger.Debug(
                        FormattableString.Invariant($"Waited {stopwatch.ElapsedMilliseconds / 1000} s for {_callbackManager.CurrentCallbackName} to finish at method end"));
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed. Suppression is OK here.")]
        private void SaveDataOnException(Run run)
        {
            // The MethodRunFailedToSaveToDatabase event is raised even when saving is disabled. If
            // writing the file or a subscriber throws, the activity records
            // FallbackSaveToFileFailed and keeps the exception.
            try
            {
                if (SaveRun)
                {
                    SaveUnsavedDataToFile(run, RunService);
                }

                MethodRunFailedToSaveToDatabase?.Invoke(this,
                    new MethodRunFailedToSaveToDatabaseEventArgs(run));
            }
            catch (Exception exception)
            {
                ExceptionManager.Instance.LogException(exception);
                Exception = exception;
                Error = new InstrumentActivityError(RunTimeError.CreateExitCode(InstrumentManagerExitCode.FallbackSaveToFileFailed));
            }
        }

        /// <summary>
        /// Does nothing without a run or run service; otherwise the run is written to the restore
        /// service's path so it can be recovered later.
        /// </summary>
        private static void SaveUnsavedDataToFile(Run run, IRunService runService)
        {
            if (run == null)
            {
                return;
            }

            if (runService == null)
            {
                return;
            }

            RestoreService.SaveUnsavedDataToFile(run, runService, RestoreService.Path());
        }

        /// <summary>
        /// The method run manager_ notified.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_Notified(object sender, NotifiedEventArgs args)
        {
            MethodNotified?.Invoke(this,
                new MethodNotifiedEventArgs(args.ClientMethodData as Run, args.Message));
        }

        /// <summary> Method on StatusMessage to implement pass command by execution procedure. </summary>
        /// <param name="sender"> Sender object. </param>
        /// <param name="args"> Method event arguments.</param>
        private void MethodRunManager_StatusMessage(object sender, StatusMessageEventArgs args)
        {
            MethodStatusMessage?.Invoke(this,
                new MethodStatusMessageEventArgs(args.ClientMethodData as Run, args.Message));
        }

        /// <summary>
        /// MethodRunManager_SimulatorUpdateChipInfo manages the update of chip spots when on simulation of immobilization protocol.
        /// </summary>
        /// <param name="sender">Sender object from method execution source.</param>
        /// <param name="e">Event arguments.</param>
        private void MethodRunManager_SimulatorUpdateChipInfo(object sender, SimulatorUpdateChipInfoEventArgs e)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("MethodRunManager_SimulatorUpdateChipInfo");
            }

            Run run = e.ClientMethodData as Run;

            if (run == null)
            {
                return;
            }

            // Each simulated spot is matched by flow cell and channel on the run's chip; unmatched
            // entries are skipped. Matched spots get fixed placeholder values and become Active
            // when the level is above 0, so a level of 0 gives ActivatedDeactivated.
            foreach (SimulatorChipSpotInfo immob in e.ChipSpots)
            {
                ChipSpot chipSpot = run.Chip.ChipSpots.FirstOrDefault(s => s.Spot.FlowChannel == immob.FlowChannel && s.Spot.FlowCell == immob.FlowCell);
                if (chipSpot != null)
                {
                    chipSpot.RunId = run.RunId;
                    chipSpot.ContactTime = 60;
                    chipSpot.ImmobilizationLevel = immob.ImmobilizationLevel;
                    chipSpot.ImmobilizationDate = DateTimeOffset.Now;
                    chipSpot.LigandName = "Faked";
                    chipSpot.MolecularWeight = (int)immob.MolecularWeight;
                    chipSpot.Comments = "";
                    chipSpot.State = immob.ImmobilizationLevel > 0 ? ChipSpotState.Active : ChipSpotState.ActivatedDeactivated;
                }
            }
        }

        /// <summary>
        /// The method run manager_ callback started.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        private void MethodRunManager_CallbackStarted(object sender, CallbackStartedEventArgs args)
        {
            // A new callback manager is created for every callback and replaces the previous one;
            // it receives this activity as the event raiser, which lets it call
            // FireToolReportUpdated.
            _callbackManager = new CallbackManager(this._instrumentCommunicationFactory, this._waitForTemperatureInternals, this._moduleHandlerManager,
                this._currentState, _instrument, _toolDefinitions, _interactiveRunCallback);

            _callbackManager.StartCallback(args.InstrumentCallback, RunService, Run, this);
        }

        #endregion construction and destruction

        /// <summary>
        /// Method Dispose.
        /// </summary>
        /// <param name="disposing">
        /// Boolean true or false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls release managed resources only once, while the
            // base Dispose is still called each time. Managed cleanup releases the manager and its
            // handlers, ends the dispatcher loop if it is running, and drops references to the run
            // and axis types.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Stop the thread
                    DisposeMethodRunManager();

                    // Break the message pump
                    if (_threadDispatcher != null)
                    {
                        _threadDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                    }
                    // Release managed resources
                    Run = null;
                    AxisTypeList = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lets the callback manager raise ToolReportUpdated on behalf of this activity.
        /// </summary>
        public void FireToolReportUpdated(ToolReportUpdatedEventArgs e)
        {
            ToolReportUpdated?.Invoke(this, e);
        }

        #region Events

        public event EventHandler<MethodBurstNotificationEventArgs> MethodBurstNotification;

        public event EventHandler<MethodDataReceivedHandshakeEventArgs> MethodDataReceivedHandshake;

        public event EventHandler<MethodRunStartedEventArgs> MethodRunStarted;

        public event EventHandler<MethodRunDataAddedEventArgs> MethodRunDataAdded;

        public event EventHandler<MethodRunReadyEventArgs> MethodRunReady;

        public event EventHandler<MethodRunFailedToSaveToDatabaseEventArgs> MethodRunFailedToSaveToDatabase;

        public event EventHandler<MethodCycleStartedEventArgs> MethodCycleStarted;

        public event EventHandler<MethodCycleReadyEventArgs> MethodCycleReady;

        public event EventHandler<MethodCurveStartedEventArgs> MethodCurveStarted;

        public event EventHandler<MethodCurveDataAddedEventArgs> MethodCurveDataAdded;

        public event EventHandler<MethodCurveReadyEventArgs> MethodCurveReady;

        public event EventHandler<MethodReportPointAddedEventArgs> MethodReportPointAdded;

        public event EventHandler<MethodCycleEventEventArgs> MethodCycleEventsAdded;

        public event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataStarted;

        public event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataAdded;

        public event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataReady;

        public event EventHandler<MethodNotifiedEventArgs> MethodNotified;

        public event EventHandler<MethodStatusMessageEventArgs> MethodStatusMessage;

        public event EventHandler<ToolReportUpdatedEventArgs> ToolReportUpdated;

        public event EventHandler<Control.Interfaces.EventArgsInstrument.UnhandledExceptionEventArgs> UnhandledException;

        #endregion Events

        /// <summary>
        /// Method NoProcessing.
        /// </summary>
        private class NoProcessing : IStartMethodActivityProcessor
        {
            /// <summary>
            /// Method CycleFinished.
            /// </summary>
            /// <param name="run">
            /// Run.
            /// </param>
            /// <param name="cycle">
            /// Cycle.
            /// </param>
            public void CycleFinished(Run run, Cycle cycle)
            {
                // Do nothing!
            }
            /// <summary>
            /// Method RunFinished.
            /// </summary>
            /// <param name="run">
            /// The run parameter.
            /// </param>
            /// <returns>
            /// RunFinished method.
            /// </returns>
            public StartMethodActivityProcessorState RunFinished(Run run)
            {
                // The default processor used when none is supplied does nothing per cycle and
                // reports None at run end, so RunReady never refreshes the chip.
                return StartMethodActivityProcessorState.None;
            }
        }
    }
}
