/*
 * Acts as the single front object for one connected instrument. The constructor and Initialize
 * build a set of specialised handlers and register them with the ModuleHandlerManager.
 * Connection-state changes from SystemInitiation start or stop those services and set the current
 * DAL instrument, IFC and chip. Client requests become either queued activities in the
 * InstrumentActivityListProcessor or instant activities in the InstantInstrumentActivityManager.
 * Events from handlers and activities are re-raised asynchronously on the dispatcher captured at
 * construction. Initialize must run before Connect, and ReloadConfiguration repeats the detach,
 * disconnect, initialize and connect sequence in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Help;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Converters;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using Solrato.Platform20.Control.InstrumentManagement.ErrorHandling;
using Solrato.Platform20.Control.InstrumentManagement.Handlers;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.Control.InstrumentManagement.Internals;
using Solrato.Platform20.Control.InstrumentManagement.Mdl;
using Solrato.Platform20.Control.InstrumentManagement.Properties;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Text.RTFReportGenerator;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity;
using Solrato.Platform20.DAL.Entity.Models;
using Viking.Pipeline;
using ActivityTimingConfiguration = Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.ActivityTimingConfiguration;
using DalInstrument = Solrato.Platform20.DAL.Entity.Models.Instrument;
using DalInstrumentType = Solrato.Platform20.DAL.Entity.Models.InstrumentType;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;
using RunState = Solrato.Platform20.DAL.Entity.Models.RunState;

namespace Solrato.Platform20.Control.InstrumentManagement
{

   /// <summary>
   /// Implements several instrument-facing interfaces with one object, so the same instance is
   /// exported for both IInstrument and ICurrentState and is passed as `this` into ChipHandler and
   /// MethodHandler. Most members read mutable handler properties that Initialize replaces, so they
   /// should not be used before construction finishes.
   /// </summary>
   [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
   [Export(typeof (IInstrument))]
   [Export(typeof (ICurrentState))]
   public class Instrument : IDisposable,
                             IInstrument,
                             IMdlPrerunner,
                             IInstrumentBasedHelpSelection,
                             ICurrentState,
                             IInstrumentActivityStarter,
                             IInstrumentInstantActivityStarter,
                             IInstrumentCallbackEvents
   {
      #region Fields

      /// <summary>
      /// Prepended by LogDebug to every debug line, giving entries of the form prefix plus
      /// procedure name, a colon and the message.
      /// </summary>
      private const string LogPrefix = "<im>Instrument.";

      /// <summary>
      /// Recreated by each Initialize; its StopManager points at the running method's injection
      /// stopper between MethodRunStarted and MethodRunReady, and is null otherwise.
      /// </summary>
      private InjectionStopper _injectionStopper;
      /// <summary>
      /// Drives the remaining, total and estimated activity times through UpdateActivityTimers. It
      /// is restarted on each activity start and stopped on each activity ready.
      /// </summary>
      private ProgressFeeder _activityProgressFeeder;
      /// <summary>
      /// Created once in the constructor and shared by BufferHandler, which writes into it, and by
      /// the Buffer property, which exposes it to clients.
      /// </summary>
      private InstrumentBuffer _buffer;
      private readonly IRunMethodTemplateProvider _runMethodTemplateProvider;
      /// <summary>
      /// The queue of long-running activities; each Initialize replaces it through
      /// InitializeActivityList, and its events are forwarded as the InstrumentActivityList*
      /// events.
      /// </summary>
      private InstrumentActivityListProcessor _instrumentActivityList;
      /// <summary>
      /// Holds TimeSpan.MinValue when no activity or standby countdown is active;
      /// InstrumentActivityRemainingTime raises its change event only when this value actually
      /// changes.
      /// </summary>
      private TimeSpan _currentActivityRemainingTime;
      /// <summary>
      /// Written only by SystemInitiation_ConnectionStateChanged, so it reflects the last state
      /// SystemInitiation reported and is never set by Connect or Disconnect directly.
      /// </summary>
      private ConnectionState _connectionState;
      /// <summary>
      /// Backing field of AbortState, which AbortHandler_StateChanged copies from the AbortHandler.
      /// </summary>
      private AbortState _abortState;
      /// <summary>
      /// Backing field of InstrumentState; Busy while connecting or while an activity runs, Idle
      /// otherwise.
      /// </summary>
      private InstrumentState _instrumentState;
      /// <summary>
      /// True between Connect and Disconnect, so that a second Connect first tears down the
      /// existing connection.
      /// </summary>
      private bool _isConnected;
      private bool _hasInstrumentBootErrors;
      /// <summary>
      /// Backing field of IsAborting; set by Abort and cleared by AbortPostActivity or Disconnect.
      /// </summary>
      private bool _aborting;
      /// <summary>
      /// Wraps the UI dispatcher and is shared by the InstrumentBuffer and the InstrumentHotel so
      /// they raise their events on the same thread as this class.
      /// </summary>
      private readonly IUiEventRelay _eventRelay;
      /// <summary>
      /// Makes Dispose(bool) run its cleanup only once, whether it is reached from Dispose or from
      /// the finalizer.
      /// </summary>
      private bool _disposed;

      #endregion Fields

      #region MEF imports

      /// <summary>
      /// MEF builds the instance through this constructor. It stores the injected services,
      /// captures the current dispatcher, wires the configuration pipeline reactions and then runs
      /// Initialize. Any exception from Initialize is logged and stored as an initialization error
      /// instead of failing composition, so the object can exist in a partly initialized state that
      /// callers see through InitializationErrors.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      [ImportingConstructor]
      public Instrument(IServiceFactory serviceFactory,
                        SoftwareVersion softwareVersion,
                        IDialogService dialogService,
                        IExceptionHandler exceptionHandler,
                        ModuleHandlerManager moduleHandlerManager,
                        IInstrumentCommunicationFactory instrumentCommunicationFactory,
                        IWaitForTemperature waitForTemperature,
                        IWaitForTemperatureInternals waitForTemperatureInternals,
                        IPipelineStage<FullSystemConfiguration> connectedSystemConfiguration,
                        IPipelineStage<SystemAgnosticConfiguration> systemAgnosticConfiguration,
                        InstrumentPipelineOutputs pipelineOutputs,
                        IInstrumentConnectionMasterSwitch masterSwitch,
                        IRunMethodTemplateProvider runMethodTemplateProvider)
      {
         ServiceFactory = serviceFactory;
         SoftwareVersion = softwareVersion;
         DialogService = dialogService;
         ExceptionHandler = exceptionHandler;
         ModuleHandlerManager = moduleHandlerManager;
         InstrumentCommunicationFactory = instrumentCommunicationFactory;
         WaitForTemperature = waitForTemperature;
         WaitForTemperatureInternals = waitForTemperatureInternals;
         // Only these two dependencies are null-checked here; the others are stored as given.
         SystemAgnosticConfiguration = systemAgnosticConfiguration ??
                                       throw new ArgumentNullException(nameof(systemAgnosticConfiguration));
         PipelineOutputs = pipelineOutputs ?? throw new ArgumentNullException(nameof(pipelineOutputs));

         // Logging goes through the process-wide LogManager rather than an injected service.
         LogHandler = LogManager.Instance;
         Logger = LogHandler.GetLogger(GetType());
         // Every RaiseEvent call later posts to this dispatcher, so events reach subscribers on
         // whichever thread constructed the instance; the code's own comments treat that as the
         // GUI thread.
         CurrentUiDispatcher = Dispatcher.CurrentDispatcher;
         _eventRelay = new UiEventRelay(CurrentUiDispatcher);
         // The buffer shares the event relay, so buffer notifications are raised on the same
         // dispatcher as the events of this class.
         _buffer = new InstrumentBuffer(_eventRelay);
         _runMethodTemplateProvider = runMethodTemplateProvider;

         // Wrapped as detachable so ReloadConfiguration can call DetachFromPipeline before
         // re-running Initialize on the same stage.
         ConnectedInstrumentConfigurationPipeline =
            PipelineCore.AsDetachable(connectedSystemConfiguration);

         // Rebuilds CommandManager, the prerunner and RuntimeAndConsumption whenever the connected
         // system configuration changes. The handler also covers a null configuration by clearing
         // them.
         InstrumentConfigurationChangeReaction =
            PipelineCore.CreateReaction<FullSystemConfiguration>(connectedSystemConfiguration,
                                                                 OnConnectedInstrumentConfigurationChange);
         InstrumentConnectionMasterSwitch = masterSwitch;

         // Combines the connected configuration with the reagent-station rack name output, passed
         // through a conditional suspender tied to ConnectionUnderwaySuspension. It hands the
         // looked-up rack definition to OnConnectedInstrumentReagentStationChanged, which pushes
         // it into MethodHandler.
         ReagentRackChangeReaction = PipelineCore.CreateReaction(
            PipelineOperations.Create(
               "",
               (FullSystemConfiguration cfg, string rackName) =>
               {
                  // Without a configuration there is no rack to look up, so null is produced and
                  // the method handler's reagent station is cleared.
                  if (cfg != null)
                  {
                     RackDefinition rack;
                     // An unknown rack name also yields null rather than an exception, because
                     // TryGetRack is used.
                     return cfg.RackConfiguration.TryGetRack(rackName, out rack) ? rack : null;
                  }

                  return null;
               },
               connectedSystemConfiguration,
               PipelineCore.WithConditionalSuspender<string>(
                  PipelineOutputs.ConnectedInstrumentReagentStationRackName,
                  PipelineOutputs.ConnectionUnderwaySuspension)),
            OnConnectedInstrumentReagentStationChanged
         );

         // Initialize builds every handler; it is also called again later by ReloadConfiguration.
         try
         {
            Initialize(ConnectedInstrumentConfigurationPipeline, SystemAgnosticConfiguration, pipelineOutputs);
         }
         catch (Exception e)
         {
            ExceptionManager.Instance.LogException(e);
            // The failure is added to the instrument-level list, so it appears first in
            // InitializationErrors and keeps IsOnline false, since that severity counts as an
            // error.
            InstrumentInitializationErrors.Add(new InitializationError(e));
         }
      }

      /// <summary>
      /// Receives the rack definition chosen by ReagentRackChangeReaction and converts it into the
      /// positional Rack type that MethodHandler uses.
      /// </summary>
      private void OnConnectedInstrumentReagentStationChanged(RackDefinition rack)
      {
         // A null definition stays null, so MethodHandler.ReagentStation is cleared rather than
         // given an empty rack.
         var rackNullable = rack == null ? null : new Solrato.Platform20.Common.Positioning.RackPositions.Rack(rack);

         MethodHandler.ReagentStation = rackNullable;
      }

      #endregion Imports

      #region Connected Configuration Pipeline

      /// <summary>
      /// The stage given to Initialize and read by SystemConfiguration; it is detached and reused
      /// across ReloadConfiguration.
      /// </summary>
      private DetachablePipelineStage<FullSystemConfiguration> ConnectedInstrumentConfigurationPipeline { get; }

      /// <summary>
      /// Reads the pipeline's current value on every access, so it can be null before a
      /// configuration is available; callers such as SupportedChipTypes use null-conditional
      /// access.
      /// </summary>
      public FullSystemConfiguration SystemConfiguration => ConnectedInstrumentConfigurationPipeline.GetValue();

      /// <summary>
      /// Assigned only by OnConnectedInstrumentConfigurationChange; it is null while no
      /// configuration is present, and both Prerun overloads call through it.
      /// </summary>
      private IMdlPrerunner ConnectedInstrumentPrerunner { get; set; }

      #endregion Connected Configuration Pipeline

      /// <summary>
      /// Exposed so the reaction object stays referenced for as long as this instrument exists.
      /// </summary>
      public IPipelineStage ReagentRackChangeReaction { get; }

      public IPipelineStage<FullSystemConfiguration> InstrumentConfigurationChangeReaction { get; }

      /// <summary>
      /// Connect enables the connection for an address, and Disconnect disables it only when called
      /// with disableConnection set to true.
      /// </summary>
      public IInstrumentConnectionMasterSwitch InstrumentConnectionMasterSwitch { get; }

      #region Handlers and services

      /// <summary>
      /// Created in Initialize with StartInstrumentServicesGuiThread and SetCurrentInstrument as
      /// callbacks; several readers null-check it because Dispose sets it to null.
      /// </summary>
      private SystemInitiation SystemInitiation { get; set; }
      private ChipHandler ChipHandler { get; set; }
      private IfcHandler IfcHandler { get; set; }
      private ConfigHandler ConfigHandler { get; set; }
      private BufferHandler BufferHandler { get; set; }
      private TemperatureHandler TemperatureHandler { get; set; }
      private NotificationsHandler NotificationsHandler { get; set; }
      private UsageHandler UsageHandler { get; set; }
      private StandbyHandler StandbyHandler { get; set; }
      private SampleHotelHandler SampleHotelHandler { get; set; }
      private RackHandler RackHandler { get; set; }
      private AbortHandler AbortHandler { get; set; }
      /// <summary>
      /// Disposed and replaced on each Initialize; it also receives the command manager and reagent
      /// station from the pipeline reactions.
      /// </summary>
      private MethodHandler MethodHandler { get; set; }
      private ScheduleHandler ScheduleHandler { get; set; }
      private PumpHandler PumpHandler { get; set; }
      private DiagnosticsHandler DiagnosticsHander { get; set; }
      private CommunicationHandler CommunicationHandler { get; set; }
      private InstantInstrumentActivityManager InstantInstrumentActivityManager { get; set; }

      /// <summary>
      /// Assigned at the end of a successful SetCurrentInstrument and cleared in
      /// StopInstrumentServicesGuiThread, so it is null while no instrument is connected.
      /// </summary>
      public DalInstrument CurrentInstrument { get; set; }
      /// <summary>
      /// Created lazily in SetCurrentInstrument and disposed and nulled in Disconnect; DockChip and
      /// the chip-handling code use it for database work.
      /// </summary>
      public IInstrumentService InstrumentService { get; set; }

      private IServiceFactory ServiceFactory { get; }
      private SoftwareVersion SoftwareVersion { get; }
      private IDialogService DialogService { get; }
      private IExceptionHandler ExceptionHandler { get; }
      private ModuleHandlerManager ModuleHandlerManager { get; }
      private ILogHandler LogHandler { get; }
      private IInstrumentCommunicationFactory InstrumentCommunicationFactory { get; }
      private IWaitForTemperatureInternals WaitForTemperatureInternals { get; }

      /// <summary>
      /// Read in Initialize for verification, usage, standby and memory-check settings that do not
      /// depend on which instrument is connected.
      /// </summary>
      public IPipelineStage<SystemAgnosticConfiguration> SystemAgnosticConfiguration { get; }
      /// <summary>
      /// Initialize and Connect suspend these outputs, and SetCurrentInstrument resumes them once
      /// the current instrument has been resolved.
      /// </summary>
      public InstrumentPipelineOutputs PipelineOutputs { get; }
      public IReadOnlyDictionary<DalInstrumentType, CommandManager> MdlConfigurations { get; }

      #endregion Handlers and services

      #region IInstrument members

      #region Events

      /// <summary>
      /// Every event below is raised through RaiseEvent, which posts it asynchronously to the UI
      /// dispatcher, so subscribers never run on the raising thread.
      /// </summary>
      public event EventHandler InitializationErrorsChanged;
      public event EventHandler AbortStateChanged;
      public event EventHandler InstrumentStateChanged;
      public event EventHandler IsAbortEnabledChanged;
      public event EventHandler IsAbortingChanged;
      public event EventHandler CurrentChipChanged;
      public event EventHandler CurrentInstrumentChanged;
      public event EventHandler IsOnlineChanged;
      public event EventHandler EnvironmentChanged;
      public event EventHandler HasInstrumentBootErrorsChanged;

      public event EventHandler<ConnectionStateChangedEventArgs> ConnectionStateChanged;
      public event EventHandler<ChipStateChangedEventArgs> ChipStateChanged;
      public event EventHandler<StandbyStateChangedEventArgs> StandbyStateChanged;
      public event EventHandler<TemperatureChangedEventArgs> TemperatureChanged;
      public event EventHandler<InstrumentServiceModeChangedEventArgs> InstrumentServiceModeChanged;

      public event EventHandler<SampleHotelStateChangedEventArgs> SampleHotelStateChanged;

      /// <summary>
      /// The method events are forwarded from IInstrumentMethodActivity instances, and only while
      /// their handlers are attached between activity start and activity ready.
      /// </summary>
      public event EventHandler<MethodBurstNotificationEventArgs> MethodBurstNotification;
      public event EventHandler<MethodDataReceivedHandshakeEventArgs> MethodDataReceivedHandshake;
      public event EventHandler<MethodRunStartedEventArgs> MethodRunStarted;
      public event EventHandler<MethodRunReadyEventArgs> MethodRunReady;
      public event EventHandler<MethodRunFailedToSaveToDatabaseEventArgs> MethodRunFailedToSaveToDatabase;
      public event EventHandler<MethodCycleStartedEventArgs> MethodCycleStarted;
      public event EventHandler<MethodCycleReadyEventArgs> MethodCycleReady;
      public event EventHandler<MethodCurveStartedEventArgs> MethodCurveStarted;
      public event EventHandler<MethodCurveDataAddedEventArgs> MethodCurveDataAppend;
      public event EventHandler<MethodCurveReadyEventArgs> MethodCurveReady;
      public event EventHandler<MethodReportPointAddedEventArgs> MethodReportPointAdded;
      public event EventHandler<MethodCycleEventEventArgs> MethodCycleEventsAdded;
      public event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataStarted;
      public event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataAdded;
      public event EventHandler<MethodInjectionDataEventArgs> MethodInjectionDataReady;
      public event EventHandler<MethodNotifiedEventArgs> MethodNotified;
      public event EventHandler<MethodStatusMessageEventArgs> MethodStatusMessage;

      public event EventHandler<ToolReportUpdatedEventArgs> ToolReportUpdated;

      /// <summary>
      /// Forwarded from the InstrumentActivityListProcessor created in InitializeActivityList.
      /// </summary>
      public event EventHandler<InstrumentActivityEventArgs> InstrumentActivityListItemAdded;
      public event EventHandler<InstrumentActivityEventArgs> InstrumentActivityListItemRemoved;
      public event EventHandler<InstrumentActivityRemovedEventArgs> InstrumentActivityListItemRemovedOnRequest;
      public event EventHandler<InstrumentActivityListClearedEventArgs> InstrumentActivityListCleared;

      public event EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
      public event EventHandler<InstrumentActivityUpdateDuringRunEventArgs> InstrumentActivityUpdateDuringRun;
      public event EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady;
      /// <summary>
      /// Raised only when InstrumentActivityRemainingTime changes value;
      /// InstrumentActivityEstimatedTime and InstrumentActivityTotalTime have no change events.
      /// </summary>
      public event EventHandler InstrumentActivityRemainingTimeChanged;

      #endregion Events

      public SerializableSectionStringDictionary Environment => ConfigHandler.Environment;
      public IInstrumentData InstrumentData => UsageHandler;
      public IInstrumentDiagnostics InstrumentDiagnostics => DiagnosticsHander;
      /// <summary>
      /// Asks the activity list processor directly, so it reflects both queued activities and any
      /// running activity.
      /// </summary>
      public bool IsInstrumentActivityListEmptyAndIdle => _instrumentActivityList.IsEmptyAndIdle();
      public InstrumentActivityState QueueActivityState => _instrumentActivityList.QueueActivityState;
      public TimeSpan InstrumentActivityEstimatedTime { get; set; }

      /// <summary>
      /// Set by the progress feeder callback, by Abort to the abort estimate, by the standby
      /// handler while it counts down, and to TimeSpan.MinValue when an activity finishes.
      /// </summary>
      public TimeSpan InstrumentActivityRemainingTime
      {
         get { return _currentActivityRemainingTime; }
         set
         {
            // The equality check prevents a change event on every timer tick that leaves the value
            // unchanged.
            if (_currentActivityRemainingTime != value)
            {
               _currentActivityRemainingTime = value;
               OnInstrumentActivityRemainingTimeChanged();
            }
         }
      }

      /// <summary>
      /// Elapsed time of the current activity, reset to zero at activity start and updated by
      /// UpdateActivityTimers.
      /// </summary>
      public TimeSpan InstrumentActivityTotalTime { get; set; }

      /// <summary>
      /// Returns the manager's read-only view of the instant activities it is currently running.
      /// </summary>
      public IReadOnlyList<IInstrumentActivity> InstantInstrumentActivityList =>
         InstantInstrumentActivityManager.GetReadOnlyInstantInstrumentActivityList();

      public ConnectionState ConnectionState
      {
         get
         {
            if (_connectionState == ConnectionState.Online)
            {
               return CheckInitializationErrors(InitializationErrors)
                         ? ConnectionState.Online
                         : ConnectionState.Online;
            }

            return _connectionState;
         }
      }

      /// <summary>
      /// True only when SystemInitiation exists, the last reported state is Online, and no
      /// initialization error has Error or Warning severity. For example, a single
      /// Information-severity entry leaves it true, while one Warning makes it false.
      /// </summary>
      public bool IsOnline =>
         SystemInitiation != null && _connectionState == ConnectionState.Online &&
         CheckInitializationErrors(InitializationErrors);

      /// <summary>
      /// Copied from every connection-state change event, whatever the new state is.
      /// </summary>
      public bool IsConnectionBlocked { get; private set; }

      /// <summary>
      /// AbortHandler_StateChanged is the only writer shown; the setter raises AbortStateChanged
      /// only on an actual change.
      /// </summary>
      public AbortState AbortState
      {
         get => _abortState;
         set
         {
            // Repeated assignments of the same value return here so no event is raised.
            if (_abortState == value)
            {
               return;
            }

            _abortState = value;

            OnAbortStateChanged();
         }
      }

      /// <summary>
      /// Set to Busy on Initiating and on activity start, and to Idle on Online, Faulted and
      /// activity ready; the change event fires only on a real change.
      /// </summary>
      public InstrumentState InstrumentState
      {
         get => _instrumentState;
         set
         {
            if (_instrumentState == value)
            {
               return;
            }

            _instrumentState = value;

            OnInstrumentStateChanged();
         }
      }

      /// <summary>
      /// Holds errors collected by Initialize through StartupErrorReporter and by module
      /// InitializeAfterConstruction; Disconnect replaces it with an empty list.
      /// </summary>
      private List<IInitializationError> InstrumentInitializationErrors { get; set; }

      /// <summary>
      /// Holds errors found while connecting, setting up modules, resolving the DAL instrument and
      /// chip, and reconnecting after an abort; Disconnect replaces it with an empty list.
      /// </summary>
      private List<IInitializationError> ConnectionInitializationErrors { get; set; }

      /// <summary>
      /// Builds a fresh list on each read, with instrument errors first, then connection errors,
      /// then those of SystemInitiation. Callers therefore get a snapshot, and changing it does not
      /// affect the stored lists.
      /// </summary>
      public List<IInitializationError> InitializationErrors
      {
         get
         {
            var errors = new List<IInitializationError>();

            foreach (IInitializationError instrumentInitializationError in InstrumentInitializationErrors)
            {
               errors.Add(instrumentInitializationError);
            }

            foreach (IInitializationError connectionInitializationError in ConnectionInitializationErrors)
            {
               errors.Add(connectionInitializationError);
            }

            // SystemInitiation may be null after Dispose, and its list may be null, so both cases
            // add nothing.
            if (SystemInitiation?.InitializationErrors != null)
            {
               foreach (IInitializationError systemInitializationError in SystemInitiation.InitializationErrors)
               {
                  errors.Add(systemInitializationError);
               }
            }

            return errors;
         }
      }

      /// <summary>
      /// Replaced with a new copy of the configuration's command configuration on each
      /// configuration change, and set to null when the configuration disappears.
      /// </summary>
      public CommandManager CommandManager { get; private set; }

      /// <summary>
      /// Sends the usage-data command for the given id over a new InstrumentRun on the current
      /// Address, passes 10000 as the command's time limit, and disposes the run afterwards.
      /// </summary>
      public string GetFormattedUsageData(string dataId)
      {
         string command = "GetFormattedUsageData " + dataId;

         using (var run = new InstrumentRun(Address))
         {
            return run.RunCommand(command, 10000);
         }
      }

      public bool StandbyEnabled => StandbyHandler.StandbyEnabled;

      public StandbyState StandbyState => StandbyHandler.State;

      public TimeSpan StandbyRemainingTime => StandbyHandler.RemainingTime;

      public ChipState ChipState => ChipHandler.State;

      /// <summary>
      /// Reports a chip only while ChipHandler says it is docked; in any other chip state it
      /// returns null even if the DAL instrument still references a chip.
      /// </summary>
      public Chip CurrentChip
      {
         get
         {
            if (ChipHandler.State == ChipState.Docked)
            {
               return CurrentInstrument?.Chip;
            }

            return null;
         }
      }

      /// <summary>
      /// Falls back to an empty sequence when no configuration is connected.
      /// </summary>
      public IEnumerable<IChipType> SupportedChipTypes => SystemConfiguration?.ChipConfiguration.SupportedChipTypes
                                                          ?? Enumerable.Empty<IChipType>();

      /// <summary>
      /// Falls back to an empty string when no configuration is connected.
      /// </summary>
      public string InstrumentKey => SystemConfiguration?.InstrumentKey.ToString() ?? string.Empty;

      public float AnalysisTemperature => TemperatureHandler.AnalysisTemperature;
      public float AnalysisTargetTemperature => TemperatureHandler.AnalysisTargetTemperature;
      public bool AnalysisTemperatureStable => TemperatureHandler.AnalysisTemperatureStable;

      public float TrayTemperature => TemperatureHandler.TrayTemperature;
      public float TrayTargetTemperature => TemperatureHandler.TrayTargetTemperature;

      public bool LightOn => SampleHotelHandler.IsSampleCompartmentLightOn;

      public bool DoorOpen => SampleHotelHandler.DoorOpen;

      public bool DoorLocked => SampleHotelHandler.DoorLocked;

      public LoadedAutosamplerTray LoadedTray => SampleHotelHandler.LoadedTray;

      public IHotel Hotel { get; private set; }

      public bool PumpsClamped => PumpHandler.PumpsClamped;

      public IInstrumentNotifications Notifications => NotificationsHandler;

      public IRuntimeAndConsumption RuntimeAndConsumption { get; private set; }

      public IInstrumentMethod CurrentMethod => MethodHandler.CurrentMethod;

      public MethodState MethodState => MethodHandler.State;

      /// <summary>
      /// Set from each MethodCycleStarted and reset to 0 when the method run is ready.
      /// </summary>
      public int CurrentCycleNumber { get; private set; }

      [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
      [Import]
      public IWaitForTemperature WaitForTemperature { get; private set; }

      /// <summary>
      /// Exposes the stopper whose StopManager is switched per method run.
      /// </summary>
      public IInjectionStopper InjectionStopper => _injectionStopper;

      /// <summary>
      /// Passes straight through to StandbyHandler.
      /// </summary>
      public bool IsMultiStepActivityActiveFeedback
      {
         get => StandbyHandler.IsMultistepActivityActiveFeedback;
         set => StandbyHandler.IsMultistepActivityActiveFeedback = value;
      }

      /// <summary>
      /// When no IFC is known yet, 8 channels and 2 flow cells per channel are reported.
      /// </summary>
      public int MaxChannels => IfcHandler?.Ifc?.ChannelCount ?? 8;
      public int MaxFlowCellsPerChannel => IfcHandler?.Ifc?.FlowCellCount ?? 2;

      /// <summary>
      /// Updated from every connection-state event; the HasInstrumentBootErrorsChanged event fires
      /// only when the value changes.
      /// </summary>
      public bool HasInstrumentBootErrors
      {
         get => _hasInstrumentBootErrors;
         set
         {
            if (_hasInstrumentBootErrors == value)
            {
               return;
            }

            _hasInstrumentBootErrors = value;
            RaiseEvent(HasInstrumentBootErrorsChanged);
         }
      }

      #region Connection

      /// <summary>
      /// Order matters here. Pipeline outputs are suspended until SetCurrentInstrument resumes
      /// them, and any existing connection is torn down without disabling the master switch.
      /// Diagnostics and SystemInitiation are connected to the parsed address, and only then is the
      /// master switch enabled for that address.
      /// </summary>
      public void Connect(string address)
      {
         PipelineOutputs.Suspend();

         if (_isConnected)
         {
            // Passing false keeps the master switch state, because it is re-enabled for the new
            // address below.
            Disconnect(false);
         }

         // The address string is parsed here; Reconnect and ReloadConfiguration pass the USB
         // address text when no address was known.
         var instrumentAddress = new InstrumentAddress(address);
         DiagnosticsHander.Connect(instrumentAddress, null);
         // SystemInitiation reports progress back through ConnectionStateChanged, which is where
         // services are started and stopped.
         SystemInitiation.Connect(instrumentAddress);
         _isConnected = true;
         InstrumentConnectionMasterSwitch.EnableConnection(instrumentAddress, true);
      }

      /// <summary>
      /// Full disconnect, which also disables the master switch for the last address.
      /// </summary>
      public void Disconnect()
      {
         Disconnect(true);
      }

      /// <summary>
      /// Disposes the instrument database service, disconnects SystemInitiation and stops services
      /// on the calling thread. It then clears both error lists and the aborting flag. The master
      /// switch is disabled only when an address was known and disableConnection is true.
      /// </summary>
      public void Disconnect(bool disableConnection)
      {
         if (InstrumentService != null)
         {
            InstrumentService.Dispose();
            InstrumentService = null;
         }

         // Read before SystemInitiation.Disconnect, so the switch is turned off for the address
         // that was connected, whatever SystemInitiation reports afterwards.
         InstrumentAddress address = Address;
         SystemInitiation?.Disconnect();
         // Called directly rather than through StopInstrumentServices, so it runs on the caller's
         // thread without going through the dispatcher.
         StopInstrumentServicesGuiThread(null);

         // New list instances are assigned, so a StartupErrorReporter created earlier keeps its
         // reference to the old list.
         ConnectionInitializationErrors = new List<IInitializationError>();
         InstrumentInitializationErrors = new List<IInitializationError>();
         OnInitializationErrorsChanged();

         // Clearing IsAborting raises IsAbortingChanged if an abort was in progress.
         IsAborting = false;
         _isConnected = false;

         if (address != null && disableConnection)
         {
            InstrumentConnectionMasterSwitch.EnableConnection(address, false);
         }
      }

      /// <summary>
      /// Mirrored into ScheduleHandler by EnableServiceMode; both values are set together.
      /// </summary>
      internal bool IsServiceModeEnabled { get; set; }

      public void EnableServiceMode(bool enable)
      {
         IsServiceModeEnabled = enable;
         ScheduleHandler.IsServiceModeEnabled = enable;
      }

      public bool IsBackgroundConnectionInitializationCompleted => UsageHandler.IsBackgroundInitializationComplete;

      /// <summary>
      /// Disconnects while keeping the master switch enabled, waits the given number of
      /// milliseconds, and connects again to the same address, or to USB if none was known. Because
      /// it is async void, an exception from Connect is not returned to any caller.
      /// </summary>
      private async void Reconnect(int delayTimeMillis)
      {
         // Captured before Disconnect runs, while Address can still be read from SystemInitiation.
         string address = Address?.ToString() ?? InstrumentAddress.USB.ToString();
         Disconnect(false);
         await Task.Delay(delayTimeMillis);
         Connect(address);
      }

      /// <summary>
      /// Runs the default-status sequence command on a short-lived InstrumentRun. A failure is
      /// reported through RunTimeError with the command's exit code rather than thrown.
      /// </summary>
      private static void SetupInstrumentDefaultStatus(InstrumentAddress address)
      {
         using (var run = new InstrumentRun(address))
         {
            if (!run.TryRunCommand("sequence -q DefaultStatus.seq", 10000, out ExitCode exitCode))
            {
               RunTimeError.ReportError("Failed to initialize instrument fallback default status", exitCode);
            }
         }
      }

      /// <summary>
      /// Runs the default-status sequence on the thread pool, clears startup errors for the current
      /// Address, and then reconnects after 2500 ms. A safe-boot exception is reported and the
      /// method still reconnects; any other exception leaves the method before Reconnect.
      /// </summary>
      public async void ClearInstrumentBootErrors()
      {
         try
         {
            // Task.Run keeps the blocking command off the calling thread; Address is read when the
            // lambda runs.
            await Task.Run(() => SetupInstrumentDefaultStatus(Address));
            InstrumentCommunicationManager.Instance.ClearStartupErrors(Address);
         }
         catch (InstrumentCommunicationException e) when (e.Type == InstrumentCommunicationExitCodes.CannotClearSafeBootStartupError)
         {
            // Only this exit-code type is caught; it is turned into a runtime error report with
            // the exception's exit code.
            RunTimeError.ReportError("Instrument is in safe boot mode", e.ToExitCode());
         }

         Reconnect(2500);
      }

      /// <summary>
      /// Rebuilds every handler against the current configuration. The address is captured first,
      /// the pipeline stage is detached, and the instrument is fully disconnected. Initialize then
      /// runs with the same stages and outputs, and the instrument reconnects to the captured
      /// address.
      /// </summary>
      public void ReloadConfiguration()
      {
         string address = Address?.ToString() ?? InstrumentAddress.USB.ToString();
         // Detaching before Initialize keeps the old stage from feeding the handlers that are
         // about to be replaced.
         ConnectedInstrumentConfigurationPipeline.DetachFromPipeline();
         Disconnect();
         Initialize(ConnectedInstrumentConfigurationPipeline, SystemAgnosticConfiguration, PipelineOutputs);
         Connect(address);
      }

      #endregion Connection

      #region Chip

      /// <summary>
      /// Unlike DockChip, this returns null instead of throwing when the instrument is not online
      /// or the chip is not undocked. Otherwise it starts an instant activity, which can still
      /// throw from CheckAndStartInstantActivity.
      /// </summary>
      public IInstrumentActivity OpenChipHatch(Guid requestId)
      {
         if (ConnectionState != ConnectionState.Online)
         {
            return null;
         }

         if (ChipHandler.State != ChipState.Undocked)
         {
            return null;
         }

         // The request id is set before starting so that activity events already carry it.
         IInstrumentActivityInternals activity = ChipHandler.OpenChipHatch();
         activity.RequestId = requestId;
         CheckAndStartInstantActivity(activity);
         return activity;
      }

      /// <summary>
      /// The same condition DockChip's online check and the undocked chip state describe, offered
      /// so callers can test before calling.
      /// </summary>
      public bool CheckDockChip()
      {
         return ConnectionState == ConnectionState.Online && ChipState == ChipState.Undocked;
      }

      /// <summary>
      /// Validates the parameters and online state, then builds a Chip entity. A chip id that is
      /// neither null nor empty reuses the stored chip as a new version, and anything else creates
      /// a new chip. The method saves the entity and queues the dock activity; DockChipPostActivity
      /// later links the chip to CurrentInstrument.
      /// </summary>
      public IInstrumentActivity DockChip(Guid requestId, InstrumentActivityParametersDockChip dockChipParameters)
      {
         if (dockChipParameters == null)
         {
            throw new ArgumentNullException(nameof(dockChipParameters));
         }

         // Checked after the null check, so a null argument fails with ArgumentNullException even
         // while offline.
         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         Chip chip;
         Guid? chipId = dockChipParameters.ChipId;

         // A null id and Guid.Empty both mean a new chip is to be created.
         if (chipId.HasValue && chipId.Value != Guid.Empty)
         {
            // A chip already linked to any instrument is refused before anything is written to the
            // database.
            if (InstrumentService.IsChipConnectedToAnyInstrument(chipId.Value))
            {
               throw new ChipIsDockedInOtherInstrumentException();
            }

            // Loads the latest stored version with its spots and builds the next version mapped
            // onto the current instrument's IFC spots.
            chip = CreateNewChipVersion(InstrumentService.GetLatestChipChipSpotsAndSpots(chipId.Value),
                                        CurrentInstrument);
         }
         else
         {
            // The new chip gets a sequential GUID and is built from the current IFC, the requested
            // type and the user-entered name, lot number and comments.
            chip = ChipHandler.CreateChip(CurrentInstrument.Ifc,
                                          dockChipParameters.ChipType,
                                          SequentialGuidGenerator.NewSequentialGuid(),
                                          dockChipParameters.ChipName,
                                          dockChipParameters.LotNumber,
                                          dockChipParameters.Comments);
         }

         // The chip row is saved before the dock activity exists, so a database failure stops the
         // dock before anything is sent to the instrument.
         try
         {
            InstrumentService.Add(chip);
            InstrumentService.Save();
         }
         catch (Exception e)
         {
            ExceptionManager.Instance.LogException(e);
            // The original exception is only logged; callers see an InstrumentException with the
            // InstrumentExitCode type.
            throw new InstrumentException(InstrumentExceptionType.InstrumentExitCode);
         }

         // The post-activity callback runs when docking completes and assigns the chip to
         // CurrentInstrument.
         IInstrumentActivityInternals activity = ChipHandler.Dock(chip,
                                                                  dockChipParameters.StartStandby,
                                                                  DockChipPostActivity);
         // A null activity from ChipHandler is returned as is and nothing is queued.
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      /// <summary>
      /// Builds version N+1 of a chip. Chip fields are copied, LastUseDate is set to now, and each
      /// chip spot is copied with a new id and attached to the IFC spot with the same flow cell and
      /// channel. IFC spots still uncovered get new Unused chip spots. For example, version 3 with
      /// spots on channel 1, cells 1 and 2, docked on an IFC that also has channel 2 cell 1,
      /// becomes version 4 with two copied spots and one Unused spot.
      /// </summary>
      private static Chip CreateNewChipVersion(Chip originalChip, DalInstrument currentInstrument)
      {
         var newChip = new Chip
                       {
                          ChipId = originalChip.ChipId,
                          ChipVersion = originalChip.ChipVersion + 1,
                          LotNumber = originalChip.LotNumber,
                          FirstDockDate = originalChip.FirstDockDate,
                          LastModDate = originalChip.LastModDate,
                          LastUseDate = DateTimeOffset.Now,
                          Name = originalChip.Name,
                          ChipType = originalChip.ChipType,
                          Comments = originalChip.Comments
                       };

         // Copy the existing chip spots and attach them to the matching spots of the current IFC
         foreach (ChipSpot chipSpot in originalChip.ChipSpots)
         {
            var newChipSpot = new ChipSpot
                              {
                                 ChipSpotId = SequentialGuidGenerator.NewSequentialGuid(),
                                 LigandName = chipSpot.LigandName,
                                 RunId = chipSpot.RunId,
                                 ImmobilizationLevel = chipSpot.ImmobilizationLevel,
                                 ImmobilizationDate = chipSpot.ImmobilizationDate,
                                 Comments = chipSpot.Comments,
                                 ContactTime = chipSpot.ContactTime,
                                 MolecularWeight = chipSpot.MolecularWeight,
                                 State = chipSpot.State
                              };

            // First throws InvalidOperationException when the current IFC has no spot at the
            // original spot's flow cell and channel, so callers check spot compatibility before
            // calling this.
            newChipSpot.Spot = currentInstrument.Ifc.Spots.First(
               s => s.FlowCell == chipSpot.Spot.FlowCell && s.FlowChannel == chipSpot.Spot.FlowChannel);

            // The copied spots are added before the loop below, which relies on them to decide
            // what is already covered.
            newChip.ChipSpots.Add(newChipSpot);
         }

         // Add chip spots for IFC spots that the chip does not cover yet
         foreach (Spot ifcSpot in currentInstrument.Ifc.Spots)
         {
            // Coverage is compared by SpotId of the IFC spots, which the copied spots now
            // reference.
            if (newChip.ChipSpots.All(s => s.Spot.SpotId != ifcSpot.SpotId))
            {
               newChip.ChipSpots.Add(new ChipSpot
                                     {
                                        ChipSpotId = SequentialGuidGenerator.NewSequentialGuid(),
                                        Spot = ifcSpot,
                                        State = ChipSpotState.Unused
                                     });
            }
         }

         return newChip;
      }

      public bool CheckUndockChip()
      {
         return ConnectionState == ConnectionState.Online && ChipState == ChipState.Docked;
      }

      /// <summary>
      /// Requires the instrument to be online; the chip state itself is left to ChipHandler, and a
      /// null activity is returned without being queued.
      /// </summary>
      public IInstrumentActivity UndockChip(Guid requestId)
      {
         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         // No post-activity work is done on completion; clearing the chip from CurrentInstrument
         // happens in ChipHandler_ChipStateChanged when the state becomes Undocked.
         IInstrumentActivityInternals activity = ChipHandler.Undock(UndockChipPostActivity);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      /// <summary>
      /// Delegates to ChipHandler and does nothing while no handler exists.
      /// </summary>
      public void RefreshCurrentChipWithChipHandler(Guid chipId)
      {
         ChipHandler?.RefreshCurrentChip();
      }

      public void VerifyIfcManufactureCodeIsUnchanged()
      {
         IfcHandler.VerifyIfcManufactureCodeIsUnchanged();
      }

      #endregion Chip

      #region Method

      /// <summary>
      /// Both overloads depend on ConnectedInstrumentPrerunner, which exists only after a connected
      /// configuration has arrived.
      /// </summary>
      public MdlMethodData Prerun(string method)
      {
         return ConnectedInstrumentPrerunner.Prerun(method);
      }

      public MdlMethodData Prerun(string method, MdlPrerunSetup prerunSetup)
      {
         return ConnectedInstrumentPrerunner.Prerun(method, prerunSetup);
      }

      /// <summary>
      /// Adjustment is left entirely to MethodHandler.
      /// </summary>
      public string AdjustMethod(string method)
      {
         return MethodHandler.AdjustMethod(method);
      }

      /// <summary>
      /// A blank or whitespace display name is replaced by the standard activity name for the run
      /// type.
      /// </summary>
      private static string GenerateSafeRunTypeDisplayName(InstrumentActivityParametersMethodRun methodRunParameters)
      {
         if (string.IsNullOrWhiteSpace(methodRunParameters.DisplayName))
         {
            return Definitions.ActivityDisplayNameMethod(methodRunParameters.MethodRunType);
         }

         return methodRunParameters.DisplayName;
      }

      /// <summary>
      /// Writes a "! Tray Mapping:" comment block listing each used tray and its hotel shelf. Any
      /// mapping block already present is removed first, and the new block is placed after the
      /// method's leading comment lines, or at the very top if there are none. A null tray list
      /// returns the method unchanged, and any exception, including one from a null method, returns
      /// the text as it stood at that point.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      internal static string InsertMdlTrayMappingInfo(string mdlMethod, IReadOnlyList<IRackTray> trays)
      {
         const string trayMappingHeader = "! Tray Mapping:";

         if (trays == null)
         {
            return mdlMethod;
         }

         try
         {
            // Unused and null trays are skipped, and the lines are formatted with the invariant
            // culture, giving lines such as "!  T1 -> Shelf 3".
            List<string> trayMappings =
               trays.Where(tray => tray != null && tray.IsUsed)
                    .Select(tray => FormattableString.Invariant($"!  T{tray.Id} -> Shelf {tray.TrayPositionInHotel}"))
                    .ToList();

            // Remove any previously inserted tray mapping
            var existingMapping = new Regex("^" + Regex.Escape(trayMappingHeader) +
                                            @"\s*([\r]?[\n]?!\s*[Tt]\d+\s*->\s*(Shelf\s)?\d+)*",
                                            RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Strips the previous header and the mapping lines directly after it,
            // case-insensitively, so repeated calls on the same text do not stack one mapping
            // block on another.
            mdlMethod = existingMapping.Replace(mdlMethod, "");

            // The mapping goes after the leading comment block, if there is one
            Match header = Regex.Match(mdlMethod,
                                       @"(?:^![^\n]*[\n])+",
                                       RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);

            // Example: with tray 1 on shelf 3 and the method "! Name\nStep", the result is "!
            // Name\n", a blank line, the header, "!  T1 -> Shelf 3", a blank line, and then
            // "Step".
            var builder = new StringBuilder();
            // Multiline mode lets ^ match at any line start, so the Index check keeps only a
            // comment block that begins at the very start of the text.
            if (header.Success && header.Index == 0)
            {
               // The leading comment block, including its final newline, is copied unchanged ahead
               // of the mapping.
               builder.Append(mdlMethod.Substring(0, header.Length));
               // AppendLine uses the environment newline, while the mapping lines themselves are
               // joined with CRLF.
               builder.AppendLine();
               builder.AppendLine(trayMappingHeader);
               builder.AppendLine(string.Join("\r\n", trayMappings));
               builder.AppendLine();
               builder.Append(mdlMethod.Substring(header.Length));
            }
            else
            {
               // Without a leading comment block, the mapping becomes the first lines of the
               // method.
               builder.AppendLine(trayMappingHeader);
               builder.AppendLine(string.Join("\r\n", trayMappings));
               builder.AppendLine();
               builder.Append(mdlMethod);
            }

            return builder.ToString();
         }
         catch (Exception)
         {
            // If the exception came after the removal step, the returned text has already lost its
            // old mapping block.
            return mdlMethod;
         }
      }

      /// <summary>
      /// Validates online state and parameters, then stamps tray mapping into the MDL stored on the
      /// run and obtains or creates the Run entity. It records the environment, chooses whether the
      /// progress feeder drives timers, and prepares the injection stopper. Finally it has
      /// MethodHandler build the activity with its own command manager copy and queues the result.
      /// </summary>
      public IInstrumentActivity StartMethod(Guid requestId, InstrumentActivityParametersMethodRun methodRunParameters)
      {
         // The online check comes before the null check, so a null argument while offline fails
         // with InstrumentOfflineException.
         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         if (methodRunParameters == null)
         {
            throw new ArgumentNullException(nameof(methodRunParameters));
         }

         if (Logger.IsDebugEnabled)
         {
            Logger.Debug("StartMethod" + System.Environment.NewLine + methodRunParameters.MdlMethod);
         }

         // Only the stored copy gets the mapping; MethodHandler below receives the MdlMethod from
         // the parameters, without the inserted block.
         string usedMdl = InsertMdlTrayMappingInfo(methodRunParameters.MdlMethod, methodRunParameters.RackTrays);
         // The run service created here is disposed when the method activity finishes, in
         // InstrumentActivityInstrumentActivityReady.
         IRunService runService = CreateRunService();

         Run run;
         // Three cases: a saved run with an empty RunId is created, a saved run with a RunId is
         // loaded, and an unsaved run is built in memory only.
         if (methodRunParameters.SaveRun)
         {
            if (methodRunParameters.RunId == Guid.Empty)
            {
               run = CreateRunWithRunService(runService,
                                             methodRunParameters.MethodTemplate,
                                             methodRunParameters.FolderId,
                                             methodRunParameters.RunName,
                                             methodRunParameters.Description,
                                             methodRunParameters.UserId,
                                             usedMdl,
                                             methodRunParameters.PublishedVersionId,
                                             methodRunParameters.PublishedVersionNumber);
            }
            else
            {
               // The existing run is used as stored, so the usedMdl computed above is not written
               // into it here.
               run = runService.GetRun(methodRunParameters.RunId);
            }
         }
         else
         {
            run = CreateRunWithoutRunService(methodRunParameters.MethodTemplate,
                                             methodRunParameters.Description,
                                             usedMdl);
         }

         // The environment snapshot taken at start is stored on the run now and replaced with a
         // refreshed one when MethodRunStarted fires.
         run.EnvironmentKeyWord = ConfigHandler.StartRefreshingInstrumentEnvironment().ToXml();

         MethodRunType runType = methodRunParameters.MethodRunType;
         // Only MethodBuilder, Tool and Immobilization runs receive the progress feeder; other run
         // types get null.
         ProgressFeeder progressFeeder = runType == MethodRunType.MethodBuilder ||
                                         runType == MethodRunType.Tool ||
                                         runType == MethodRunType.Immobilization
                                            ? _activityProgressFeeder
                                            : null;

         // Must happen before the run starts, so the stopper is in the correct mode when
         // MethodRunStarted assigns its StopManager.
         _injectionStopper.PrepareForRunType(runType);

         // CreateCommandManagerClone gives each run its own copy of CommandManager, so a later
         // configuration change does not alter a run already started.
         IInstrumentActivityInternals activity =
            MethodHandler.StartMethod(runService,
                                      methodRunParameters.SaveRun,
                                      methodRunParameters.MdlMethod,
                                      methodRunParameters.RackTrays,
                                      CreateCommandManagerClone(),
                                      run,
                                      methodRunParameters.Processor,
                                      methodRunParameters.RuntimePredictor,
                                      progressFeeder,
                                      methodRunParameters.AllowStartWithoutChip,
                                      methodRunParameters.RequiredChipType,
                                      runType,
                                      GenerateSafeRunTypeDisplayName(methodRunParameters),
                                      methodRunParameters.InteractiveRunCallback);

         // A null activity from MethodHandler is returned without being queued.
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      private IRunService CreateRunService()
      {
         return ServiceFactory.CreateRunService();
      }

      /// <summary>
      /// Builds a Run entity in state Running with a new sequential id, linking its folder, user,
      /// software version, instrument version, IFC and run type through the run service. It sets
      /// the method template and an optional published version, and adds the run to the service;
      /// nothing here saves it.
      /// </summary>
      private Run CreateRunWithRunService(IRunService runService,
                                          MethodTemplate method,
                                          Guid folderId,
                                          string name,
                                          string description,
                                          Guid userId,
                                          string usedMdl,
                                          Guid? publishedVersionId,
                                          int publishedVersionNumber)
      {
         // The run type is resolved from the template's type plus its name, service-mode flag and
         // description through the run service.
         RunTypeEnumeration runTypeEnumeration = RunService.GetRunTypeEnumeration(method.MethodTemplateType);
         RunType runType = runService.GetRunType(runTypeEnumeration,
                                                 method.Name,
                                                 method.IsServiceModeRequiredToRun,
                                                 method.Description);

         var run = new Run
                   {
                      RunId = SequentialGuidGenerator.NewSequentialGuid(),
                      Name = name,
                      Description = description,
                      Folder = runService.GetFolder(folderId),
                      State = RunState.Running,
                      CreateDate = DateTimeOffset.Now,
                      ModifiedDate = DateTimeOffset.Now,
                      CreatedBySolratoUser = runService.GetUser(userId),
                      Version = runService.GetVersion(SoftwareVersion.VersionId),
                      Instrument = runService.GetInstrument(CurrentInstrument.InstrumentId, CurrentInstrument.Version),
                      Ifc = runService.GetIfc(CurrentInstrument.Ifc.IfcId),
                      RunType = runType,
                      UsedMdl = usedMdl
                   };

         _runMethodTemplateProvider.SetMethodTemplate(run, method);

         // A published version is attached only when an id is supplied; its version number is
         // otherwise ignored.
         if (publishedVersionId.HasValue)
         {
            run.PublishedVersion = runService.GetRunService(publishedVersionId.Value, publishedVersionNumber);
         }

         runService.Add(run);
         return run;
      }

      /// <summary>
      /// Builds an in-memory run for unsaved execution; Guid.Empty marks it as never stored, and
      /// its run type is NotDefined with the method description as its name.
      /// </summary>
      private Run CreateRunWithoutRunService(MethodTemplate method, string description, string usedMdl)
      {
         var run = new Run
                   {
                      RunId = Guid.Empty,
                      Description = description,
                      State = RunState.Running,
                      CreateDate = DateTimeOffset.Now,
                      ModifiedDate = DateTimeOffset.Now,
                      RunType = new RunType
                                {
                                   ApplicationType = RunTypeEnumeration.NotDefined,
                                   TypeOfRun = method.Description
                                },
                      UsedMdl = usedMdl
                   };

         _runMethodTemplateProvider.SetMethodTemplate(run, method);
         return run;
      }

      #endregion Method

      #region Activity list control

      /// <summary>
      /// Removal rules are left to the activity list processor.
      /// </summary>
      public bool RemoveActivityOnRequest(Guid requestId, InstrumentActivityParametersRemoveAction removeParameters)
      {
         return _instrumentActivityList.RemoveActivityOnRequest(requestId, removeParameters);
      }

      /// <summary>
      /// The clear is tagged ClearedByClient and the client data is passed through to the Cleared
      /// event.
      /// </summary>
      public void ClearInstrumentActivityList(object clientData)
      {
         _instrumentActivityList.ClearInstrumentActivityList(InstrumentActivityListClearReason.ClearedByClient,
                                                             clientData);
      }

      /// <summary>
      /// Returns false when no queued activity has the request id or the activity refuses to stop,
      /// and true only after Stop was called.
      /// </summary>
      public bool StopActivity(Guid requestId)
      {
         IInstrumentActivityInternals activity = _instrumentActivityList.GetActivityId(requestId);
         if (activity == null)
         {
            return false;
         }

         if (activity.CanStop())
         {
            activity.Stop();
            return true;
         }

         return false;
      }

      #endregion Activity list control

      #region Abort

      /// <summary>
      /// Abort is offered only while SystemInitiation reports a connection, no abort is already
      /// running, and the activity list has a running activity that can be aborted.
      /// </summary>
      public bool IsAbortEnabled
      {
         get
         {
            if (!SystemInitiation.IsConnected)
            {
               return false;
            }

            if (IsAborting)
            {
               return false;
            }

            return _instrumentActivityList != null &&
                   _instrumentActivityList.IsAnyActivityRunning() &&
                   _instrumentActivityList.IsAbortable();
         }
      }

      /// <summary>
      /// True from the moment Abort accepts a request until AbortPostActivity starts or Disconnect
      /// clears it; IsAbortingChanged fires on each real change.
      /// </summary>
      public bool IsAborting
      {
         get => _aborting;
         set
         {
            if (_aborting != value)
            {
               _aborting = value;
               OnIsAbortingChanged();
            }
         }
      }

      /// <summary>
      /// Gate used by Abort; when false, Abort throws AbortDisabled.
      /// </summary>
      public bool CheckAbort()
      {
         return !IsAborting && IsAbortEnabled && _instrumentActivityList.IsAbortable();
      }

      /// <summary>
      /// Validates that abort is allowed and sets IsAborting. It creates an InstrumentRun for the
      /// abort and lets AbortHandler build the abort activity across all registered modules. The
      /// remaining time shows the abort estimate, the activity list is told to abort, and aborting
      /// of all activities begins.
      /// </summary>
      public void Abort(Guid requestId, InstrumentActivityParametersAbort abortParameters)
      {
         if (!CheckAbort())
         {
            throw new InstrumentException(InstrumentExceptionType.AbortDisabled);
         }

         if (IsAborting)
         {
            return;
         }

         if (!_instrumentActivityList.IsAbortable())
         {
            throw new InstrumentException(InstrumentExceptionType.ActivityCannotBeAborted);
         }

         IsAborting = true;

         // This run is handed to AbortHandler and is not disposed in this method.
         var run = new InstrumentRun(Address);
         // A null parameter object means abort without a wash.
         bool includeWash = abortParameters != null && abortParameters.IncludeWash;

         // AbortPostActivity is called when the abort activity completes and reconnects the
         // modules.
         IInstrumentAbortActivity abortActivity = AbortHandler.Abort(run,
                                                                     includeWash,
                                                                     _moduleHandler.Modules.ToList(),
                                                                     AbortPostActivity);
         // Setting the remaining time before the abort starts shows the abort estimate to the UI
         // immediately.
         InstrumentActivityRemainingTime = abortActivity.EstimatedRuntime;
         _instrumentActivityList.Abort(abortActivity);
         abortActivity.StartAbortingAllInstrumentActivities();
      }

      /// <summary>
      /// Convenience overload that creates its own request id, so the caller cannot correlate
      /// events with a request of its own.
      /// </summary>
      public void Abort(bool washAfterAbort)
      {
         var abortParameters = new InstrumentActivityParametersAbort { IncludeWash = washAfterAbort };
         Abort(Guid.NewGuid(), abortParameters);
      }

      /// <summary>
      /// Runs after an abort activity finishes. It clears IsAborting, opens a new InstrumentLink,
      /// waits up to 35000 for the instrument to be online, and reconnects every module with fresh
      /// instrument properties. It then polls up to 20 times, every 500 ms, while modules are still
      /// offline and the link is ready. Failures become connection initialization errors. As async
      /// void, its completion is not awaited by the caller.
      /// </summary>
      [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "activity")]
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      internal async void AbortPostActivity(IInstrumentActivity activity)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug("->AbortPostActivity");
         }

         // Cleared first, so IsAbortEnabled can turn true again even if the reconnect below fails.
         IsAborting = false;

         try
         {
            // The link is disposed only after the polling task completes, because the loop reads
            // link.IsReady.
            using (var link = new InstrumentLink(false))
            {
               link.ConnectAndWaitUntilOnline(Address, 35000);
               var instrumentProperties = new InstrumentProperties(link.ConnectionData);
               // Reconnect errors are collected into ConnectionInitializationErrors, which feeds
               // IsOnline.
               _moduleHandler.Reconnect(Address, instrumentProperties, ConnectionInitializationErrors);

               if (Logger.IsDebugEnabled)
               {
                  Logger.Debug("---AbortPostActivity waiting for online");
               }

               // The polling runs on the thread pool so Thread.Sleep does not block the awaiting
               // thread.
               await Task.Run(() =>
               {
                  int retriesLeft = 20;
                  // Post-decrement allows at most 20 passes, about 10 seconds of sleeping; the
                  // loop also ends early when all modules are online or the link is no longer
                  // ready.
                  while (!_moduleHandler.IsOnline && link.IsReady && retriesLeft-- > 0)
                  {
                     if (Logger.IsDebugEnabled)
                     {
                        LogDebug(nameof(AbortPostActivity),
                                 FormattableString.Invariant(
                                    $" --Waiting for: {_moduleHandler.GetOfflineModuleNames()}"));
                     }

                     Thread.Sleep(500);
                  }
               });
            }
         }
         catch (Exception e)
         {
            // Any failure here is recorded rather than thrown, because an async void method has no
            // caller to receive it.
            ConnectionInitializationErrors.Add(new InitializationError(e));
            ExceptionHandler.LogException(e);
         }

         if (Logger.IsDebugEnabled)
         {
            LogDebug("<-AbortPostActivity");
         }
      }

      #endregion Abort

      #region Usage

      /// <summary>
      /// Empty or null names are ignored. A start both records the usage event and starts the named
      /// timer, which the ready, failed and aborted methods below stop.
      /// </summary>
      public void LogUsageStart(string name)
      {
         if (string.IsNullOrEmpty(name))
         {
            return;
         }

         UsageHandler.LogUsageStart(name);
         UsageHandler.LogUsageStartTimer(name);
      }

      public void LogUsageReady(string name, InstrumentActivityState state)
      {
         if (string.IsNullOrEmpty(name))
         {
            return;
         }

         UsageHandler.LogUsageReady(name, state);
         UsageHandler.LogUsageStopTimer(name);
      }

      public void LogUsageFailed(string name, string errorCode)
      {
         if (string.IsNullOrEmpty(name))
         {
            return;
         }

         UsageHandler.LogUsageFailed(name, errorCode);
         UsageHandler.LogUsageStopTimer(name);
      }

      public void LogUsageAborted(string name)
      {
         if (string.IsNullOrEmpty(name))
         {
            return;
         }

         UsageHandler.LogUsageAborted(name);
         UsageHandler.LogUsageStopTimer(name);
      }

      /// <summary>
      /// Only increases a counter; no timer is involved.
      /// </summary>
      public void LogUsageIncreaseCounter(string name)
      {
         if (!string.IsNullOrEmpty(name))
         {
            UsageHandler.UsageIncreaseCounter(name);
         }
      }

      /// <summary>
      /// Returns zero for an empty name, and passes zero as the default when the handler has no
      /// time for the name.
      /// </summary>
      public TimeSpan GetUsageTime(string name)
      {
         if (!string.IsNullOrEmpty(name))
         {
            return UsageHandler.GetUsageTime(name, TimeSpan.Zero);
         }

         return TimeSpan.Zero;
      }

      #endregion Usage

      #region Queued activities

      /// <summary>
      /// Priming is built by the standby handler and queued like the other queued activities; a
      /// null activity is returned without being queued.
      /// </summary>
      public IInstrumentActivity Prime(Guid requestId)
      {
         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         IInstrumentActivityInternals activity = StandbyHandler.Prime();
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      /// <summary>
      /// Builds a checkpoint activity from the state that parameters.Start returns and queues it.
      /// The checkpoint is saved against the current chip only when its result is not None, and no
      /// online check is made.
      /// </summary>
      public IInstrumentActivity StartImmobilizationCheckpoint(Guid requestId,
                                                               InstrumentActivityParametersImmobilizationCheckpoint parameters)
      {
         // Start is called before the activity exists, so its state is fixed at construction.
         InstrumentActivityState state = parameters.Start();
         ImmobilizationCheckpoint checkpoint = parameters.ImmobilizationCheckpoint;

         var activity = new ImmobilizationCheckpointActivity(requestId,
                                                             checkpoint.ImmobilizationCheckpointId,
                                                             state);
         _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);

         if (checkpoint.Result != ImmobilizationCheckpointResult.None)
         {
            // CurrentChip is null unless a chip is docked, so the checkpoint is saved with
            // whatever that property returns at this moment.
            parameters.Save(CurrentChip);
         }

         return activity;
      }

      [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
      public IInstrumentActivity StartStandby(Guid requestId, InstrumentActivityParametersStandby standbyParameters)
      {
         if (standbyParameters == null)
         {
            throw new ArgumentNullException(nameof(StartStandby));
         }

         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         // The requested number of days is passed to StandbyHandler.
         IInstrumentActivityInternals activity = StandbyHandler.StartStandby(standbyParameters.Days);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      public IInstrumentActivity StopStandby(Guid requestId)
      {
         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         // Passes true to StopStandby; KillStandby below likewise passes true.
         IInstrumentActivityInternals activity = StandbyHandler.StopStandby(true);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      public IInstrumentActivity KillStandby(Guid requestId)
      {
         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         IInstrumentActivityInternals activity = StandbyHandler.KillStandby(true);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      /// <summary>
      /// Enables or disables standby according to the parameter and queues the resulting activity.
      /// </summary>
      public IInstrumentActivity EnableStandby(Guid requestId, InstrumentActivityParametersEnableStandby standbyParameters)
      {
         if (standbyParameters == null)
         {
            throw new ArgumentNullException(nameof(standbyParameters));
         }

         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         IInstrumentActivityInternals activity = StandbyHandler.EnableStandby(standbyParameters.Enable);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      public IInstrumentActivity SetAnalysisTemperature(Guid requestId,
                                                        InstrumentActivityParametersSetTemperature setTemperatureParameters)
      {
         if (setTemperatureParameters == null)
         {
            throw new ArgumentNullException(nameof(setTemperatureParameters));
         }

         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         // False is passed to the handler here and in SetTrayTemperature.
         IInstrumentActivityInternals activity =
            TemperatureHandler.SetAnalysisTemperature(setTemperatureParameters.Temperature, false);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      public IInstrumentActivity SetTrayTemperature(Guid requestId,
                                                    InstrumentActivityParametersSetTemperature setTemperatureParameters)
      {
         if (setTemperatureParameters == null)
         {
            throw new ArgumentNullException(nameof(setTemperatureParameters));
         }

         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         IInstrumentActivityInternals activity =
            TemperatureHandler.SetTrayTemperature(setTemperatureParameters.Temperature, false);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      public IInstrumentActivity ChangeBufferPosition(Guid requestId,
                                                      InstrumentActivityParametersChangeBufferPosition changePositionParameter)
      {
         if (changePositionParameter == null)
         {
            throw new ArgumentNullException(nameof(changePositionParameter));
         }

         if (ConnectionState != ConnectionState.Online)
         {
            throw new InstrumentOfflineException();
         }

         // Uses the requested buffer position from the parameters.
         IInstrumentActivityInternals activity = BufferHandler.ChangeBufferPosition(changePositionParameter.UsePosition);
         if (activity != null)
         {
            _instrumentActivityList.AddToInstrumentActivityList(requestId, activity);
         }

         return activity;
      }

      #endregion Queued activities

      #region Instant activities

      /// <summary>
      /// Starts an activity outside the queue. It must implement the internal interface, and it
      /// must be allowed to start in the current connection and chip state, otherwise
      /// InstrumentOfflineException is thrown. If an instant activity of the same type is already
      /// running, the new one is disposed and not started, and callers still receive that disposed
      /// object.
      /// </summary>
      private void CheckAndStartInstantActivity(IInstrumentActivity activityGeneric)
      {
         var activity = activityGeneric as IInstrumentActivityInternals;
         if (activity == null)
         {
            throw new ArgumentException(Resources.Instrument__InvalidInstrumentAction, nameof(activityGeneric));
         }

         // Each activity decides from the connection state and chip state whether it may start.
         if (!activity.CanStart(ConnectionState, ChipState))
         {
            throw new InstrumentOfflineException();
         }

         if (!StartInstantActivity(activity))
         {
            activity.Dispose();
         }
      }

      /// <summary>
      /// Each instant hotel action below follows the same pattern: the handler builds the activity,
      /// the request id is stamped on it, and it is started immediately.
      /// </summary>
      public IInstrumentActivity TurnLightOn(Guid requestId)
      {
         IInstrumentActivity activity = SampleHotelHandler.TurnLightOn();
         activity.RequestId = requestId;
         CheckAndStartInstantActivity(activity);
         return activity;
      }

      public IInstrumentActivity TurnLightOff(Guid requestId)
      {
         IInstrumentActivity activity = SampleHotelHandler.TurnLightOff();
         activity.RequestId = requestId;
         CheckAndStartInstantActivity(activity);
         return activity;
      }

      public IInstrumentActivity OpenDoor(Guid requestId)
      {
         IInstrumentActivity activity = SampleHotelHandler.OpenDoor();
         activity.RequestId = requestId;
         CheckAndStartInstantActivity(activity);
         return activity;
      }

      public IInstrumentActivity LockDoor(Guid requestId)
      {
         IInstrumentActivity activity = SampleHotelHandler.LockDoor();
         activity.RequestId = requestId;
         CheckAndStartInstantActivity(activity);
         return activity;
      }

      public IInstrumentActivity UnlockDoor(Guid requestId)
      {
         IInstrumentActivity activity = SampleHotelHandler.UnlockDoor();
         activity.RequestId = requestId;
         CheckAndStartInstantActivity(activity);
         return activity;
      }

      #endregion Instant activities

      public void SendBufferPositionAndOptionReceiveConfirmationToInstrument(BufferPosition position,
                                                                            BufferSelectorOption selectorOptions)
      {
         // The position is converted with "A" as its format argument and the option enum is sent
         // as its integer value.
         BufferHandler.ConfirmBufferPosition(BufferPositionConverter.ToString(position, "A"), (int)selectorOptions);
      }

      public IBuffer Buffer => _buffer;

      #endregion IInstrument members

      #region Instrument properties

      private ILogger Logger { get; set; }
      /// <summary>
      /// Captured in the constructor; RaiseEvent, the event relay, dispatched outputs and the
      /// injection stopper all depend on it.
      /// </summary>
      internal Dispatcher CurrentUiDispatcher { get; set; }

      /// <summary>
      /// Returns "#N/A" while no instrument id is known.
      /// </summary>
      public string InstrumentId
      {
         get
         {
            string id = SystemInitiation?.LastInstrument.InstrumentId;
            if (string.IsNullOrWhiteSpace(id))
            {
               return "#N/A";
            }

            return id;
         }
      }

      /// <summary>
      /// Throws if no IFC is known, because Ifc is read without a null check.
      /// </summary>
      public string IfcType => IfcHandler.Ifc.IfcType;

      #region SystemInitiation Properties

      /// <summary>
      /// Null before Initialize and after Dispose; Connect and Reconnect fall back to the USB
      /// address when it is null.
      /// </summary>
      public InstrumentAddress Address => SystemInitiation?.Address;

      /// <summary>
      /// Falls back to "#N/A" when no type is known. A type starting with the fixed product prefix
      /// in any casing is rewritten as that prefix in its own casing, a space and the upper-cased
      /// remainder, so the prefix followed by "t200" is returned as the prefix, a space and "T200".
      /// </summary>
      public string InstrumentType
      {
         get
         {
            string instrumentType = SystemInitiation?.LastInstrument.InstrumentType;
            if (string.IsNullOrWhiteSpace(instrumentType))
            {
               instrumentType = "#N/A";
            }

            if (instrumentType.StartsWith("Solrato",
                                          StringComparison.OrdinalIgnoreCase))
            {
               // The remainder is taken by the prefix length and upper-cased with invariant rules.
               return "Solrato " + instrumentType.Substring("Solrato".Length).ToUpperInvariant();
            }

            return instrumentType;
         }
      }
      #endregion SystemInitiation Properties

      #endregion Instrument properties

      #region IFC database queries

      /// <summary>
      /// The query excludes the current instrument's id, which requires CurrentInstrument to be
      /// set.
      /// </summary>
      public bool IsIfcUsedInOtherInstrument(string manufactureCode)
      {
         return InstrumentService.IsIfcUsedInOtherInstrument(CurrentInstrument.InstrumentId, manufactureCode);
      }

      public bool IsIfcExistingInDatabase(string manufactureCode)
      {
         return InstrumentService.IsIfcExistingInDatabase(manufactureCode);
      }

      public bool IsExistingIfcInDatabaseOfADifferentIfcType(string manufactureCode)
      {
         var ifc = InstrumentService.GetIfcAndSpotsByManufactureCode(manufactureCode);
         // False both when the IFC is not in the database and when it has the same type as the
         // current one.
         return ifc != null && ifc.IfcType != IfcHandler.Ifc.IfcType;
      }

      #endregion IFC database queries

      /// <summary>
      /// Allows one running instant activity per activity type. It attaches the event forwarders
      /// before running, and HandleFinishedInstantInstrumentActivity removes them on completion. It
      /// returns false, without touching the activity, when that type is already running.
      /// </summary>
      private bool StartInstantActivity(IInstrumentActivityInternals activity)
      {
         if (InstantInstrumentActivityManager.ContainsActivityType(activity))
         {
            return false;
         }

         AddInstrumentActivityEventHandlers(activity);
         InstantInstrumentActivityManager.RunInstantActivity(activity, HandleFinishedInstantInstrumentActivity);
         return true;
      }

      private void HandleFinishedInstantInstrumentActivity(IInstrumentActivity activity)
      {
         RemoveInstrumentActivityEventHandlers(activity);
      }

      /// <summary>
      /// True when no error has Error or Warning severity, which includes an empty list. A list
      /// holding only Information entries also passes.
      /// </summary>
      private static bool CheckInitializationErrors(IEnumerable<IInitializationError> errors)
      {
         foreach (IInitializationError error in errors)
         {
            if (error.Severity == InitializationErrorSeverity.Error ||
                error.Severity == InitializationErrorSeverity.Warning)
            {
               return false;
            }
         }

         return true;
      }

      #region Instantiation of Handlers

      /// <summary>
      /// Alias for the injected ModuleHandlerManager, assigned in Initialize and used for connect,
      /// disconnect, abort and reconnect.
      /// </summary>
      private ModuleHandlerManager _moduleHandler;

      /// <summary>
      /// Creates a fresh set of handlers. Outputs are suspended, both error lists are reset,
      /// registered modules are cleared, and a startup error reporter is installed.
      /// SystemInitiation and every handler are then built, each handler is registered with the
      /// module manager, and post-construction initialization runs. Only after that are errors
      /// reported through NotificationsHandler. A second call replaces the handlers and disposes
      /// the previous MethodHandler.
      /// </summary>
      [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
      private void Initialize(
         IPipelineStage<FullSystemConfiguration> config,
         IPipelineStage<SystemAgnosticConfiguration> agnosticConfig,
         InstrumentPipelineOutputs outputs)
      {
         Logger.Info("---- Create InstrumentManagement ----");

         // A new manager on each call, so instant activities of an earlier Initialize are no
         // longer listed.
         InstantInstrumentActivityManager = new InstantInstrumentActivityManager();
         // Outputs stay suspended until SetCurrentInstrument resumes them after a connection.
         outputs.Suspend();
         outputs.ClearOptionOutputs();

         InstrumentInitializationErrors = new List<IInitializationError>();
         ConnectionInitializationErrors = new List<IInitializationError>();

         _moduleHandler = ModuleHandlerManager;
         // Clearing first keeps handlers of an earlier Initialize from remaining registered next
         // to the new ones.
         _moduleHandler.Clear();

         #region Startup Error Reporting

         // Runtime errors raised during construction are collected into
         // InstrumentInitializationErrors instead of being shown as notifications.
         RunTimeError.SetErrorReporter(new StartupErrorReporter(InstrumentInitializationErrors,
                                                                ModuleHandlerManager));

         #endregion Startup Error Reporting

         #region Initiation of SystemConfigurator

         // The two callbacks run when SystemInitiation connects: one starts module services and
         // the other resolves the DAL instrument.
         SystemInitiation = new SystemInitiation(agnosticConfig.GetValue().SystemVerificationConfiguration,
                                                 StartInstrumentServicesGuiThread,
                                                 SetCurrentInstrument,
                                                 _moduleHandler);
         SystemInitiation.ConnectionStateChanged += SystemInitiation_ConnectionStateChanged;

         #endregion Initiation of SystemConfigurator

         #region Initiation of handlers

         // Notifications returns NotificationsHandler, so the handler is created once and survives
         // later Initialize calls.
         if (Notifications == null)
         {
            NotificationsHandler = new NotificationsHandler(DialogService);
         }

         UsageConfiguration usageConfiguration = agnosticConfig.GetValue().UsageConfiguration;

         // Cached so the mapping from the connected configuration's activity timings runs once per
         // configuration value rather than on every read.
         var activityTimingConfiguration =
            PipelineCore.WithCache(
               config.UnaryOperation(
                  "Get activity timings from connected instrument's configuration",
                  cfg =>
                     MapConfiguration(cfg?.ActivityTimingConfiguration)));

         UsageHandler = new UsageHandler(usageConfiguration, activityTimingConfiguration);

         DiagnosticsHander = new DiagnosticsHandler();

         // This instance is passed twice because it serves the handler through two of the
         // interfaces it implements.
         ChipHandler = new ChipHandler(UsageHandler,
                                       LogHandler,
                                       ExceptionHandler,
                                       this,
                                       this,
                                       InstrumentCommunicationFactory);

         ChipHandler.ChipStateChanged += ChipHandler_ChipStateChanged;

         // The option output is set through the UI dispatcher, so IfcHandler can write it from any
         // thread.
         ISettableValue<string> optionOutput = SettableValue.CreateDispatched(CurrentUiDispatcher, outputs.CreateOptionOutput());

         IfcHandler = new IfcHandler(optionOutput);

         ConfigHandler = new ConfigHandler();
         ConfigHandler.EnvironmentChanged += ConfigHandler_EnvironmentChanged;

         TemperatureHandler = new TemperatureHandler(UsageHandler, LogHandler, ExceptionHandler);
         TemperatureHandler.TemperatureChanged += TemperatureHandler_TemperatureChanged;

         StandbyConfiguration standbyConfiguration = agnosticConfig.GetValue().StandbyConfiguration;

         StandbyHandler = new StandbyHandler(UsageHandler,
                                             standbyConfiguration,
                                             ExceptionHandler);
         StandbyHandler.StandbyStateChanged += StandbyHandler_StandbyStateChanged;

         BufferHandler = new BufferHandler(UsageHandler,
                                           _buffer,
                                           ExceptionHandler);
         // BufferHandler is registered ahead of the other handlers, which are added together
         // further down.
         _moduleHandler.Add(BufferHandler);

         SampleHotelHandler = new SampleHotelHandler(UsageHandler, ExceptionHandler, LogHandler);
         SampleHotelHandler.HotelStateChanged += OnSampleHotelStateChanged;
         // The hotel wraps the sample hotel handler and raises its events through the shared UI
         // event relay.
         Hotel = new InstrumentHotel(SampleHotelHandler, _eventRelay);

         // Creates a new activity list processor and subscribes its events; it must exist before
         // any activity is queued.
         InitializeActivityList();

         #region Rack

         var rackConfiguration = config.UnaryOperation(
            "Get rack configuration from connected instrument's configuration",
            cfg => cfg?.RackConfiguration);

         // Wraps the same rack-name output that the constructor's reagent-rack reaction reads, so
         // names written by RackHandler reach MethodHandler.ReagentStation through that reaction.
         var chipRackName = SettableValue.CreateDispatched(CurrentUiDispatcher,
                                                           outputs.ConnectedInstrumentReagentStationRackName);

         RackHandler = new RackHandler(chipRackName, rackConfiguration);

         #endregion Rack

         ScheduleHandler = new ScheduleHandler();

         PumpHandler = new PumpHandler();
         PumpHandler.PumpsClampedChanged += PumpHandler_PumpsClampedChanged;

         CommunicationHandler = new CommunicationHandler();

         var instrumentServiceModeHandler =
            new InstrumentServiceModeHandler(OnInstrumentServiceModeChanged);

         var licenseHandler = new LicenseHandler();

         // The connected instrument type is written into the pipeline outputs through the UI
         // dispatcher.
         var instrumentTypeHandler =
            new InstrumentTypeHandler(SettableValue.CreateDispatched(CurrentUiDispatcher, outputs.ConnectedInstrumentType));

         // The previous method handler is disposed before its replacement is built.
         if (MethodHandler != null)
         {
            MethodHandler.Dispose();
            MethodHandler = null;
         }

         // Both tool and rack definitions are cached and fall back to empty sets when no
         // configuration is connected.
         var toolDefinitions = PipelineCore.WithCache(
            config.UnaryOperation(
               "Get tools from connected instrument's configuration",
               cfg => cfg?.ToolDefinitions ?? ToolDefinitions.Empty));

         var rackDefinitions = PipelineCore.WithCache(
            config.UnaryOperation(
               "Get tools from connected instrument's configuration",
               cfg => cfg?.RackConfiguration?.RackDefinitions ?? RackDefinitions.Empty));


         MemoryCheckConfiguration memoryCheckConfiguration = agnosticConfig.GetValue().MemoryCheckConfiguration;

         // MethodHandler receives this instance twice, again as two different interfaces.
         MethodHandler = new MethodHandler(LogHandler,
                                           WaitForTemperature,
                                           this,
                                           _moduleHandler,
                                           InstrumentCommunicationFactory,
                                           WaitForTemperatureInternals,
                                           this,
                                           toolDefinitions,
                                           rackDefinitions,
                                           memoryCheckConfiguration);

         AbortHandler = new AbortHandler(UsageHandler, LogHandler, ExceptionHandler);
         AbortHandler.StateChanged += AbortHandler_StateChanged;

         // The feeder reports through UpdateActivityTimers on each timer tick.
         _activityProgressFeeder =
            new ProgressFeeder(new MyDispatcherTimer(), UpdateActivityTimers);

         // Direct field writes set the sentinel values without raising
         // InstrumentActivityRemainingTimeChanged.
         _currentActivityRemainingTime = TimeSpan.MinValue;
         InstrumentActivityEstimatedTime = TimeSpan.MaxValue;
         InstrumentActivityTotalTime = TimeSpan.MinValue;

         // Every handler built above is registered here, so connect, disconnect and abort reach
         // all of them through the module manager.
         _moduleHandler.Add(instrumentTypeHandler);
         _moduleHandler.Add(ChipHandler);
         _moduleHandler.Add(IfcHandler);
         _moduleHandler.Add(ConfigHandler);
         _moduleHandler.Add(TemperatureHandler);
         _moduleHandler.Add(StandbyHandler);
         _moduleHandler.Add(SampleHotelHandler);
         _moduleHandler.Add(RackHandler);
         _moduleHandler.Add(MethodHandler);
         _moduleHandler.Add(UsageHandler);
         _moduleHandler.Add(DiagnosticsHander);
         _moduleHandler.Add(NotificationsHandler);
         _moduleHandler.Add(ScheduleHandler);
         _moduleHandler.Add(PumpHandler);
         _moduleHandler.Add(CommunicationHandler);
         _moduleHandler.Add(instrumentServiceModeHandler);
         _moduleHandler.Add(licenseHandler);
         // Errors from post-construction initialization are collected into the instrument-level
         // list.
         _moduleHandler.InitializeAfterConstruction(InstrumentInitializationErrors);

         #endregion Initiation of handlers

         _injectionStopper = new InjectionStopper(CurrentUiDispatcher);

         // Raised even when no error was recorded, so listeners re-read InitializationErrors after
         // each Initialize.
         OnInitializationErrorsChanged();

         #region Report errors

         // From here on, runtime errors are reported as notifications instead of being collected.
         RunTimeError.SetErrorReporter(_moduleHandler
                                          .GetModuleHandler<NotificationsHandler>());

         #endregion Report errors
      }

      /// <summary>
      /// Maps the multi-system timing settings onto the command-configuration type field by field;
      /// a null input gives null.
      /// </summary>
      private ActivityTimingConfiguration MapConfiguration(
         Solrato.Platform20.Control.Interfaces.MultiSystem.ActivityTimingConfiguration cfg)
      {
         if (cfg is null)
         {
            return null;
         }

         return new ActivityTimingConfiguration(cfg.AbortTime,
                                                cfg.AbortWithWashTime,
                                                cfg.DockTime,
                                                cfg.ChangeSolutionsAfterDockTime,
                                                cfg.UndockTime,
                                                cfg.SetTempTime,
                                                cfg.SetRackTempTime,
                                                cfg.ChangeBufferPositionTime);
      }

      /// <summary>
      /// Passed to InstrumentServiceModeHandler and raises the service-mode event on the UI
      /// dispatcher.
      /// </summary>
      private void OnInstrumentServiceModeChanged(bool enabled)
      {
         RaiseEvent(InstrumentServiceModeChanged,
                    new InstrumentServiceModeChangedEventArgs(enabled));
      }

      /// <summary>
      /// Throws if no configuration has supplied a CommandManager yet.
      /// </summary>
      private MethodRun.CommandManager CreateCommandManagerClone()
      {
         return CommandManager.CreateCopy();
      }

      #endregion Initiation of handlers (GUI handlers)

      #region Service Functions

      /// <summary>
      /// Delegate type matching the two GUI-thread service methods, so StopInstrumentServices can
      /// pass one to Dispatcher.Invoke.
      /// </summary>
      internal delegate void InstrumentServicesGuiThreadHandler(InstrumentProperties instrumentData);

      /// <summary>
      /// Handed to SystemInitiation as its start callback. It routes runtime errors into
      /// ConnectionInitializationErrors while modules and the abort handler connect and modules run
      /// their after-connect setup. Any exception is recorded in that list, and the
      /// NotificationsHandler reporter is restored in every case.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      private void StartInstrumentServicesGuiThread(InstrumentProperties instrumentData)
      {
         // (GUI thread)
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(StartInstrumentServicesGuiThread),
                     FormattableString.Invariant($"threadId={Thread.CurrentThread.ManagedThreadId}"));
         }

         try
         {
            #region Startup Error Reporting

            RunTimeError.SetErrorReporter(new StartupErrorReporter(ConnectionInitializationErrors,
                                                                   ModuleHandlerManager));

            #endregion Startup Error Reporting

            #region Connect to the Instrument

            // Errors reported by modules during connect go into the connection list and later
            // affect IsOnline.
            _moduleHandler.Connect(SystemInitiation.Address, ConnectionInitializationErrors);

            AbortHandler.Connect(SystemInitiation.Address);

            #endregion Connect to the Instrument

            #region Setup instrument modules after the connect

            // Setup runs only after all modules and the abort handler have connected.
            _moduleHandler.SetupAfterConnect(instrumentData, ConnectionInitializationErrors);

            #endregion Setup instrument modules after the connect
         }
         catch (Exception e)
         {
            ExceptionManager.Instance.LogException(e);
            ConnectionInitializationErrors.Add(new InitializationError(e));
         }

         #region Report errors

         // Runs after both success and failure, so notifications are reported normally once
         // connection setup ends.
         RunTimeError.SetErrorReporter(_moduleHandler
                                          .GetModuleHandler<NotificationsHandler>());

         #endregion Report errors
      }

      /// <summary>
      /// Marshals the stop onto the UI dispatcher with a synchronous Invoke, so the caller waits
      /// until services have stopped. Nothing happens when no dispatcher was captured.
      /// </summary>
      private void StopInstrumentServices()
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(StopInstrumentServices),
                     FormattableString.Invariant($"threadId={Thread.CurrentThread.ManagedThreadId}"));
         }

         if (CurrentUiDispatcher != null)
         {
            var method = new InstrumentServicesGuiThreadHandler(StopInstrumentServicesGuiThread);
            // The single null argument matches the delegate's InstrumentProperties parameter.
            CurrentUiDispatcher.Invoke(method, new object[] { null });
         }
      }

      /// <summary>
      /// Disconnects all modules and the abort handler, forgets the current DAL instrument, stops
      /// the activity list's background thread and clears its queue with the ClearedByClient
      /// reason.
      /// </summary>
      private void StopInstrumentServicesGuiThread(InstrumentProperties instrumentData)
      {
         // (GUI thread)
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(StopInstrumentServicesGuiThread),
                     FormattableString.Invariant($"threadId={Thread.CurrentThread.ManagedThreadId}"));
         }

         _moduleHandler.Disconnect();
         AbortHandler.Disconnect();
         // Cleared here without raising CurrentInstrumentChanged; the connection-state handler
         // raises that event separately.
         CurrentInstrument = null;

         _instrumentActivityList.StopBackgroundThread();
         _instrumentActivityList.ClearInstrumentActivityList(
            InstrumentActivityListClearReason.ClearedByClient, null);
      }

      #endregion Service Functions

      #region Instrument DALs

      /// <summary>
      /// Decides whether the chip stored on the controller can stay with the DAL instrument and
      /// adjusts instrument.Chip. saveNeeded is set whenever the entity changed. It returns true
      /// when the state is acceptable and false when the caller must force an undock. Example: a
      /// docked chip whose spots all match the IFC but differs from instrument.Chip is assigned and
      /// returns true.
      /// </summary>
      private bool InitializeAndValidateCurrentChip(
         DalInstrument instrument, bool createdIfc, ref bool saveNeeded)
      {
         // Not docked: any stored chip link is dropped; true is returned for Undocked and false
         // for every other state.
         if (ChipHandler.State != ChipState.Docked)
         {
            if (instrument.Chip != null)
            {
               instrument.Chip = null;
               saveNeeded = true;
            }

            // can be undocked or offline -> no check for chipId needed
            return ChipHandler.State == ChipState.Undocked;
         }

         // A docked chip with an id is looked up with its spots; an empty id falls through to the
         // code after this block.
         if (ChipHandler.CurrentChipId != Guid.Empty)
         {
            Chip chip = InstrumentService.GetLatestChipChipSpotsAndSpots(ChipHandler.CurrentChipId);

            if (chip != null)
            {
               // A chip whose spots do not match the IFC is unlinked and the user is told to
               // change it.
               if (!IsIfcSpotsPresentInChip(chip.ChipSpots, instrument.Ifc))
               {
                  ShowChipMustBeChangedNotification(InstrumentManagerExitCode.IfcAndChipSpotsMismatch);
                  instrument.Chip = null;
                  saveNeeded = true;
                  return false;
               }

               // When the IFC entry was just created, the chip is stored as a new version bound to
               // the new IFC spots.
               if (createdIfc)
               {
                  // this means we changed the IFC manufacture code --> we create a new chipVersion
                  ConnectionInitializationErrors.Add(
                     new InitializationError(
                        Solrato.Platform20.Control.InstrumentManagement.Properties.Resources.DockedChipDoesNotMatchNewIFC,
                        InitializationErrorSeverity.Information));

                  instrument.Chip = CreateNewChipVersion(chip, instrument);
                  saveNeeded = true;
               }
               else if (instrument.Chip != chip)
               {
                  // True only when every IFC spot id already has a chip spot; otherwise a new
                  // version is built so the missing spots are added.
                  bool allSpotsUnchanged =
                     instrument.Ifc.Spots.All(ifcSpot => chip.ChipSpots.Any(chipSpot => chipSpot.Spot.SpotId == ifcSpot.SpotId));

                  if (allSpotsUnchanged)
                  {
                     instrument.Chip = chip;
                     saveNeeded = true;
                  }
                  else
                  {
                     instrument.Chip = CreateNewChipVersion(chip, instrument);
                     saveNeeded = true;
                  }
               }

               return true;
            }

            // The chip stored in QCL controller is not in the DB
            // We have to create a Chip entry in here and add all spots!
            chip = ChipHandler.CreateChipFromInstrumentData(instrument.Ifc);
            // The chip is added to the service but saved only when the caller saves.
            InstrumentService.Add(chip);
            instrument.Chip = chip;
            saveNeeded = true;

            // Recorded as Information, so IsOnline is not affected.
            ConnectionInitializationErrors.Add(new InitializationError(
                                                  string.Format(CultureInfo.CurrentCulture,
                                                                Resources.ChipIdDoesNotExistInDatabase,
                                                                ChipHandler.CurrentChipId), // Parameter {0} = ChipId
                                                  InitializationErrorSeverity.Information));

            return true;
         }

         // A docked state without a chip id is also recorded as Information, but the chip is
         // unlinked and false is returned so the caller undocks.
         ConnectionInitializationErrors.Add(
            new InitializationError(Resources.ChipStateDockedButNoChipId, InitializationErrorSeverity.Information));

         ShowChipMustBeChangedNotification(InstrumentManagerExitCode.UnknownChipUndock);
         instrument.Chip = null;
         saveNeeded = true;
         return false;
      }

      /// <summary>
      /// Reports the reason code as a "Chip must be changed" error through NotificationsHandler.
      /// </summary>
      private void ShowChipMustBeChangedNotification(InstrumentManagerExitCode reasonCode)
      {
         var activityError = new InstrumentActivityError(RunTimeError.CreateExitCode(reasonCode));

         NotificationsHandler.ReportError("Chip must be changed",
                                          activityError.CreateErrorMessage());
      }


      /// <summary>
      ///    Checks that every spot of the IFC exists on the chip (same flow channel and flow cell)
      ///    and that the IFC and the chip have the same number of spots.
      /// </summary>
      /// <param name="chipSpots">The chip spots.</param>
      /// <param name="ifc">The ifc.</param>
      /// <returns>True if the chip spots match the IFC spots.</returns>
      private bool IsIfcSpotsPresentInChip(
         ICollection<ChipSpot> chipSpots, Ifc ifc)
      {
         // For each spot defined for the active IFC check that the chip has a spot with the same channel and flow cell.
         foreach (Spot ifcSpot in ifc.Spots)
         {
            if (!chipSpots.Any(s => (s.Spot.FlowCell == ifcSpot.FlowCell) &&
                                    (s.Spot.FlowChannel == ifcSpot.FlowChannel)))
            {
               // Current chip do not have all the spots defined as the ifc
               // Spot flow channel and/or flow cell different
               Logger.Error(string.Format(CultureInfo.InvariantCulture,
                                          "Spot Ch={0} Fc={1} from current chip is not defined for IFC - Change chip required.",
                                          ifcSpot.FlowChannel,
                                          ifcSpot.FlowCell));
               return false;
            }
         }

         // Check for IFC - No removed spots
         if (ifc.Spots.Count != chipSpots.Count)
         {
            // Example: an IFC with 4 spots and a chip with 5 spots, each IFC spot matched, passes
            // the loop above but fails this count check.
            Logger.Error(string.Format(CultureInfo.InvariantCulture,
                                       "Different number of spots in IFC ({0}) and Chip ({1}) - Change chip required.",
                                       ifc.Spots.Count,
                                       chipSpots.Count));
            return false;
         }

         return true;
      }

      /// <summary>
      /// Normalises with Trim and upper-casing before parsing; an unrecognised text yields
      /// NotSupported rather than an exception.
      /// </summary>
      private static DalInstrumentType ConvertInstrumentTypeToDalType(string instrumentTypeString)
      {
         instrumentTypeString = instrumentTypeString.Trim().ToUpperInvariant();

         if (!InstrumentTypeParser.TryParse(instrumentTypeString,
                                            out DalInstrumentType instrumentType))
         {
            return DalInstrumentType.NotSupported;
         }

         return instrumentType;
      }

      #endregion Instrument DALs

      /// <summary>
      /// Handed to SystemInitiation as a callback once instrument data is known. It finds or
      /// creates the DAL instrument version, verifies the IFC and the chip, saves once if anything
      /// changed, and sets CurrentInstrument. It then resumes pipeline outputs. On any exception
      /// the error is recorded, CurrentInstrument keeps its previous value and the outputs stay
      /// suspended.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
      private void SetCurrentInstrument(InstrumentProperties instrumentData)
      {
         // (GUI thread)
         bool saveNeeded = false;

         try
         {
            #region Verify the SeriesS Instrument is known in DAL

            // Created on the first connection and reused until Disconnect disposes it.
            if (InstrumentService is null)
            {
               InstrumentService = ServiceFactory.CreateInstrumentService();
            }

            IEnumerable<DalInstrument> instrumentList = InstrumentService.GetInstrumentList(instrumentData.InstrumentId);

            // Materialised once so the list is enumerated only once, by the two queries below.
            DalInstrument[] instruments =
               instrumentList as DalInstrument[] ?? instrumentList.ToArray();

            // Picks the highest version whose processing unit equals the reported instrument type,
            // compared ordinally and case-sensitively.
            DalInstrument instrument = instruments
                                       .Where(i =>
                                                 string.Equals(i.ProcessingUnit,
                                                               instrumentData.InstrumentType,
                                                               StringComparison.Ordinal))
                                       .OrderByDescending(i => i.Version)
                                       .Take(1)
                                       .FirstOrDefault();

            if (instrument == null)
            {
               // No matching version: the highest version across all processing units is the basis
               // for the new entry.
               short? maxVersion =
                  instruments
                     .OrderByDescending(i => i.Version)
                     .Take(1)
                     .FirstOrDefault()
                     ?.Version;

               // Nullable arithmetic: with no stored versions maxVersion is null, so null plus one
               // is null and newVersion becomes 1; with versions 1 and 2 it becomes 3.
               int newVersion = (maxVersion + 1) ?? 1;

               // The new entity takes its name from the instrument id and its type from
               // ConvertInstrumentTypeToDalType. A version above short.MaxValue makes short.Parse
               // throw, which the catch below records.
               instrument =
                  new DalInstrument
                  {
                     InstrumentId = instrumentData.InstrumentId,
                     Version = short.Parse(newVersion.ToString(CultureInfo.InvariantCulture),
                                           CultureInfo.InvariantCulture),
                     ProcessingUnit = instrumentData.InstrumentType,
                     Name = instrumentData.InstrumentId.ToString(CultureInfo.InvariantCulture),
                     Active = 1,
                     Hotel = 1,
                     Status = String.Empty,
                     Description = String.Empty,
                     Type = ConvertInstrumentTypeToDalType(instrumentData.InstrumentType)
                  };


               InstrumentService.Add(instrument);
               saveNeeded = true;
            }
            else
            {
               // An existing entry with the Hotel flag at 0 is set to 1 and marked for saving.
               if (instrument.Hotel == 0)
               {
                  instrument.Hotel = 1;
                  saveNeeded = true;
               }
            }

            // May add a new IFC entry; createdIfc then tells the chip check to build a new chip
            // version.
            IfcHandler.VerifyAndIfNecessaryAddCurrentInstrumentIfc(InstrumentService, instrument,
                                                                   out bool createdIfc,
                                                                   ref saveNeeded,
                                                                   ConnectionInitializationErrors);


            #endregion Verify the SeriesS Instrument is known in DAL

            #region Verify the chip associated with current instrument

            // Chip validation needs an IFC, so an instrument without one skips it entirely.
            if (instrument.Ifc != null)
            {
               // Verify chip only if we know its Ifc
               if (!InitializeAndValidateCurrentChip(instrument, createdIfc, ref saveNeeded))
               {
                  // Need to disable chip to trigger GUI - force user posistivly to insert another chip
                  // Disable chip in DAL, do not issue a chip hatch open, IE do not trigger change
                  instrument.Chip = null;
                  // Forced here too, so the undock path always saves even if the check left the
                  // flag unset.
                  saveNeeded = true;

                  // If the chip is docked send a dock undock to release the chip photosensor
                  IInstrumentActivityInternals activity = ChipHandler.Undock(UndockChipPostActivity);

                  // If an undock of this type is already running, the new activity is disposed
                  // instead of started.
                  if (!StartInstantActivity(activity))
                  {
                     activity.Dispose();
                  }
               }
            }

            #endregion Verify the chip associated with current instrument

            // All changes above are written in a single save.
            if (saveNeeded)
            {
               InstrumentService.Save();
            }

            CurrentInstrument = instrument;
            // Resumes the outputs that Initialize and Connect suspended, now that the current
            // instrument is known.
            PipelineOutputs.Resume();
         }
         catch (Exception e)
         {
            ExceptionManager.Instance.LogException(e);
            ConnectionInitializationErrors.Add(new InitializationError(e));
         }
      }

      /// <summary>
      /// Keeps the command manager, prerunner and runtime and consumption estimate in step with the
      /// connected configuration. A null configuration clears all of them, along with the method
      /// handler's command manager and reagent station.
      /// </summary>
      private void OnConnectedInstrumentConfigurationChange(FullSystemConfiguration configuration)
      {
         if (configuration is null)
         {
            CommandManager = null;
            ConnectedInstrumentPrerunner = null;
            RuntimeAndConsumption = null;
            if (MethodHandler != null)
            {
               MethodHandler.CommandManager = null;
               MethodHandler.ReagentStation = null;
            }
         }
         else
         {
            //Testing have shown that we need to crate a deep copy of the prerunner as it will not manage in many error situations if a single one is used for all operations.
            CommandManager = configuration.CommandConfiguration.CreateCopy();
            // The prerunner uses the copied command manager, the hotel's maximum trays per method,
            // the default reagent rack and the rack definitions of the new configuration.
            ConnectedInstrumentPrerunner = new MdlPrerunner(CommandManager,
                                                            configuration.Capabilities.HotelCapabilities
                                                                         .MaxTraysAllowedInMethod,
                                                            configuration.RackConfiguration.DefaultReagentRack,
                                                            configuration.RackConfiguration.RackDefinitions);

            //the RuntimeAndConsumption has no references to the "connectedInstrumentConfiguration" ( when we talk of "ConfigurationChange" ) or to any instrumentconfiguration at the ConstructorStage
            // so no need to reinit the RunTimeAndConsumption
            MethodHandler.CommandManager = CommandManager;
            RuntimeAndConsumption = new RuntimeAndConsumption(ConnectedInstrumentPrerunner,
                                                              UsageHandler,
                                                              configuration.StandbyConsumptionEstimates);
         }
      }

      #region InstrumentActivityList

      private void InitializeActivityList()
      {
         // Subscriptions are made before any activity can be queued, so no list event is missed.
         _instrumentActivityList = new InstrumentActivityListProcessor(this);
         _instrumentActivityList.ItemAdded += InstrumentActivityListOnItemAdded;
         _instrumentActivityList.Cleared += InstrumentActivityListOnCleared;
         _instrumentActivityList.ItemRemoved += InstrumentActivityListOnItemRemoved;
         _instrumentActivityList.ItemRemovedOnRequest += InstrumentActivityListOnItemRemovedOnRequest;
         _instrumentActivityList.ActivityStarting += InstrumentActivityListOnActivityStarting;
         _instrumentActivityList.ActivityReady += InstrumentActivityListOnActivityReady;
      }

      private void InstrumentActivityListOnActivityStarting(object sender, InstrumentActivityEventArgs e)
      {
         // called from instrumentActivityListProcessor (background thread)
         AddInstrumentActivityEventHandlers(e.Activity);
         // Tells the standby handler that an activity has begun running.
         StandbyHandler.InstrumentActivityRunStateChanged(true);
      }

      private void InstrumentActivityListOnActivityReady(object sender, InstrumentActivityEventArgs e)
      {
         // called from instrumentActivityListProcessor (background thread)
         RemoveInstrumentActivityEventHandlers(e.Activity);
         // Standby is told nothing is running only once the queue is empty, not after each
         // activity.
         if (_instrumentActivityList.IsQueueEmpty())
         {
            StandbyHandler.InstrumentActivityRunStateChanged(false);
         }
      }

      /// <summary>
      /// The list handlers below only re-raise list events on the UI dispatcher.
      /// </summary>
      private void InstrumentActivityListOnItemAdded(object sender, InstrumentActivityEventArgs e)
      {
         RaiseEvent(InstrumentActivityListItemAdded, e);
      }

      private void InstrumentActivityListOnCleared(object sender, InstrumentActivityListClearedEventArgs e)
      {
         RaiseEvent(InstrumentActivityListCleared, e);
      }

      private void InstrumentActivityListOnItemRemoved(object sender, InstrumentActivityEventArgs e)
      {
         RaiseEvent(InstrumentActivityListItemRemoved, e);
      }

      private void InstrumentActivityListOnItemRemovedOnRequest(object sender, InstrumentActivityRemovedEventArgs e)
      {
         RaiseEvent(InstrumentActivityListItemRemovedOnRequest, e);
      }

      #endregion InstrumentActivityList

      #region InstrumentActivity

      /// <summary>
      /// Attaches the forwarders for the common activity events and, for method activities, every
      /// method-specific event. Each call must be matched by RemoveInstrumentActivityEventHandlers
      /// when the activity ends, or the activity keeps this instance subscribed.
      /// </summary>
      private void AddInstrumentActivityEventHandlers(IInstrumentActivity activity)
      {
         activity.InstrumentActivityStarted += InstrumentActivityInstrumentActivityStarted;
         activity.InstrumentActivityUpdate += InstrumentActivityInstrumentActivityUpdate;
         activity.InstrumentActivityReady += InstrumentActivityInstrumentActivityReady;

         // Non-method activities only get the three common events.
         var instrumentMethodActivity = activity as IInstrumentMethodActivity;
         if (instrumentMethodActivity != null)
         {
            instrumentMethodActivity.MethodBurstNotification += InstrumentMethodActivity_MethodBurstNotification;
            instrumentMethodActivity.MethodDataReceivedHandshake += MethodActivity_MethodDataReceivedHandshake;
            instrumentMethodActivity.MethodRunStarted += InstrumentMethodActivity_MethodRunStarted;
            instrumentMethodActivity.MethodCycleStarted += InstrumentMethodActivity_MethodCycleStarted;
            instrumentMethodActivity.MethodCurveStarted += InstrumentMethodActivity_MethodCurveStarted;
            instrumentMethodActivity.MethodCurveDataAdded += InstrumentMethodActivity_MethodCurveDataAppend;
            instrumentMethodActivity.MethodReportPointAdded += InstrumentMethodActivity_MethodReportPointAdded;
            instrumentMethodActivity.MethodCycleEventsAdded += InstrumentMethodActivity_MethodCycleEventsAdded;
            instrumentMethodActivity.MethodInjectionDataStarted += InstrumentMethodActivity_MethodInjectionDataStarted;
            instrumentMethodActivity.MethodInjectionDataAdded += InstrumentMethodActivity_MethodInjectionDataAdded;
            instrumentMethodActivity.MethodInjectionDataReady += InstrumentMethodActivity_MethodInjectionDataReady;
            instrumentMethodActivity.MethodCurveReady += InstrumentMethodActivity_MethodCurveReady;
            instrumentMethodActivity.MethodCycleReady += InstrumentMethodActivity_MethodCycleReady;
            instrumentMethodActivity.MethodRunReady += InstrumentMethodActivity_MethodRunReady;
            instrumentMethodActivity.MethodRunFailedToSaveToDatabase +=
               InstrumentMethodActivity_FailedToSaveToDatabase;
            instrumentMethodActivity.MethodNotified += InstrumentActivity_MethodNotified;
            instrumentMethodActivity.MethodStatusMessage += InstrumentActivity_MethodStatusMessage;
            instrumentMethodActivity.ToolReportUpdated += InstrumentMethodActivity_ToolReportUpdated;

            // Unhandled exceptions of a method activity are logged and shown in a dialog.
            instrumentMethodActivity.UnhandledException += InstrumentActivity_UnhandledException;
         }
      }

      /// <summary>
      /// Mirror of AddInstrumentActivityEventHandlers and must unsubscribe the same set.
      /// </summary>
      private void RemoveInstrumentActivityEventHandlers(IInstrumentActivity activity)
      {
         activity.InstrumentActivityStarted -= InstrumentActivityInstrumentActivityStarted;
         activity.InstrumentActivityUpdate -= InstrumentActivityInstrumentActivityUpdate;
         activity.InstrumentActivityReady -= InstrumentActivityInstrumentActivityReady;

         var instrumentMethodActivity = activity as IInstrumentMethodActivity;
         if (instrumentMethodActivity != null)
         {
            instrumentMethodActivity.MethodBurstNotification -= InstrumentMethodActivity_MethodBurstNotification;
            instrumentMethodActivity.MethodDataReceivedHandshake -= MethodActivity_MethodDataReceivedHandshake;
            instrumentMethodActivity.MethodRunStarted -= InstrumentMethodActivity_MethodRunStarted;
            instrumentMethodActivity.MethodCycleStarted -= InstrumentMethodActivity_MethodCycleStarted;
            instrumentMethodActivity.MethodCurveStarted -= InstrumentMethodActivity_MethodCurveStarted;
            instrumentMethodActivity.MethodCurveDataAdded -= InstrumentMethodActivity_MethodCurveDataAppend;
            instrumentMethodActivity.MethodReportPointAdded -= InstrumentMethodActivity_MethodReportPointAdded;
            instrumentMethodActivity.MethodCycleEventsAdded -= InstrumentMethodActivity_MethodCycleEventsAdded;
            instrumentMethodActivity.MethodInjectionDataStarted -= InstrumentMethodActivity_MethodInjectionDataStarted;
            instrumentMethodActivity.MethodInjectionDataAdded -= InstrumentMethodActivity_MethodInjectionDataAdded;
            instrumentMethodActivity.MethodInjectionDataReady -= InstrumentMethodActivity_MethodInjectionDataReady;
            instrumentMethodActivity.MethodCurveReady -= InstrumentMethodActivity_MethodCurveReady;
            instrumentMethodActivity.MethodCycleReady -= InstrumentMethodActivity_MethodCycleReady;
            instrumentMethodActivity.MethodRunReady -= InstrumentMethodActivity_MethodRunReady;
            instrumentMethodActivity.MethodRunFailedToSaveToDatabase -=
               InstrumentMethodActivity_FailedToSaveToDatabase;
            instrumentMethodActivity.MethodNotified -= InstrumentActivity_MethodNotified;
            instrumentMethodActivity.MethodStatusMessage -= InstrumentActivity_MethodStatusMessage;
            instrumentMethodActivity.ToolReportUpdated -= InstrumentMethodActivity_ToolReportUpdated;
            instrumentMethodActivity.UnhandledException -= InstrumentActivity_UnhandledException;
         }
      }

      #region Post activities

      /// <summary>
      /// Runs after docking completes. It stores the docked chip on CurrentInstrument, saves, and
      /// raises chip changed and chip state events. Save failures are logged and rethrown to the
      /// activity.
      /// </summary>
      private void DockChipPostActivity(IInstrumentActivity activity)
      {
         var dockChipActivity = activity as DockChipActivity;

         if (dockChipActivity == null)
         {
            // Only a DockChipActivity can carry the chip, so any other activity type is rejected.
            throw new ArgumentOutOfRangeException(nameof(activity));
         }

         CurrentInstrument.Chip = dockChipActivity.Chip;


         try
         {
            InstrumentService.Save();
            OnCurrentChipChanged();
            OnChipStateChanged(new ChipStateChangedEventArgs(ChipState));
         }
         catch (Exception e)
         {
            ExceptionManager.Instance.LogException(e);
            throw;
         }
      }

      private static void UndockChipPostActivity(IInstrumentActivity activity)
      {
         // Nothing to do at the moment
      }

      #endregion Post activities

      #endregion InstrumentActivity

      #region Events invocation

      /// <summary>
      /// Lets other components ask for the chip events to be raised again with the current state.
      /// </summary>
      void ICurrentState.SendChipStateUpdate()
      {
         OnCurrentChipChanged();
         OnChipStateChanged(new ChipStateChangedEventArgs(ChipState));
      }

      private void OnIsAbortingChanged()
      {
         RaiseEvent(IsAbortingChanged);
      }

      private void OnIsOnlineChanged()
      {
         RaiseEvent(IsOnlineChanged);
      }

      private void OnCurrentChipChanged()
      {
         RaiseEvent(CurrentChipChanged);
      }

      private void OnCurrentInstrumentChanged()
      {
         RaiseEvent(CurrentInstrumentChanged);
      }

      private void OnEnvironmentChanged()
      {
         RaiseEvent(EnvironmentChanged);
      }


      /// <summary>
      /// Also pushes an AbortEnabledChanged update to the current activity, if there is one, so
      /// that activity's listeners learn of the change.
      /// </summary>
      private void OnIsAbortEnabledChanged()
      {
         RaiseEvent(IsAbortEnabledChanged);
         _instrumentActivityList.GetCurrentActivity()
                                ?.SendInstrumentActivityUpdate(InstrumentActivityUpdateReason.AbortEnabledChanged);
      }

      private void OnInstrumentStateChanged()
      {
         RaiseEvent(InstrumentStateChanged);
      }

      private void OnAbortStateChanged()
      {
         RaiseEvent(AbortStateChanged);
      }

      private void OnInitializationErrorsChanged()
      {
         RaiseEvent(InitializationErrorsChanged);
      }

      /// <summary>
      /// Posts the delegate asynchronously with BeginInvoke, so handlers run later on the UI thread
      /// and the caller does not wait. Nothing is raised when there is no subscriber or no
      /// dispatcher.
      /// </summary>
      private void RaiseEvent(EventHandler eventItem)
      {
         if (eventItem != null)
         {
            // The delegate list is taken at the moment of the call; handlers added afterwards are
            // not included in this invocation.
            CurrentUiDispatcher?.BeginInvoke(eventItem, this, new EventArgs());
         }
      }

      /// <summary>
      /// Generic variant for events with typed arguments, with the same posting behaviour.
      /// </summary>
      private void RaiseEvent<T>(EventHandler<T> eventItem, T e) where T : EventArgs
      {
         if (eventItem != null)
         {
            CurrentUiDispatcher?.BeginInvoke(eventItem, this, e);
         }
      }

      private void OnConnectionStateChanged(ConnectionStateChangedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnConnectionStateChanged), args.State.ToString());
         }

         RaiseEvent(ConnectionStateChanged, args);
      }

      private void OnInstrumentActivityStarted(InstrumentActivityStartedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnInstrumentActivityStarted),
                     FormattableString.Invariant(
                        $"\"{args.Activity.DisplayName}\" {args.Activity.RequestId}"));
         }

         RaiseEvent(InstrumentActivityStarted, args);
      }

      private void OnInstrumentActivityRemainingTimeChanged()
      {
         RaiseEvent(InstrumentActivityRemainingTimeChanged);
      }


      /// <summary>
      /// Re-raises the activity update, and for AbortEnabledChanged also raises AbortStateChanged
      /// so abort state listeners refresh.
      /// </summary>
      private void OnInstrumentActivityUpdate(InstrumentActivityUpdateDuringRunEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnInstrumentActivityUpdate),
                     FormattableString.Invariant(
                        $"\"{args.Activity.DisplayName}\" {args.Activity.RequestId}, Reason={args.Reason}"));
         }

         RaiseEvent(InstrumentActivityUpdateDuringRun, args);

         if (args.Reason == InstrumentActivityUpdateReason.AbortEnabledChanged)
         {
            OnAbortStateChanged();
         }
      }

      /// <summary>
      /// When the queue has emptied, the schedule check starts before listeners hear that the
      /// activity is ready.
      /// </summary>
      private void OnInstrumentActivityReady(InstrumentActivityReadyEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnInstrumentActivityReady),
                     FormattableString.Invariant(
                        $"\"{args.Activity.DisplayName}\" {args.Activity.RequestId}"));
         }

         if (_instrumentActivityList.IsQueueEmpty())
         {
            ScheduleHandler.StartCheckSchedule();
         }

         RaiseEvent(InstrumentActivityReady, args);
      }

      private void OnTemperatureChanged(TemperatureChangedEventArgs e)
      {
         RaiseEvent(TemperatureChanged, e);
      }

      private void OnChipStateChanged(ChipStateChangedEventArgs e)
      {
         RaiseEvent(ChipStateChanged, e);
      }

      private void OnStandbyStateChanged(StandbyStateChangedEventArgs e)
      {
         RaiseEvent(StandbyStateChanged, e);
      }

      private void OnSampleHotelStateChanged(object sender, SampleHotelStateChangedEventArgs e)
      {
         RaiseEvent(SampleHotelStateChanged, e);
      }

      private void OnMethodBurstNotification(MethodBurstNotificationEventArgs e)
      {
         RaiseEvent(MethodBurstNotification, e);
      }

      private void OnMethodDataReceivedHandshake(MethodDataReceivedHandshakeEventArgs e)
      {
         RaiseEvent(MethodDataReceivedHandshake, e);
      }

      /// <summary>
      /// Writes lines of the form prefix, procedure name, a colon, and the message, formatted with
      /// the invariant culture.
      /// </summary>
      private void LogDebug(string procedureName, string message = "")
      {
         Logger.Debug(
            FormattableString.Invariant(
               $"{LogPrefix}{procedureName}: {message}"));
      }


      private void OnMethodRunStarted(MethodRunStartedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodRunStarted),
                     FormattableString.Invariant(
                        $"CycleCount={args.NumberOfCycles}, resultsGenerated={args.IsResultDataGenerated}, stoppableInjections={args.HasStoppableInjections}"));
         }

         RaiseEvent(MethodRunStarted, args);
      }

      /// <summary>
      /// Uses the cycle's action name to build usage keys, for example "Run.CycleCount" and
      /// "Run.CycleTime" for ActionName "Run". The counter is incremented and the timer started
      /// here, and the timer is stopped in OnMethodCycleReady.
      /// </summary>
      private void OnMethodCycleStarted(MethodCycleStartedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodCycleStarted),
                     FormattableString.Invariant($"cycle={args.Cycle?.CycleNumber}"));
         }

         LogUsageIncreaseCounter(args.ActionName + ".CycleCount");
         UsageHandler.LogUsageStartTimer(args.ActionName + ".CycleTime");

         RaiseEvent(MethodCycleStarted, args);
      }

      private void OnMethodCurveStarted(MethodCurveStartedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodCurveStarted),
                     FormattableString.Invariant(
                        $"name={args.Curve.CurveName}, type={args.Curve.CurveType}"));
         }

         RaiseEvent(MethodCurveStarted, args);
      }

      private void OnMethodCurveDataAppend(MethodCurveDataAddedEventArgs args)
      {
         RaiseEvent(MethodCurveDataAppend, args);
      }

      private void OnMethodCurveReady(MethodCurveReadyEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodCurveReady),
                     FormattableString.Invariant($"name={args.Curve.CurveName}"));
         }

         RaiseEvent(MethodCurveReady, args);
      }

      private void OnMethodCycleReady(MethodCycleReadyEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodCycleReady),
                     FormattableString.Invariant($"cycle={args.Cycle?.CycleNumber}"));
         }

         // Stops the timer started for the same action name in OnMethodCycleStarted.
         UsageHandler.LogUsageStopTimer(args.ActionName + ".CycleTime");

         RaiseEvent(MethodCycleReady, args);
      }

      private void OnMethodRunReady(MethodRunReadyEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodRunReady),
                     FormattableString.Invariant($"exitCode={args.ExitCode}"));
         }

         RaiseEvent(MethodRunReady, args);
      }

      private void OnMethodRunFailedToSaveToDatabase(MethodRunFailedToSaveToDatabaseEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodRunFailedToSaveToDatabase));
         }

         RaiseEvent(MethodRunFailedToSaveToDatabase, args);
      }

      private void OnMethodInjectionDataStarted(MethodInjectionDataEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodInjectionDataStarted),
                     FormattableString.Invariant(
                        $"curve={args.Curve?.CurveName}, index={args.InjectionData.Index}, startTime={args.InjectionData.StartTime}"));
         }

         // Injections are counted only when the event asks for it, under the action name plus
         // ".InjectCount".
         if (args.LogInjectionPulse)
         {
            LogUsageIncreaseCounter(args.ActionName + ".InjectCount");
         }

         RaiseEvent(MethodInjectionDataStarted, args);
      }

      private void OnMethodInjectionDataAdded(MethodInjectionDataEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            // A missing stop time is logged as -1.
            LogDebug(nameof(OnMethodInjectionDataAdded),
                     FormattableString.Invariant(
                        $"curve={args.Curve?.CurveName}, index={args.InjectionData.Index}, stopTime={args.InjectionData.StopTime ?? -1}"));
         }

         RaiseEvent(MethodInjectionDataAdded, args);
      }

      private void OnMethodInjectionDataReady(MethodInjectionDataEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodInjectionDataReady), FormattableString.Invariant(
                        $"curve={args.Curve?.CurveName}, index={args.InjectionData.Index}, readyTime={args.InjectionData.ReadyTime}"));
         }

         RaiseEvent(MethodInjectionDataReady, args);
      }

      private void OnMethodNotified(MethodNotifiedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodNotified), args.Message ?? "null");
         }

         RaiseEvent(MethodNotified, args);
      }

      private void OnMethodStatusMessage(MethodStatusMessageEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodStatusMessage), args.Message ?? "null");
         }

         RaiseEvent(MethodStatusMessage, args);
      }

      private void OnMethodCycleEventsAdded(MethodCycleEventEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodCycleEventsAdded), string.Join("\n", args.CycleEvents));
         }

         RaiseEvent(MethodCycleEventsAdded, args);
      }

      private void OnMethodReportPointAdded(MethodReportPointAddedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnMethodReportPointAdded),
                     FormattableString.Invariant($"curve={args.Curve.CurveName}, rp={args.ReportPoint}"));
         }

         RaiseEvent(MethodReportPointAdded, args);
      }

      private void OnToolReportUpdated(ToolReportUpdatedEventArgs e)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(OnToolReportUpdated));
         }

         RaiseEvent(ToolReportUpdated, e);
      }

      #endregion Events invocation

      #region IDisposable

      /// <summary>
      /// Standard dispose pattern: the managed cleanup runs once, and the finalizer is suppressed
      /// afterwards.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// The finalizer only marks the object disposed, because disposing is false on that path.
      /// </summary>
      ~Instrument()
      {
         Dispose(false);
      }

      /// <summary>
      /// Unsubscribes and disposes SystemInitiation, then disconnects, unsubscribes and disposes
      /// the handlers listed, nulling each one, and disposes the activity list. The _disposed flag
      /// makes repeated calls return immediately.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (_disposed)
         {
            return;
         }

         if (disposing)
         {
            // The handler is removed before disposal, so no connection-state callback reaches a
            // half-disposed instance.
            if (SystemInitiation != null)
            {
               SystemInitiation.ConnectionStateChanged -= SystemInitiation_ConnectionStateChanged;
               SystemInitiation.Dispose();
               SystemInitiation = null;
            }

            if (ChipHandler != null)
            {
               ChipHandler.ChipStateChanged -= ChipHandler_ChipStateChanged;
               ((IInstrumentModuleHandler)ChipHandler).Disconnect();
               ChipHandler.Dispose();
               ChipHandler = null;
            }

            if (IfcHandler != null)
            {
               ((IInstrumentModuleHandler)IfcHandler).Disconnect();
               IfcHandler.Dispose();
               IfcHandler = null;
            }

            if (TemperatureHandler != null)
            {
               TemperatureHandler.TemperatureChanged -= TemperatureHandler_TemperatureChanged;
               ((IInstrumentModuleHandler)TemperatureHandler).Disconnect();
               TemperatureHandler.Dispose();
               TemperatureHandler = null;
            }

            if (StandbyHandler != null)
            {
               StandbyHandler.StandbyStateChanged -= StandbyHandler_StandbyStateChanged;
               ((IInstrumentModuleHandler)StandbyHandler).Disconnect();
               StandbyHandler.Dispose();
               StandbyHandler = null;
            }

            if (SampleHotelHandler != null)
            {
               SampleHotelHandler.HotelStateChanged -= OnSampleHotelStateChanged;
               SampleHotelHandler.Dispose();
               SampleHotelHandler = null;
            }

            if (MethodHandler != null)
            {
               ((IInstrumentModuleHandler)MethodHandler).Disconnect();
               MethodHandler.Dispose();
               MethodHandler = null;
            }

            _instrumentActivityList?.Dispose();
         }

         _disposed = true;
      }

      #endregion IDisposable

      #region Event handlers

      /// <summary>
      /// Applies each connection state reported by SystemInitiation. Boot-error and blocked flags
      /// are updated first, services are stopped on the UI thread for the terminal states, and the
      /// stored state is set before events are raised. Power-save prevention is turned on only for
      /// Online.
      /// </summary>
      private void SystemInitiation_ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            Logger.Debug("SystemInitiation_ConnectionStateChanged=" + args.State);
         }

         // Updated for every state, before the switch.
         HasInstrumentBootErrors = args.HasInstrumentBootErrors;
         IsConnectionBlocked = args.IsConnectionBlocked;

         switch (args.State)
         {
            // Services are stopped synchronously before the state is recorded, so listeners never
            // see NotConnected while modules are still running.
            case ConnectionState.NotConnected:
               StopInstrumentServices();
               _connectionState = ConnectionState.NotConnected;
               OnConnectionStateChanged(args);
               OnIsOnlineChanged();
               OnCurrentInstrumentChanged();
               OnCurrentChipChanged();
               OnChipStateChanged(new ChipStateChangedEventArgs(ChipState));
               PowerSavePrevention(false);
               break;

            // Like NotConnected, but also forces InstrumentState to Idle and raises no
            // IsOnlineChanged event.
            case ConnectionState.Faulted:
               InstrumentState = InstrumentState.Idle;
               StopInstrumentServices();
               _connectionState = ConnectionState.Faulted;
               OnConnectionStateChanged(args);
               OnCurrentInstrumentChanged();
               OnCurrentChipChanged();
               OnChipStateChanged(new ChipStateChangedEventArgs(ChipState));
               PowerSavePrevention(false);
               break;

            // Offline stops services but raises only the connection-state event, so instrument and
            // chip listeners are not notified.
            case ConnectionState.Offline:
               StopInstrumentServices();
               _connectionState = ConnectionState.Offline;
               OnConnectionStateChanged(args);
               PowerSavePrevention(false);
               break;

            // The instrument counts as busy while the connection is being initiated.
            case ConnectionState.Initiating:
               InstrumentState = InstrumentState.Busy;
               _connectionState = ConnectionState.Initiating;
               OnConnectionStateChanged(args);
               break;

            case ConnectionState.Loading:
               _connectionState = ConnectionState.Loading;
               OnConnectionStateChanged(args);
               break;

            case ConnectionState.Online:
               InstrumentState = InstrumentState.Idle;
               // When errors or warnings exist, the event arguments are rebuilt to carry the
               // current InitializationErrors, so listeners receive them with the Online event.
               if (!CheckInitializationErrors(InitializationErrors))
               {
                  args = new ConnectionStateChangedEventArgs(ConnectionState.Online,
                                                             args.InstrumentAddress,
                                                             args.HasInstrumentBootErrors,
                                                             InitializationErrors);
               }

               // The state is stored before events, so IsOnline reads the new value inside
               // handlers.
               _connectionState = ConnectionState.Online;
               OnConnectionStateChanged(args);
               OnIsOnlineChanged();
               OnCurrentInstrumentChanged();
               OnCurrentChipChanged();
               OnChipStateChanged(new ChipStateChangedEventArgs(ChipState));
               OnInitializationErrorsChanged();
               // Online is the only state that keeps the system awake.
               PowerSavePrevention(true);
               break;
         }
      }

      /// <summary>
      /// Marks the instrument busy, sets remaining and estimated time to the activity's estimate,
      /// resets total time to zero and starts the progress feeder. It logs usage start under the
      /// activity name, then raises started and abort-enabled events.
      /// </summary>
      private void InstrumentActivityInstrumentActivityStarted(object sender, InstrumentActivityStartedEventArgs args)
      {
         InstrumentState = InstrumentState.Busy;
         InstrumentActivityRemainingTime = args.Activity.EstimatedRuntime;
         InstrumentActivityEstimatedTime = args.Activity.EstimatedRuntime;
         InstrumentActivityTotalTime = TimeSpan.Zero;
         // The feeder starts counting down from the estimate and calls UpdateActivityTimers as it
         // runs.
         _activityProgressFeeder.Start(args.Activity.EstimatedRuntime, args.Activity);
         LogUsageStart(args.Activity.Name);
         OnInstrumentActivityStarted(args);
         OnIsAbortEnabledChanged();
      }

      /// <summary>
      /// Callback from the progress feeder. Estimated time is the sum of remaining and elapsed
      /// time, so 40 s remaining after 20 s elapsed gives an estimate of 60 s.
      /// </summary>
      private void UpdateActivityTimers(object activityObject, TimeSpan remainingTime, TimeSpan totalTime)
      {
         InstrumentActivityRemainingTime = remainingTime;
         InstrumentActivityTotalTime = totalTime;
         InstrumentActivityEstimatedTime = remainingTime.Add(totalTime);
      }

      private void UpdateActivityTimersDuringPause(object activityObject, TimeSpan remainingTime, TimeSpan totalTime)
      {
      }

      /// <summary>
      /// Pause switches the feeder to a no-op update procedure and pauses it, while resume
      /// continues it. A changed runtime restarts the feeder from the new estimate and returns
      /// early, so that update is not forwarded. Every other reason, including pause and resume, is
      /// forwarded.
      /// </summary>
      private void InstrumentActivityInstrumentActivityUpdate(object sender, InstrumentActivityUpdateDuringRunEventArgs e)
      {
         if (e.Reason == InstrumentActivityUpdateReason.ProgressCountdownPaused)
         {
            _activityProgressFeeder.SetPauseUpdateProcedure(UpdateActivityTimersDuringPause);
            _activityProgressFeeder.Pause();
         }

         if (e.Reason == InstrumentActivityUpdateReason.ProgressCountdownResumed)
         {
            _activityProgressFeeder.Continue();
         }

         // Restarting from the new estimate resets the feeder's countdown to the updated runtime.
         if (e.Reason == InstrumentActivityUpdateReason.EstimatedRuntimeChanged)
         {
            _activityProgressFeeder.Stop();
            _activityProgressFeeder.Start(e.Activity.EstimatedRuntime, e.Activity);
            return;
         }

         OnInstrumentActivityUpdate(e);
      }

      /// <summary>
      /// Marks the instrument idle, resets remaining time to the MinValue sentinel and stops the
      /// feeder. Usage is logged by final state, ready and abort-enabled events are raised, and the
      /// run service of a method activity is disposed.
      /// </summary>
      private void InstrumentActivityInstrumentActivityReady(object sender, InstrumentActivityReadyEventArgs args)
      {
         InstrumentState = InstrumentState.Idle;
         InstrumentActivityRemainingTime = TimeSpan.MinValue;
         _activityProgressFeeder.Stop();

         // Only Ready, Failed and Aborted are logged; other final states leave usage untouched and
         // its timer running.
         switch (args.Activity.State)
         {
            case InstrumentActivityState.Ready:
               LogUsageReady(args.Activity.Name, args.Activity.State);
               break;
            case InstrumentActivityState.Failed:
               // A failed activity without an error object is logged with "NA" as its code.
               LogUsageFailed(args.Activity.Name,
                              args.Activity.Error != null ? args.Activity.Error.ErrorCode : "NA");
               break;
            case InstrumentActivityState.Aborted:
               LogUsageAborted(args.Activity.Name);
               break;
         }

         // The run service is disposed only after listeners have been notified.
         OnInstrumentActivityReady(args);
         OnIsAbortEnabledChanged();

         (args.Activity as MethodActivity)?.RunService.Dispose();
      }

      private void ConfigHandler_EnvironmentChanged(object sender, EventArgs e)
      {
         OnEnvironmentChanged();
      }

      /// <summary>
      /// When nothing is queued or running and standby is counting down with time left, the standby
      /// remaining time is shown as the activity remaining time.
      /// </summary>
      private void StandbyHandler_StandbyStateChanged(object sender, StandbyStateChangedEventArgs args)
      {
         if (_instrumentActivityList.IsIdle() &&
             StandbyHandler.State == StandbyState.Running &&
             StandbyHandler.RemainingTime > TimeSpan.Zero)
         {
            InstrumentActivityRemainingTime = StandbyHandler.RemainingTime;
         }

         OnStandbyStateChanged(args);
      }

      private void TemperatureHandler_TemperatureChanged(object sender, TemperatureChangedEventArgs args)
      {
         OnTemperatureChanged(args);
      }

      /// <summary>
      /// Forwards the chip state. When the chip becomes undocked while CurrentInstrument still
      /// references a chip, the reference is removed and saved, and CurrentChipChanged is raised.
      /// Save failures are logged and rethrown to the raising handler.
      /// </summary>
      private void ChipHandler_ChipStateChanged(object sender, ChipStateChangedEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(ChipHandler_ChipStateChanged), args.State.ToString());
         }

         OnChipStateChanged(args);

         if (args.State == ChipState.Undocked && CurrentInstrument?.Chip != null)
         {
            CurrentInstrument.Chip = null;
            try
            {
               InstrumentService.Save();
               OnCurrentChipChanged();
            }
            catch (Exception e)
            {
               ExceptionManager.Instance.LogException(e);
               throw;
            }
         }
      }

      /// <summary>
      /// Only logs the new clamp state; no event is raised.
      /// </summary>
      private void PumpHandler_PumpsClampedChanged(object sender, EventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(PumpHandler_PumpsClampedChanged),
                     FormattableString.Invariant($"pumpsClamped={PumpHandler.PumpsClamped}"));
         }
      }

      private void InstrumentMethodActivity_MethodBurstNotification(object sender, MethodBurstNotificationEventArgs e)
      {
         OnMethodBurstNotification(e);
      }

      private void MethodActivity_MethodDataReceivedHandshake(object sender, MethodDataReceivedHandshakeEventArgs e)
      {
         OnMethodDataReceivedHandshake(e);
      }

      /// <summary>
      /// Links the injection stopper to the stopper of the run now starting and replaces the run's
      /// environment snapshot with a refreshed one before forwarding the event.
      /// </summary>
      private void InstrumentMethodActivity_MethodRunStarted(object sender, MethodRunStartedEventArgs args)
      {
         var methodActivity = sender as MethodActivity;
         if (methodActivity != null)
         {
            // Only MethodActivity senders expose a run manager; for other senders the StopManager
            // keeps its previous value.
            _injectionStopper.StopManager = methodActivity.MethodRunManager.InjectionStopper;
         }

         args.Run.EnvironmentKeyWord = ConfigHandler.CollectRefreshedInstrumentEnvironment().ToXml();
         OnMethodRunStarted(args);
      }

      private void InstrumentMethodActivity_MethodCycleStarted(object sender, MethodCycleStartedEventArgs args)
      {
         CurrentCycleNumber = args.Cycle.CycleNumber;
         OnMethodCycleStarted(args);
      }

      private void InstrumentMethodActivity_MethodCurveStarted(object sender, MethodCurveStartedEventArgs args)
      {
         OnMethodCurveStarted(args);
      }

      private void InstrumentMethodActivity_MethodCurveDataAppend(object sender, MethodCurveDataAddedEventArgs args)
      {
         OnMethodCurveDataAppend(args);
      }

      private void InstrumentMethodActivity_MethodCurveReady(object sender, MethodCurveReadyEventArgs args)
      {
         OnMethodCurveReady(args);
      }

      private void InstrumentMethodActivity_MethodCycleReady(object sender, MethodCycleReadyEventArgs args)
      {
         OnMethodCycleReady(args);
      }

      /// <summary>
      /// Unlinks the injection stopper and resets the cycle number to 0 before forwarding the
      /// event.
      /// </summary>
      private void InstrumentMethodActivity_MethodRunReady(object sender, MethodRunReadyEventArgs args)
      {
         _injectionStopper.StopManager = null;
         CurrentCycleNumber = 0;
         OnMethodRunReady(args);
      }

      private void InstrumentMethodActivity_FailedToSaveToDatabase(object sender,
                                                                   MethodRunFailedToSaveToDatabaseEventArgs args)
      {
         OnMethodRunFailedToSaveToDatabase(args);
      }

      private void InstrumentMethodActivity_MethodInjectionDataStarted(object sender, MethodInjectionDataEventArgs args)
      {
         OnMethodInjectionDataStarted(args);
      }

      private void InstrumentMethodActivity_MethodInjectionDataAdded(object sender, MethodInjectionDataEventArgs args)
      {
         OnMethodInjectionDataAdded(args);
      }

      private void InstrumentMethodActivity_MethodInjectionDataReady(object sender, MethodInjectionDataEventArgs args)
      {
         OnMethodInjectionDataReady(args);
      }

      private void InstrumentMethodActivity_MethodCycleEventsAdded(object sender, MethodCycleEventEventArgs args)
      {
         OnMethodCycleEventsAdded(args);
      }

      private void InstrumentMethodActivity_MethodReportPointAdded(object sender, MethodReportPointAddedEventArgs args)
      {
         OnMethodReportPointAdded(args);
      }

      private void InstrumentActivity_MethodNotified(object sender, MethodNotifiedEventArgs args)
      {
         OnMethodNotified(args);
      }

      private void InstrumentActivity_MethodStatusMessage(object sender, MethodStatusMessageEventArgs args)
      {
         OnMethodStatusMessage(args);
      }

      private void InstrumentMethodActivity_ToolReportUpdated(object sender, ToolReportUpdatedEventArgs e)
      {
         OnToolReportUpdated(e);
      }

      /// <summary>
      /// Logs the exception and then shows it in a dialog through a synchronous Invoke on the UI
      /// dispatcher, so the raising thread waits until that Invoke completes.
      /// </summary>
      private void InstrumentActivity_UnhandledException(
         object sender,
         Solrato.Platform20.Control.Interfaces.EventArgsInstrument.UnhandledExceptionEventArgs args)
      {
         if (Logger.IsDebugEnabled)
         {
            LogDebug(nameof(InstrumentActivity_UnhandledException), args.UnhandledException.Message);
         }

         ExceptionHandler.LogException(args.UnhandledException);
         CurrentUiDispatcher.Invoke(new Action(() => DialogService.ShowException(args.UnhandledException)));
      }

      /// <summary>
      /// Copies the abort handler's state, and while aborting shows the handler's estimated abort
      /// time as the activity estimate.
      /// </summary>
      private void AbortHandler_StateChanged(object sender, EventArgs e)
      {
         AbortState = AbortHandler.State;
         if (AbortState == AbortState.Aborting)
         {
            InstrumentActivityEstimatedTime = AbortHandler.EstimatedAbortTime;
         }
      }

      #endregion Event handlers

      /// <summary>
      /// Uses the Win32 SetThreadExecutionState call. When activating, continuous mode with
      /// system-required and away-mode-required flags keeps the machine from sleeping. Otherwise
      /// continuous mode alone clears those requirements. The setting applies per calling thread,
      /// so it is reset by the thread that handles connection-state changes.
      /// </summary>
      private static void PowerSavePrevention(bool activatePowerSavePrevention)
      {
         if (activatePowerSavePrevention)
         {
            NativeMethods.SetThreadExecutionState(NativeMethods.ThreadExecutionState.EsAwaymodeRequired |
                                                  NativeMethods.ThreadExecutionState.EsContinuous |
                                                  NativeMethods.ThreadExecutionState.EsSystemRequired);
            return;
         }

         NativeMethods.SetThreadExecutionState(NativeMethods.ThreadExecutionState.EsContinuous);
      }

      /// <summary>
      /// Chooses help content from the current DAL instrument's type; with no instrument, or a type
      /// of neither series, Default is returned.
      /// </summary>
      public HelpContentType CurrentHelpContentType
      {
         get
         {
            if (CurrentInstrument != null)
            {
               if (CurrentInstrument.Type.IsSeries1InstrumentType())
               {
                  return HelpContentType.Series1;
               }

               if (CurrentInstrument.Type.IsSeries8InstrumentType())
               {
                  return HelpContentType.Series8;
               }
            }

            return HelpContentType.Default;
         }
      }
   }
}
