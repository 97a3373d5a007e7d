/*
 * Tracks the method runs of one instrument module and answers prerun requests on method text. The
 * module manager first calls Connect, which creates a termination runner for the address. It then
 * calls SetupAfterConnect, which looks up the hotel, buffer and pump-verification services and
 * clears the prerun cache. StartMethod builds a MethodActivity and subscribes to its run and cycle
 * events, whose handlers move State between Running and Idle and set or clear the current method,
 * run, cycle and activity. Prerun requests go through a PrerunCache that falls back to
 * UncachedPrerunMethod, which loads the text with whichever MethodRunManager is current.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.InstrumentManagement.Utilities;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Control.MethodRun.RuntimeAndBuffer;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using MethodState = Solrato.Platform20.Control.Interfaces.Defines.MethodState;
using Convert = Solrato.Platform20.Control.Interfaces.Converters.BufferPositionConverter;
using Viking.Pipeline;
using EventArgsMethodRun = Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using TemperatureChanges = Solrato.Platform20.Control.Interfaces.TemperatureChanges;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class MethodHandler : IInstrumentModuleHandler, IDisposable
    {
        /// <summary>
        /// Created in Connect for the connected address and disposed and nulled in Disconnect, so
        /// it is null whenever the handler is not connected.
        /// </summary>
        private InstrumentRun _terminationRunner;
        private readonly Utilities.MemoryInfoReader _memoryInfo = new MemoryInfoReader();
        /// <summary>
        /// Wraps UncachedPrerunMethod. It is emptied in SetupAfterConnect, so results built before
        /// a connect or reconnect are not served afterwards.
        /// </summary>
        private readonly PrerunCache _prerunCache;
        private readonly IWaitForTemperature _waitForTemperature;        
        private readonly IInstrument _instrument;
        private readonly ModuleHandlerManager _moduleHandlerManager;
        private readonly IInstrumentCommunicationFactory _instrumentCommunicationFactory;
        private readonly IWaitForTemperatureInternals _waitForTemperatureInternals;
        private readonly ICurrentState _currentState;
        private readonly IPipelineStage<ToolDefinitions> _toolDefinitions;
        private readonly IPipelineStage<RackDefinitions> _rackDefinitions;
        private MethodRunType _runType;
        /// <summary>
        /// Copied once from the memory check configuration. LogMemoryUsage writes a log line only
        /// when available memory is at or below this value.
        /// </summary>
        private readonly float _availableMemoryThresholdMB;

        #region Interface IInstrumentModuleHandler

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
        }

        /// <summary>
        /// Only stores the address and creates the termination runner. Anything that needs other
        /// handlers waits for SetupAfterConnect, when every handler has been connected.
        /// </summary>
        void IInstrumentModuleHandler.Connect(InstrumentAddress address, List<IInitializationError> connectionInitializationErrors)
        {
            Address = address;
            _terminationRunner = new InstrumentRun(address);
        }

        /// <summary>
        /// The module manager must already hold a SampleHotelHandler, a BufferHandler and an
        /// IPumpVerification, because its dictionary lookup throws for a missing type. These
        /// references are passed into every MethodActivity that StartMethod creates.
        /// </summary>
        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, List<IInitializationError> connectionInitializationErrors)
        {
            _hotelHandler = handlerManager.GetModuleHandler<SampleHotelHandler>();
            BufferNameHandler = handlerManager.GetModuleHandler<BufferHandler>();
            _pumpVerification = handlerManager.GetCustomInterface<IPumpVerification>();
            _prerunCache.Clear();

            IsOnline = true;
        }

        /// <summary>
        /// Can run more than once, because Dispose also calls it. The null check makes a second
        /// call skip the runner, since the first call has already disposed it.
        /// </summary>
        void IInstrumentModuleHandler.Disconnect()
        {
            Address = null;
            IsOnline = false;

            if (_terminationRunner == null)
                return;

            _terminationRunner.Dispose();
            _terminationRunner = null;
        }

        bool IInstrumentModuleHandler.Abort()
        {
            return true;
        }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public bool IsOnline { get; private set; }

        #endregion

        private ILogHandler LogHandler { get; }

        private ILogger Logger { get; }

        private InstrumentAddress Address { get; set; }

        private MethodRunManager MethodRunManager { get; set; }

        private SampleHotelHandler _hotelHandler = null;

        public IBufferName BufferNameHandler
        {
            get;
            private set;
        }

        private IPumpVerification _pumpVerification = null;

        public event EventHandler StateChanged;

        #region Internal Properties, Fields and Methods

        internal MethodHandler(
            ILogHandler logHandler,
            IWaitForTemperature waitForTemperature,
            IInstrument instrument,
            ModuleHandlerManager moduleHandlerManager,            
            IInstrumentCommunicationFactory instrumentCommunicationFactory,
            IWaitForTemperatureInternals waitForTemperatureInternals,
            ICurrentState currentState,
            IPipelineStage<ToolDefinitions> toolDefinitions,
            IPipelineStage<RackDefinitions> rackDefinitions,
            MemoryCheckConfiguration memoryCheckConfiguration)
        {
            LogHandler = logHandler;
            _waitForTemperature = waitForTemperature;
            _instrument = instrument;
            _moduleHandlerManager = moduleHandlerManager;            
            _instrumentCommunicationFactory = instrumentCommunicationFactory;
            _waitForTemperatureInternals = waitForTemperatureInternals;
            _currentState = currentState;
            _toolDefinitions = toolDefinitions ?? throw new ArgumentNullException(nameof(toolDefinitions));
            _rackDefinitions = rackDefinitions ?? throw new ArgumentNullException(nameof(rackDefinitions));
            _availableMemoryThresholdMB = memoryCheckConfiguration.AvailableMemoryLogThresholdMb;

            Logger = logHandler.GetLogger(GetType());
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Creating StandbyHandler");
            }

            // PrerunMethod goes through this cache. On a miss the cache calls
            // UncachedPrerunMethod.
            _prerunCache = new PrerunCache(UncachedPrerunMethod, 15, TimeSpan.FromMinutes(1));

            // The field already holds the default value, so the setter returns early and
            // StateChanged is not raised while the object is still being built.
            State = default(MethodState);
            // Starts with a MethodRunManager that has no CommandManager, so prerun calls work
            // before any command manager is assigned.
            CreateNewMethodRunManager(null);
        }

        internal IInstrumentMethod CurrentMethod { get; set; }

        internal Run CurrentRun { get; set; }

        internal Cycle CurrentCycle { get; set; }

        internal MethodActivity CurrentMethodActivity { get; set; }

        internal CommandManager CommandManager
        {
            get => _commandManager;
            // Only a different instance rebuilds the MethodRunManager. The new manager's
            // RackManager has no reagent station yet, so any stored station is copied into it
            // again.
            set
            {
                if (!ReferenceEquals(_commandManager, value))
                {
                    _commandManager = value;
                    CreateNewMethodRunManager(value);
                    if (ReagentStation != null)
                    {
                        MethodRunManager.RackManager.ReagentStation = ReagentStation;
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the previous manager before replacing it, so only one MethodRunManager is alive
        /// at a time.
        /// </summary>
        private void CreateNewMethodRunManager(CommandManager value)
        {
            if (MethodRunManager != null)
            {
                MethodRunManager.Dispose();
                MethodRunManager = null;
            }

            MethodRunManager = (value != null)
                ? new MethodRunManager(value)
                : new MethodRunManager();
        }

        internal Solrato.Platform20.Common.Positioning.RackPositions.Rack ReagentStation
        {
            get => _reagentStation;
            // Stores the station and also pushes it into the current RackManager. The
            // CommandManager setter pushes it again whenever the manager is replaced.
            set
            {
                if (ReferenceEquals(_reagentStation, value))
                    return;

                _reagentStation = value;
                MethodRunManager.RackManager.ReagentStation = value;
            }
        }

        private CommandManager _commandManager;
        private Solrato.Platform20.Common.Positioning.RackPositions.Rack _reagentStation;
        private MethodState _state;

        internal MethodState State
        {
            get => _state;
            // Raises StateChanged only on a real change, so setting Running twice notifies
            // listeners once.
            set
            {
                if (value == _state)
                    return;

                _state = value;
                OnStateChanged();
            }
        }

        /// <summary>
        /// Records the run type, which HasStoppableInjections reads later. It returns the activity
        /// without starting it; this handler only sees the run through the four events subscribed
        /// below.
        /// </summary>
        internal IInstrumentActivityInternals StartMethod(IRunService runService, bool saveRun,
                                 string mdlMethod, List<IRackTray> rackTrays,                                 
                                 CommandManager commandManagerClone, Run run,
                                 IStartMethodActivityProcessor processor,
                                 IRuntimePredictor runtimePredictor,
                                 ProgressFeeder updateEstimatesFeeder,
                                 bool allowStartWithoutChip,
                                 string requiredChipType,
                                 MethodRunType runType,
                                 string runDisplayName,
                                 IInteractiveRunCallback interactiveRunCallback)
        {
            _runType = runType;
            MethodActivity activity = new MethodActivity(Address, this, runService, saveRun, commandManagerClone,
                                                         run, processor, mdlMethod, _hotelHandler, rackTrays, ReagentStation,
                                                         _pumpVerification, runtimePredictor, updateEstimatesFeeder, allowStartWithoutChip,
                                                         requiredChipType, Definitions.ActivityDisplayNameMethod(runType), runDisplayName, LogHandler, _waitForTemperature,
                                                         _instrument, _moduleHandlerManager,  _instrumentCommunicationFactory, _waitForTemperatureInternals,_currentState, _toolDefinitions.GetValue(),
                                                         _rackDefinitions.GetValue(), interactiveRunCallback);

            // These subscriptions last until activity_MethodRunReady removes them, so a finished
            // activity no longer updates this handler.
            activity.MethodRunStarted += activity_MethodRunStarted;            
            activity.MethodCycleStarted += activity_MethodCycleStarted;
            activity.MethodCycleReady += activity_MethodCycleReady;
            activity.MethodRunReady += activity_MethodRunReady;
            return activity;
        }

        internal static MdlPrerunErrorTypes GeneratePrerunErrorFlags(RackManager rackManager, int maxShelfCount, int errorCount)
        {
            MdlPrerunErrorTypes retFlags = MdlPrerunErrorTypes.Error;
            if (errorCount > 0)
            {
                retFlags |= MdlPrerunErrorTypes.Error;
            }

            // shelfNumber counts every tray, null ones too, so maxBookedVialShelf is the 1-based
            // position of the last tray holding booked vials. For example, with trays [null,
            // booked, empty, booked] it ends at 4. With maxShelfCount 3 the too-many-trays flag is
            // then added.
            int maxBookedVialShelf = 0;
            int shelfNumber = 0;
            foreach (var tray in rackManager.Trays)
            {
                shelfNumber++;
                if ((tray != null) && tray.ContainsAnyBookedVials())
                {
                    maxBookedVialShelf = shelfNumber;
                }
            }

            if (maxBookedVialShelf > maxShelfCount)
            {
                retFlags |= MdlPrerunErrorTypes.TooManyTraysHaveBeenUsed;
            }

            return retFlags;
        }

        /// <summary>
        /// Loads the method text through the current MethodRunManager, turns its error list into
        /// syntax errors, and packs runtime, liquid and temperature estimates, the hotel layout,
        /// the buffer position and the error flags into one MdlMethodData. The error count passed
        /// to GeneratePrerunErrorFlags comes from the same materialized list that goes into the
        /// result.
        /// </summary>
        internal MdlMethodData UncachedPrerunMethod(string method, InitialPrerunState initialPrerunState)
        {
            // Before SetupAfterConnect has found a hotel handler, 6 is used as the shelf count,
            // both for the hotel layout and for the too-many-trays check.
            int maxShelfCount = _hotelHandler?.HotelShelfCount ?? 6;
            MdlMethod mdlMethod = MethodRunManager.LoadMethod(new System.IO.StringReader(method), initialPrerunState);
            IEnumerable<MdlSyntaxError> mdlErrorMessages = Utilities.MdlErrorMessageConverter.ToMdlSyntaxErrors(mdlMethod.ErrorList);
            EstimatesWithMetadata estimates = mdlMethod.RuntimeAndBufferEstimates;
            // Copies the count and the min/max values from the estimate into the interface-level
            // TemperatureChanges type used by MdlMethodData.
            TemperatureChanges temperatureChanges = new TemperatureChanges(estimates.TemperatureChanges.Count, estimates.TemperatureChanges.TemperatureMin, estimates.TemperatureChanges.TemperatureMax);
            List<MdlSyntaxError> errorList = mdlErrorMessages.ToList();            
            return new MdlMethodData(errorList, mdlMethod.IsResultDataGenerated(),
                                     mdlMethod.IsAnyTrayPositionsUsed(),
                                     TimeSpan.FromSeconds(estimates.Runtime),
                                     estimates.Buffer,
                                     estimates.Water,
                                     estimates.Reagent,
                                     HotelAdaptor.FromMethodRunRackManager(mdlMethod.RackManager, maxShelfCount),
                                     Convert.FromChar(mdlMethod.BufferPosition), 
                                     estimates.BufferName,
                                     estimates.WaterName,
                                     estimates.ReagentName,
                                     temperatureChanges,
                                     GeneratePrerunErrorFlags(mdlMethod.RackManager, maxShelfCount, errorList.Count)
                                     );
        }

        /// <summary>
        /// Results may come from the cache instead of a fresh load.
        /// </summary>
        internal MdlMethodData PrerunMethod(string method, InitialPrerunState initialState)
        {
            return _prerunCache.Prerun(method, initialState);
        }

        internal static string AdjustMethod(string method)
        {
            return MethodRunManager.AdjustMethod(new System.IO.StringReader(method));
        }

        /// <summary>
        /// Builds the prerun start state from the buffer handler's current buffer position. A
        /// missing handler, a null position or an all-whitespace position gives null; otherwise
        /// only the first character is used, so a position of "B2" gives 'B'.
        /// </summary>
        internal InitialPrerunState CreateCurrentInitialPrerunState()
        {
            var bufferPositionString = BufferNameHandler?.BufferPosition ?? "";
            return new InitialPrerunState(string.IsNullOrWhiteSpace(bufferPositionString) ? null : bufferPositionString[0]);
        }

        #endregion

        #region IDisposable

        // Track whether Dispose has been called.
        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~MethodHandler()
        {
            Dispose(false);
        }

        /// <summary>
        /// Managed cleanup runs only on an explicit Dispose. The finalizer path only marks the
        /// object as disposed, and the flag makes repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    ((IInstrumentModuleHandler)this).Disconnect();

                    if (MethodRunManager != null)
                    {
                        MethodRunManager.Dispose();
                        MethodRunManager = null;
                    }

                    if (_terminationRunner != null)
                    {
                        _terminationRunner.Dispose();
                        _terminationRunner = null;
                    }
                }

                // Note: disposing has been done.
                _disposed = true;
            }
        }

        #endregion

        #region Private properties, fields and methods

        private void OnStateChanged()
        {
            StateChanged?.Invoke(this, new());
        }

        /// <summary>
        /// For example, with a threshold of 500 and 420 MB available, the cycle is logged along
        /// with the two running-count readings. With 600 MB available it returns without logging.
        /// </summary>
        private void LogMemoryUsage(short cycleNumber)
        {
            float availableMemoryMb = _memoryInfo.GetAvailbleMemoryMb();
            if (_availableMemoryThresholdMB < availableMemoryMb)
            {
                return;
            }

            string mbMessage = string.Format(CultureInfo.InvariantCulture, "Cycle {0}, Available Memory: {1:0.###} MB, CSW: {2}, ESW: {3}", cycleNumber, availableMemoryMb, _memoryInfo.GetRunningInstancesCount(), _memoryInfo.GetRunningEvaluationsCount());
            Logger.Info(mbMessage);
        }

        /// <summary>
        /// The answer depends on the run type stored by the last StartMethod. A null method or any
        /// other run type gives false.
        /// </summary>
        internal bool HasStoppableInjections(MdlMethod method)
        {
            return _runType switch
            {
                MethodRunType.Immobilization => method?.ContainsAnyOfTheseInjectionTypes(InjectionStopManager.StoppableImmobilizationInjectionTypes) ?? false,
                MethodRunType.MethodBuilder or MethodRunType.MethodBuilder => method?.ContainsAnyOfTheseInjectionTypes(InjectionStopManager.StoppableMethodBuilderInjectionTypes) ?? false,
                _ => false
            };
        }

        /// <summary>
        /// Runs under the instance lock so that the state, method, run and activity are replaced
        /// together. activity_MethodRunReady clears them under the same lock.
        /// </summary>
        void activity_MethodRunStarted(object sender, MethodRunStartedEventArgs args)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("activity_MethodRunStarted: Run data:" + args.IsResultDataGenerated);
            }

            lock (this)
            {
                State = MethodState.Running;
                // Wraps the started method and its trace items together with the
                // stoppable-injection check, which is evaluated once here for the whole run.
                CurrentMethod = new InstrumentMethod(args.Method, args.MainMethodTraceItems, args.CycleMethodTraceItems, HasStoppableInjections(args.Method));
                CurrentRun = args.Run;
                CurrentMethodActivity = sender as MethodActivity;
            }
        }

        void activity_MethodCycleStarted(object sender, EventArgsMethodRun.MethodCycleStartedEventArgs e)
        {
            CurrentCycle = e.Cycle;
        }

        /// <summary>
        /// Logs memory with cycle number 0 when the event args or their cycle are null, then clears
        /// the current cycle.
        /// </summary>
        void activity_MethodCycleReady(object sender, MethodCycleReadyEventArgs e)
        {
            LogMemoryUsage((e?.Cycle)?.CycleNumber ?? 0);
            CurrentCycle = null;
        }

        /// <summary>
        /// Unsubscribes all four handlers first, so later events from this activity are ignored. It
        /// then resets the shared run fields to Idle and null under the lock.
        /// </summary>
        void activity_MethodRunReady(object sender, MethodRunReadyEventArgs e)
        {
            var methodActivity = sender as MethodActivity;

            if (methodActivity != null)
            {
                methodActivity.MethodRunStarted -= activity_MethodRunStarted;
                methodActivity.MethodCycleStarted -= activity_MethodCycleStarted;
                methodActivity.MethodCycleReady -= activity_MethodCycleReady;
                methodActivity.MethodRunReady -= activity_MethodRunReady;
            }
            lock (this)
            {
                State = MethodState.Idle;
                CurrentMethod = null;
                CurrentRun = null;
                CurrentMethodActivity = null;
            }
        }

        #endregion
    }
}
