/*
 * Acts as the application-side facade over one IInstrument. It forwards instrument state, routes
 * queued activities through an InstrumentActivityManager and instant ones through an
 * InstrumentInstantActivityManager, records completions in a CompletedActivitesManager, and
 * re-raises instrument events as its own. The constructor subscribes to activity, chip,
 * temperature and list-cleared events for the object's whole life. Connect adds the method-run,
 * removal, temperature-wait and service-mode handlers, and Disconnect removes them again, so the
 * two calls should be paired. Events about chips, temperatures, remaining time and service mode
 * are posted to the dispatcher captured at construction, while queue events are raised on the
 * calling thread. Method templates and runs are saved and opened through IControlService
 * instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Resources.Exceptions;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ApplicationManagement.InstrumentActionManagement;
using Solrato.Platform20.Control.GriffinServices;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using ConnectionState = Solrato.Platform20.Control.Interfaces.Defines.ConnectionState;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity;
using Solrato.Platform20.Control.Interfaces.EventArgsMethodRun;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics;
using Solrato.Platform20.Control.Interfaces.Mdl;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using InstrumentActivityQueue = Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
#pragma warning disable 1591

namespace Solrato.Platform20.Control.ApplicationManagement
{
	/// <summary>
	/// Exported through MEF as IControlSoftware. The instance also acts as the IServiceModeWatcher
	/// and context object handed to GriffinServiceHost.Initialize and to the
	/// InstrumentActivityManager constructor.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	[Export(typeof(IControlSoftware))]
	public class ControlSoftware : IControlSoftware, IServiceModeWatcher
	{
	    /// <summary>
	    /// Backing value for ServiceMode. It changes only through that property's setter, including
	    /// when the instrument reports a change in Instrument_InstrumentServiceModeChanged.
	    /// </summary>
	    private ServiceModeLevel _serviceModeLevel;
        /// <summary>
        /// Single-step request states treated as final. DisposeCurrentInstrumentActivity disposes
        /// an activity only in one of these states, and ReportActivityCompleted records a plain
        /// completion only in one of them.
        /// </summary>
        readonly InstrumentActivityQueue.InstrumentActivityRequestState[]  _singleStepActivityCompleteStates    = new[] { InstrumentActivityQueue.InstrumentActivityRequestState.Completed, InstrumentActivityQueue.InstrumentActivityRequestState.Failed, InstrumentActivityQueue.InstrumentActivityRequestState.Aborted };
        /// <summary>
        /// Multi-step states treated as final. ReportActivityCompleted counts a multi-step item as
        /// completed only when its MultiStepState is one of these.
        /// </summary>
        readonly InstrumentActivityQueue.MultiStepActivityState[]           _multiStepActivityCompleteStates = new[] { InstrumentActivityQueue.MultiStepActivityState.Aborted, InstrumentActivityQueue.MultiStepActivityState.Failed, InstrumentActivityQueue.MultiStepActivityState.Completed };
	    /// <summary>
	    /// Supplies the user for the read-only check in Connect, the user id stamped on runs and
	    /// methods, the database connection string for new ControlService instances, and the
	    /// software version compared in SaveMethod.
	    /// </summary>
	    private readonly SolratoSessionInfo _session;
	    /// <summary>
	    /// Fallback prerunners used by PreRunMethod when the instrument is not online. They are
	    /// tried in collection order.
	    /// </summary>
	    private readonly IReadOnlyCollection<IMdlPrerunner> _prerunners;

        /// <summary>
        /// The five method-run events are forwarded only between Connect and Disconnect, because
        /// their source handlers are attached in Connect. Each is raised synchronously on the
        /// thread that raised the instrument event.
        /// </summary>
        public event EventHandler<MethodRunStartedEventArgs> MethodRunStarted;
        public event EventHandler<MethodRunReadyEventArgs> MethodRunReady;
        public event EventHandler<MethodRunFailedToSaveToDatabaseEventArgs> MethodRunFailedToSaveToDatabase;
        public event EventHandler<MethodCycleStartedEventArgs> MethodCycleStarted;
        public event EventHandler<MethodNotifiedEventArgs> MethodNotified;

        /// <summary>
        /// Queue-related events such as Started, Ready, Added, Updated, RemovedOnRequest and
        /// Reordered are invoked directly on the calling thread. They are not marshalled through
        /// CurrentUiDispatcher, so subscribers that touch UI must handle their own threading.
        /// </summary>
        public event EventHandler<InstrumentActivityStartedEventArgs> InstrumentActivityStarted;
        public event EventHandler<InstrumentActivityReadyEventArgs> InstrumentActivityReady;
        /// <summary>
        /// ActivityRemainingTimeChanged, TemperatureChanged, ChipStateChanged, CurrentChipChanged
        /// and ServiceModeChanged are posted with BeginInvoke. Subscribers therefore run later, on
        /// the dispatcher's thread, after the raising method has returned.
        /// </summary>
        public event EventHandler ActivityRemainingTimeChanged;
        public event EventHandler<TemperatureChangedEventArgs> TemperatureChanged;
		public event EventHandler<ChipStateChangedEventArgs> ChipStateChanged;
        public event EventHandler CurrentChipChanged;
        public event EventHandler<InstrumentActivityListItemEventArgs> InstrumentActivityAdded;
        public event EventHandler<InstrumentActivityListItemEventArgs> InstrumentActivityUpdated;
        public event EventHandler<InstrumentActivityListItemEventArgs> InstrumentActivityRemovedOnRequest;
        public event EventHandler<InstrumentActivityReorderedEventArgs> InstrumentActivityReordered;
        public event EventHandler ConfigurationReloaded;
        public event EventHandler ServiceModeChanged;

        /// <summary>
        /// Dispatcher.CurrentDispatcher of the thread that runs the constructor. The posted events
        /// above reach whatever thread this is, so the object is expected to be built on the UI
        /// thread.
        /// </summary>
        internal System.Windows.Threading.Dispatcher CurrentUiDispatcher { get; }

	    private AssayManager AssayManager { get; }
		private IDialogService DialogService { get; }
		private IGriffinServiceHost GriffinServiceHost { get; }

        /// <summary>
        /// Assignment order matters. Instrument must be set before SetupInstrumentEvents subscribes
        /// to it, and the managers are created before any instrument event can reach the handlers
        /// that use them. GriffinServiceHost.Initialize runs last, when every member is in place.
        /// </summary>
        public ControlSoftware(ILogHandler logHandler, IDialogService dialogService, IInstrument instrument,
            IInstrumentCallbackEvents instrumentCallbackEvents, IInstrumentActivityStarter instrumentActivityStarter,
            IInstrumentInstantActivityStarter instrumentInstantActivityStarter, AssayManager assayManager,
            SolratoSessionInfo session, IServiceFactory serviceFactory, IGriffinServiceHost griffinServiceHost,
            IReadOnlyCollection<IMdlPrerunner> prerunners)
        {
            Logger = logHandler.GetLogger(GetType());
            DialogService = dialogService;
            Instrument = instrument;
            InstrumentCallbackEvents = instrumentCallbackEvents;
            InstrumentActivityStarter = instrumentActivityStarter;
            AssayManager = assayManager;
            _session = session;
            _prerunners = prerunners;
            // Captured once. Every BeginInvoke in this class goes to this dispatcher, regardless
            // of which thread later raises the instrument event.
            CurrentUiDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;

            // The activity manager receives this instance before the constructor has finished, so
            // AvailableInstruments and Instruments are not yet assigned at that moment.
            RunManager = new InstrumentActivityManager(this, logHandler, instrumentCallbackEvents, instrumentActivityStarter, dialogService);
            RunManagerInstantActivities = new InstrumentInstantActivityManager(instrumentInstantActivityStarter, dialogService);
            // The session user is passed once here, so completion records are tied to the user of
            // the session given to the constructor.
            CompletedActivitiesManager = new CompletedActivitesManager(serviceFactory, session.User);

            // The default simulator, the one on the network port and USB are offered for connecting.
            InstrumentAddress defaultSimulatorInstrumentAddress = InstrumentAddress.Simulator;
            AvailableInstruments = new List<Instrument>
            {
                new Instrument("Instrument Simulator", "The locally running instrument simulator", defaultSimulatorInstrumentAddress.ToString()),
                new Instrument("USB", "The instrument connected by USB", InstrumentAddress.USB.ToString()),
            };
            // Adds a third entry for the simulator on the default network port, unless that
            // address prints the same as the default simulator address.
            AddAvailableSimulatorOnPortIfNotPresent(defaultSimulatorInstrumentAddress, InstrumentAddress.DefaultNetworkPortNumber);
            // Starts empty.
            Instruments = new Dictionary<string, IInstrument>();

            // These subscriptions are made once and stay for the object's lifetime. Unlike the
            // handlers attached in Connect, Disconnect does not remove them.
            SetupInstrumentEvents();

            GriffinServiceHost = griffinServiceHost;
            // Initialization happens here, but the host's service thread is started only by
            // Connect.
            GriffinServiceHost.Initialize(this);
        }

        /// <summary>
        /// Compares the string forms case-insensitively. If the port-specific address renders the
        /// same as the default simulator, no duplicate entry is added and the list keeps two items;
        /// otherwise it gains a third named after usePort.
        /// </summary>
        private void AddAvailableSimulatorOnPortIfNotPresent(InstrumentAddress defaultSimulatorInstrumentAddress, int usePort)
        {
            InstrumentAddress addressWithPort = InstrumentAddress.SimulatorOnPort(usePort);
            if (defaultSimulatorInstrumentAddress.ToString().Equals(addressWithPort.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            AvailableInstruments.Add(new Instrument(String.Format(CultureInfo.CurrentCulture, "Instrument Simulator on port {0}", usePort), String.Format(CultureInfo.CurrentCulture, "The locally running instrument simulator on port {0}", usePort), addressWithPort.ToString()));
        }

		private ILogger Logger { get; }

        private InstrumentActivityManager RunManager { get; }
		private InstrumentInstantActivityManager RunManagerInstantActivities { get; }
        private CompletedActivitesManager CompletedActivitiesManager { get; }

		/// <summary>
		/// True for exactly two levels. The ServiceMode setter enables instrument service mode for
		/// any level above None, and SaveMethod and AskForRunName test for anything other than
		/// None, so these checks agree only when no other levels exist.
		/// </summary>
		public bool IsServiceMode => _serviceModeLevel == ServiceModeLevel.Service || _serviceModeLevel == ServiceModeLevel.Internal;

		/// <summary>
		/// Searched by GetInstrument, which CheckConnect uses to accept or reject an address.
		/// </summary>
		public List<Instrument> AvailableInstruments { get; }

		public IInstrument Instrument { get; }
        public IInstrumentCallbackEvents InstrumentCallbackEvents { get; }
        public IInstrumentActivityStarter InstrumentActivityStarter { get; }

		public InstrumentAddress InstrumentAddress => Instrument.Address;
		public string InstrumentId => Instrument.InstrumentId;
		public string InstrumentType => Instrument.InstrumentType;


        /// <summary>
        /// Converts the instrument's type string to the DAL InstrumentType through the DAL
        /// extension helper, for code that stores or queries by type.
        /// </summary>
        public InstrumentType GetDalInstrumentType()
        {
            return global::Solrato.Platform20.DAL.Entity.Models.InstrumentTypeExtensions.FromInstrumentTypeString(Instrument.InstrumentType);
        }
        public InstrumentState InstrumentState => Instrument.InstrumentState;

		public Dictionary<string, IInstrument> Instruments { get; }

		/// <summary>
		/// Uses a null-conditional, so it yields null when Instrument is null. Most other
		/// forwarding members dereference Instrument directly.
		/// </summary>
		public IInstrumentDiagnostics InstrumentDiagnostics => Instrument?.InstrumentDiagnostics;

	    public ConnectionState ConnectionState => Instrument.ConnectionState;
	    public bool IsOnline => Instrument.IsOnline;
	    public bool IsConnecctionBlocked => Instrument.IsConnectionBlocked;

        /// <summary>
        /// The property through which both UI and instrument change the service level. An equal
        /// value returns at once, so an instrument echo of the level it was just sent stops here,
        /// without another log entry, event or EnableServiceMode call.
        /// </summary>
        public ServiceModeLevel ServiceMode
        {
            get
            {
                return _serviceModeLevel;
            }

            set
            {
                if (value == _serviceModeLevel)
                {
                    return;
                }
                _serviceModeLevel = value;

                Logger.Info(String.Format(CultureInfo.InvariantCulture, "Service Mode: {0}", value));

                // The handler is copied to a local so a subscriber leaving between the null test
                // and the post does not cause a null call.
                var handler = ServiceModeChanged;
                if (handler != null)
                {
                    // Posted asynchronously, so ServiceModeChanged subscribers run after
                    // EnableServiceMode below has already been sent.
                    CurrentUiDispatcher.BeginInvoke(handler, this, EventArgs.Empty);
                }

                // The instrument only takes on or off: any level above None switches it on.
                Instrument.EnableServiceMode(_serviceModeLevel > ServiceModeLevel.None);
            }
        }

		public List<IInitializationError> InitializationErrors => Instrument.InitializationErrors;
		public IInstrumentMethod CurrentMethod => Instrument.CurrentMethod;
		public int CurrentMethodCycleNumber => Instrument.CurrentCycleNumber;
		public TimeSpan ActivityRemainingTime => Instrument.InstrumentActivityRemainingTime;
        public TimeSpan ActivityEstimatedTime => Instrument.InstrumentActivityEstimatedTime;
        public TimeSpan ActivityTotalTime => Instrument.InstrumentActivityTotalTime;
        /// <summary>
        /// Set only to an empty string, in Instrument_MethodRunReady.
        /// </summary>
        public string StatusMessage { get; private set; }

	    /// <summary>
	    /// Fetched fresh from the activity manager on each access, so a caller holding the returned
	    /// list sees a snapshot, not later queue changes.
	    /// </summary>
	    public List<InstrumentActivityQueue.IInstrumentActivityQueuedRequest> QueuedInstrumentActivityList 
        {
            get
            {
                return RunManager.GetQueuedInstrumentActivityList();
            }
        }

        /// <summary>
        /// Comes from the instant-activity manager. The next property asks the queued-activity
        /// manager for its instant item instead.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityInstantRequest InstantInstrumentActivityItem 
        {
            get
            {
                return RunManagerInstantActivities.GetInstantInstrumentActivityItem();
            }
        }

        public InstrumentActivityQueue.InstrumentActivityInstantRequest InstantInstrumentActivityItemFromQueuedList
        {
            get
            {
                return RunManager.GetInstantInstrumentActivityItem();
            }
        }

        public InstrumentActivityQueue.IInstrumentActivityQueuedRequest CurrentRunningInstrumentActivity
        {
            get
            {
                return RunManager.GetCurrentlyRunningInstrumentActivity();
            }
        }

        public InstrumentActivityQueue.IInstrumentActivityQueuedRequest CurrentRunningMultiStepActivity
        {
            get
            {
                return RunManager.GetCurrentlyRunningMultiStepActivity();
            }
        }

        /// <summary>
        /// Position of the item in the queued list as computed by the activity manager. Callers
        /// such as reordering logic use it.
        /// </summary>
        public int IndexOfInstrumentActivityInList(InstrumentActivityQueue.IInstrumentActivityQueuedRequest instrumentActivity)
        {
            return RunManager.GetInstrumentActivityListIndex(instrumentActivity);
        }

        /// <summary>
        /// The flag is stored on the instrument. The three MultiStep...HandlingIsDone methods reset
        /// it to false once a multi-step activity has been finalized.
        /// </summary>
        public bool IsMultiStepActivityActiveFeedback
        {
            get
            {
                return Instrument.IsMultiStepActivityActiveFeedback;
            }

            set
            {
                Instrument.IsMultiStepActivityActiveFeedback = value;
            }
        }

        /// <summary>
        /// Builds a new read-only copy on each access, so the returned collection does not change
        /// if the instrument's list later does.
        /// </summary>
        public ReadOnlyCollection<IChipType> SupportedChipTypes => new ReadOnlyCollection<IChipType>(Instrument.SupportedChipTypes.ToList());
		public LoadedAutosamplerTray LoadedTray => Instrument.LoadedTray;
		public IHotel Hotel => Instrument.Hotel;
        public void SendBufferPositionAndOptionReceiveConfirmationToInstrument(BufferPosition position, BufferSelectorOption selectorOptions)
        {
            Instrument.SendBufferPositionAndOptionReceiveConfirmationToInstrument(
                position,
                selectorOptions);
        }
		public IBuffer Buffer => Instrument.Buffer;
		public Chip CurrentChip => Instrument.CurrentChip;
		public ChipState ChipState => Instrument.ChipState;

        public bool HasInstrumentBootErrors => Instrument.HasInstrumentBootErrors;

	    public bool StandbyEnabled => Instrument.StandbyEnabled;
		public StandbyState StandbyState => Instrument.StandbyState;
		public TimeSpan StandbyRemainingTime => Instrument.StandbyRemainingTime;
		public MethodState MethodState => Instrument.MethodState;
        public IWaitForTemperature WaitForTemperature => Instrument.WaitForTemperature;
        public IInjectionStopper InjectionStopper => Instrument.InjectionStopper;

	    /// <summary>
	    /// The three Any... queries below delegate to the activity manager's view of the queue.
	    /// Instrument state is not consulted.
	    /// </summary>
	    public bool AnySingleStepOrMultiStepActivityOngoing()
	    {
	        return RunManager.AnySingleStepOrMultiStepActivityOngoing();
	    }

        public bool AnySingleStepOrMultiStepActivitiesPending()
        {
            return RunManager.AnySingleStepOrMultiStepActivitiesPending();
        }

        public bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed()
        {
            return RunManager.AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed();
        }

        public IInstrumentNotifications InstrumentNotifications => Instrument.Notifications;
        /// <summary>
        /// Passes the chosen confirmation for one notification to the instrument's notification
        /// collection.
        /// </summary>
        public void ConfirmNotification(Guid notificationId, NotificationConfirmationId confirmationId)
        {
            Instrument.Notifications.Confirm(notificationId, confirmationId);
        }

        /// <summary>
        /// Reports true when there is no instrument.
        /// </summary>
        public bool PumpsClamped => Instrument?.PumpsClamped ?? true;

        /// <summary>
        /// Does nothing when there is no instrument.
        /// </summary>
        public void RefreshCurrentChipWithChipHandler(Guid chipId)
        {
            Instrument?.RefreshCurrentChipWithChipHandler(chipId);
        }

        /// <summary>
        /// True only when the connection is NotConnected or Faulted, the address is non-null and it
        /// matches an entry in AvailableInstruments, ignoring case. For example, while Online it
        /// returns false for any address. Connect itself does not call this check.
        /// </summary>
        public bool CheckConnect(string address)
		{
            if((ConnectionState.NotConnected == ConnectionState || ConnectionState.Faulted == ConnectionState) 
                && address != null && GetInstrument(address) != null)
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// Read-only users get an info box and nothing else happens: no connection, no handlers and
		/// no service thread. Each successful call adds the handlers below once more, so repeated
		/// Connect calls without Disconnect would deliver each event several times.
		/// </summary>
		public void Connect(string address)
		{
			if (_session.User.IsReadOnlyUser)
			{
				DialogService?.ShowMessageBoxInfo("You have readonly rights. Instrument connection is not allowed.");
				return;
			}

            // Connect runs before any subscription. If it throws, no handlers are attached and the
            // service thread is not started.
            Instrument.Connect(address);
            InstrumentCallbackEvents.MethodRunStarted  += Instrument_MethodRunStarted;
            InstrumentCallbackEvents.MethodRunReady    += Instrument_MethodRunReady;
		    // This event comes from the instrument itself, while the other method-run events come
		    // from InstrumentCallbackEvents.
		    Instrument.MethodRunFailedToSaveToDatabase += Instrument_MethodRunFailedToSaveToDatabase;
            InstrumentCallbackEvents.MethodCycleStarted += Instrument_MethodCycleStarted;
            InstrumentCallbackEvents.MethodNotified     += Instrument_MethodNotified;

		    Instrument.InstrumentActivityListItemRemovedOnRequest += Instrument_ActivityListItemRemovedOnRequest;

            // WaitForTemperature can be absent. Its pause and resume handlers are attached only
            // when it exists.
            if (null != Instrument.WaitForTemperature)
            {
                Instrument.WaitForTemperature.StartWaiting += Instrument_StartWaitingForStableTemperature;
                Instrument.WaitForTemperature.ReadyWaiting += Instrument_ReadyWaitingForStableTemperature;
            }

            Instrument.InstrumentServiceModeChanged += Instrument_InstrumentServiceModeChanged;

			// Started after all handlers are attached, so service requests arriving on that thread
			// find the events wired.
			GriffinServiceHost.StartServiceThread();
		}

		/// <summary>
		/// Removing a handler that was never added is a no-op for C# events, so Disconnect without
		/// a prior Connect only calls Instrument.Disconnect. If that call throws an
		/// InstrumentException, the handlers below stay attached and the exception is only logged;
		/// other exception types propagate.
		/// </summary>
		public void Disconnect()
		{
		    try
		    {
		        Instrument.Disconnect();
		        InstrumentCallbackEvents.MethodRunStarted   -= Instrument_MethodRunStarted;
                InstrumentCallbackEvents.MethodRunReady     -= Instrument_MethodRunReady;
		        Instrument.MethodRunFailedToSaveToDatabase  -= Instrument_MethodRunFailedToSaveToDatabase;
                InstrumentCallbackEvents.MethodCycleStarted -= Instrument_MethodCycleStarted;
                InstrumentCallbackEvents.MethodNotified     -= Instrument_MethodNotified;

		        Instrument.InstrumentActivityListItemRemovedOnRequest -= Instrument_ActivityListItemRemovedOnRequest;

		        if (null != Instrument.WaitForTemperature)
		        {
		            Instrument.WaitForTemperature.StartWaiting -= Instrument_StartWaitingForStableTemperature;
		            Instrument.WaitForTemperature.ReadyWaiting -= Instrument_ReadyWaitingForStableTemperature;
		        }

		        Instrument.InstrumentServiceModeChanged -= Instrument_InstrumentServiceModeChanged;

		        // Asks the communication manager singleton which links are still open after
		        // disconnecting, and reports any as an error. The disconnect is not otherwise
		        // affected.
		        string remainingLinks = InstrumentCommunicationManager.Instance.DebugGetRemainingLinks();
		        if (!string.IsNullOrWhiteSpace(remainingLinks))
		        {
		            Logger.Error("Links remaining after disconnect: " + remainingLinks);
		        }
		    }
		    catch (InstrumentException ie)
		    {
		        ExceptionManager.Instance.LogException(ie);
		    }
		}

        /// <summary>
        /// Standby may start only when the instrument is Online and no chip state is defined. A
        /// null days value is accepted and later means 0 days. Otherwise days must parse as an int
        /// in the current culture: "3" passes, "abc" fails.
        /// </summary>
        private bool CheckStartStandby(string days)
        {
            if (ConnectionState.Online == Instrument.ConnectionState 
                && ChipState.Undefined == Instrument.ChipState)
            {
                if (days != null)
                {
                   int number;
                   if(int.TryParse(days, out number))
                   {
                        return true;
                   }

                   return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The result starts as Error and is replaced only when the check passes. Parameters
        /// default to 0 days and take the parsed value when present, so "5" gives Days = 5 and null
        /// gives 0. A failed check keeps Error and fills both error texts with the rejected value.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult StartStandby(string days)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult()
                {
                    Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error
                };

            InstrumentActivityQueue.InstrumentActivityParametersStandby parameters = new InstrumentActivityQueue.InstrumentActivityParametersStandby(0);

            if (CheckStartStandby(days))
            {
                int parsedDays;
                if (int.TryParse(days, out parsedDays))
                {
                    parameters.Days = parsedDays;
                }

                result = RunManagerInstantActivities.StartStandby(parameters);
            }
            else
            {
                result.ErrorText =           String.Format(CultureInfo.CurrentCulture, "Failed to start standby since given value: {0} is not valid", days);
                result.ErrorTextDetailed =   String.Format(CultureInfo.CurrentCulture, "ControlSoftware.StartStandby: Failed to validate the given number of days: {0}", days);
            }

            return result;
        }

        /// <summary>
        /// True only when Online and standby is Running.
        /// </summary>
        private bool CheckStopStandby()
        {
            if (ConnectionState.Online == ConnectionState)
            {
                if (Instrument.StandbyState == StandbyState.Running)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null rather than an error result when the check fails, so callers must test for
        /// null.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult StopStandby()
        {
            if (CheckStopStandby())
            {
                return RunManagerInstantActivities.StopStandby();
            }
            return null;
        }

        /// <summary>
        /// Forwards the flag to the instant-activity manager without checking connection or standby
        /// state first.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult EnableStandby(bool enable)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult()
            {
                    Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error
                };
            InstrumentActivityQueue.InstrumentActivityParametersEnableStandby parameters = new InstrumentActivityQueue.InstrumentActivityParametersEnableStandby(enable);

            return RunManagerInstantActivities.EnableStandby(parameters);
        }

		/// <summary>
		/// A null or empty temperature sends null parameters to the manager. Otherwise the text is
		/// parsed as a float in the current culture, so "37,5" is read as 37.5 where comma is the
		/// decimal separator, and unparsable text throws before anything is queued.
		/// </summary>
		public InstrumentActivityQueue.InstrumentActivityRequestResult AddSetAnalysisTemperatureToQueue(bool readyToSendToInstrument, string targetTemperature)
		{
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("SetAnalysisTemperature=" + targetTemperature);
            }
			InstrumentActivityQueue.InstrumentActivityParametersSetTemperature parameters = null;
			if (!String.IsNullOrEmpty(targetTemperature))
			{
				parameters = new InstrumentActivityQueue.InstrumentActivityParametersSetTemperature() {Temperature = float.Parse(targetTemperature, CultureInfo.CurrentCulture)};
			}
			InstrumentActivityQueue.InstrumentActivityRequestResult result = 
                RunManager.AddSetAnalysisTemperatureToQueue(readyToSendToInstrument, parameters);

			// Listeners hear about the new item only on Success. OnInstrumentActivityAdded looks
			// the item up by id and also refreshes its neighbours.
			if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
			{
                OnInstrumentActivityAdded(result.RequestId);
			}

			return result;
		}

	    /// <summary>
	    /// Adds a checkpoint with no parameters, following the same success-then-notify pattern as
	    /// the temperature requests.
	    /// </summary>
	    public InstrumentActivityQueue.InstrumentActivityRequestResult AddImmobilizationCheckpointToQueue()
	    {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("AddImmobilizationCheckpointToQueue");
            }
	        
            var result = RunManager.AddImmobilizationCheckpointToQueue();

	        if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
	        {
	            OnInstrumentActivityAdded(result.RequestId);
	        }

	        return result;
	    }


        /// <summary>
        /// Passes the user-supplied integer temperature to the manager's generic completion for the
        /// queued request. Only the item itself is re-announced as updated, not its neighbours, and
        /// only if it can still be found.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult CompleteSetAnalysisTemperatureWithUserInput(Guid methodRequestId, int analysisTemperature)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result =
                RunManager.CompleteQueuedInstrumentActivity(methodRequestId, analysisTemperature);

            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
            {
                InstrumentActivityQueue.IInstrumentActivityQueuedRequest activity = 
                    RunManager.GetInstrumentActivityListItem(methodRequestId);
                if (null != activity)
                {
                    OnInstrumentActivityUpdated(activity);
                }
            }

            return result;
        }


	    /// <summary>
	    /// Same flow as AddSetAnalysisTemperatureToQueue: empty text gives null parameters, other
	    /// text is parsed as a current-culture float, and Added is raised only on Success.
	    /// </summary>
	    public InstrumentActivityQueue.InstrumentActivityRequestResult AddSetTrayTemperatureToQueue(bool readyToSendToInstrument, string targetTemperature)
	    {
            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("SetTrayTemperature=" + targetTemperature);
            }
	        InstrumentActivityQueue.InstrumentActivityParametersSetTemperature parameters = null;
	        if (!String.IsNullOrEmpty(targetTemperature))
	        {
	            parameters = new InstrumentActivityQueue.InstrumentActivityParametersSetTemperature() { Temperature = float.Parse(targetTemperature, CultureInfo.CurrentCulture)};
	        }
	        InstrumentActivityQueue.InstrumentActivityRequestResult result =
	            RunManager.AddSetTrayTemperatureToQueue(readyToSendToInstrument,parameters);

            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
            {
                OnInstrumentActivityAdded(result.RequestId);
            }

	        return result;
	    }

        /// <summary>
        /// Mirrors CompleteSetAnalysisTemperatureWithUserInput for the tray temperature.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult CompleteSetTrayTemperatureWithUserInput(Guid methodRequestId, int trayTemperature)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result =
                RunManager.CompleteQueuedInstrumentActivity(methodRequestId, trayTemperature);

            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
            {
                InstrumentActivityQueue.IInstrumentActivityQueuedRequest activity =
                    RunManager.GetInstrumentActivityListItem(methodRequestId);
                if (null != activity)
                {
                    OnInstrumentActivityUpdated(activity);
                }
            }

            return result;
        }

        /// <summary>
        /// Instant activity. It does not enter the queue, so no queue events are raised.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult OpenChipHatch()
        {
            return RunManagerInstantActivities.OpenChipHatch();
        }
       
        /// <summary>
        /// Tray positioning for a request, and the callbacks that observe it, are kept by the
        /// activity manager.
        /// </summary>
        public void UpdateTrayPositioning(Guid requestId, IReadOnlyList<IRackTray> updatedTrayList)
        {
            RunManager.UpdateTrayPositioning(requestId, updatedTrayList);
        }

        public void AddTrayPositioningUpdateCallback(Guid requestId, InstrumentActivityQueue.TrayPositioningUpdatedCallback callback)
        {
            RunManager.AddTrayPositioningUpdateCallback(requestId, callback);
        }
        public void RemoveTrayPositioningUpdateCallback(Guid requestId, InstrumentActivityQueue.TrayPositioningUpdatedCallback callback)
        {
            RunManager.RemoveTrayPositioningUpdateCallback(requestId, callback);
        }

        /// <summary>
        /// A null item throws. The neighbour to refresh is found before removal, because afterwards
        /// the item is no longer in the list; the next item is preferred and the previous one used
        /// if there is none. Events are raised only when the removal succeeds and is processed
        /// immediately.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult RemoveInstrumentActivityFromList(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItemToRemove)
        {
            if (null == listItemToRemove)
            {
                throw new ArgumentNullException("listItemToRemove");
            }
            Logger.Debug("Queue management - Attempting to remove from activity list." + Environment.NewLine +
                "Name: " + listItemToRemove.Name + Environment.NewLine +
                "Id: " + listItemToRemove.RequestId + Environment.NewLine +
                "-------------------------------------------");

            InstrumentActivityQueue.IInstrumentActivityQueuedRequest nextOrPrevious = RunManager.GetNextListItem(listItemToRemove) ?? RunManager.GetPreviousListItem(listItemToRemove);
            InstrumentActivityQueue.InstrumentActivityRequestResult result =  RunManager.RemoveInstrumentActivityFromList(listItemToRemove);

            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result && result.ProcessImmediately)
            {
                // When removal is deferred, no event is raised here.
                // Instrument_ActivityListItemRemovedOnRequest raises the same pair of
                // notifications when the instrument later reports the removal.
                InstrumentActivityRemovedOnRequest?.Invoke(this, new InstrumentActivityListItemEventArgs(listItemToRemove));
                OnCurrentAndSurroundingInstrumentActivitiesUpdated(nextOrPrevious);
            }
            return result;
        }

        /// <summary>
        /// Only forwards the request. Listeners learn of a completed move from
        /// Instrument_InstrumentActivityListCleared, when the instrument reports the list cleared
        /// with reorder data.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult ReorderInstrumentActivity(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItemToMove, int newIndex)
        {
            return RunManager.ReorderInstrumentActivityToIndex(listItemToMove, newIndex);
        }

        public IRuntimeAndConsumption RuntimeAndConsumption => Instrument.RuntimeAndConsumption;

        /// <summary>
        /// ConfigurationReloaded is raised synchronously once the instrument has reloaded. It is
        /// not raised if the reload throws.
        /// </summary>
        public void ReloadConfiguration()
        {
            Instrument.ReloadConfiguration();
            ConfigurationReloaded?.Invoke(this, EventArgs.Empty);
        }

        public void ClearInstrumentBootErrors()
        {
            Instrument.ClearInstrumentBootErrors();
        }

	    /// <summary>
	    /// A method without a folder is treated as new and goes through the save dialog; one with a
	    /// folder is updated in place. A single timestamp is used, so a new method's CreatedDate
	    /// and ModifiedDate are equal. Returns false only when the dialog is cancelled, in which
	    /// case nothing is added or saved.
	    /// </summary>
	    public bool SaveMethod(MethodTemplate method, IControlService controlService)
	    {	        
	        if (method == null)
	        {
	            throw new ArgumentNullException("method");
	        }

	        if (controlService == null)
	        {
	            throw new ArgumentNullException("controlService");
	        }

            var timeSource = DateTimeOffset.Now;

            SolratoSessionInfo session = _session;
	        // The user entity is loaded through the given controlService, not taken from the
	        // session object.
	        SolratoUser user = controlService.GetUser(_session.User.UserId);

	        if (method.Folder == null)
	        {
                // The dialog is given a flag that is true for any service level other than None.
                if (AssayManager.SaveMethodDialog(method, controlService, ServiceMode != ServiceModeLevel.None))
	            {
	                // A fresh sequential id and the creation data are set only when the id is
	                // still empty, so an existing id is kept and only modification data changes.
	                if (method.MethodTemplateId == Guid.Empty)
	                {
                        method.MethodTemplateId = SequentialGuidGenerator.NewSequentialGuid();
	                    method.SolratoUserCreatedBy = user;
                        method.CreatedDate = timeSource;
	                    method.Version = controlService.GetVersion(session.SoftwareVersion.VersionId);
	                }

                    method.SolratoUserModifiedBy = user;
                    method.ModifiedDate = timeSource;
	                controlService.Add(method);
	            }
	            else
	            {
	                return false;
	            }
	        }
	        else
	        {
                method.ModifiedDate = timeSource;
	            method.SolratoUserModifiedBy = user;
	            // A method last saved under another software version is re-stamped with the
	            // current version when it is saved again.
	            if (method.Version.VersionId != session.SoftwareVersion.VersionId)
	            {
                    method.Version = controlService.GetVersion(session.SoftwareVersion.VersionId);
	            }
	        }

	        try
	        {
	            controlService.Save();
	        }
	        catch (DatabaseUpdateFailedException)
	        {
	            // On a failed save the method is taken back out of the service, and its folder and
	            // id are cleared. A retry therefore goes through the new-method path and gets a
	            // new id. The exception is rethrown to the caller.
	            controlService.Remove(method);
	            method.Folder = null;
	            method.MethodTemplateId = Guid.Empty;
	            throw;
	        }

	        return true;
	    }

		/// <summary>
		/// Save a method as a new method, i.e. attempt to get a name/description/collection for the method
		/// and then attempt to save it to the database.
		/// </summary>
		/// <param name="method">The method to save. Must not be <code>null</code>.</param>
		/// <returns>The controlService used to save the method(if saved), or <code>null</code> if the method was not saved.</returns>
		public IControlService SaveAsMethod(MethodTemplate method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            // Reset folder for save as case
            method.Folder = null;
            // A new service is created for each call. On success it is returned and the caller
            // owns it, for example to keep working with the saved entity.
            var controlService = new ControlService(_session.Database.ConnectionString);

            if (SaveMethod(method,controlService))
            {
                return controlService;
            }

            return null;
        }

        /// <summary>
        /// Three-way prompt offering Save, Don't save and Cancel. With no dialog service it answers
        /// Save without asking.
        /// </summary>
        public DialogResponse ShowSaveMethodMessage()
        {
            if (DialogService != null)
            {
                return DialogService.ShowMessageBox("The method for this run has not been saved or contains unsaved changes. Do you want to save the method before removing it?", new[]
                    {
                        new DialogCommandButtonViewModel("_Save", DialogResponse.Save),
                        new DialogCommandButtonViewModel("_Don't save", DialogResponse.DoNotSave),
                        new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true)
		            },DialogImage.Exclamation);
            }
            return DialogResponse.Save;
        }

        /// <summary>
        /// Same as the two-argument overload with no prerun setup.
        /// </summary>
        public MdlMethodData PreRunMethod(string methodText)
        {
            return PreRunMethod(methodText, null);
        }

        /// <summary>
        /// An online instrument prerun wins. Offline, prerunners are tried in order and the first
        /// result without errors is returned. For example, with A reporting errors and B not, B's
        /// result comes back. If all report errors the last result is returned, and with no
        /// prerunners the result is null.
        /// </summary>
        public MdlMethodData PreRunMethod(string methodText, MdlPrerunSetup preRunSetup)
        {
            if (Instrument.ConnectionState == ConnectionState.Online)
            {
                return Instrument.Prerun(methodText, preRunSetup);
            }

            MdlMethodData result = null;

            foreach(var prerunner in _prerunners)
            {
                result = prerunner.Prerun(methodText, preRunSetup);
                if(!result.ContainsErrors)
                {
                    return result;
                }
            }
            return result;
        }


        public string AdjustMethod(string method)
        {
            return Instrument.AdjustMethod(method);
        }

        /// <summary>
        /// The run is prefilled from the queued item's method-run parameters when they exist,
        /// otherwise just named runName. A cancelled dialog or a failed resource check each return
        /// Canceled without starting anything.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult StartToolStepMethodRunAskForRunName(Guid requestId, string mdlMethod, List<IRackTray> rackTrays, string toolDisplayName, string runName, MethodTemplate method, Guid runId, IStartMethodActivityProcessor processor, InstrumentActivityQueue.IMethodRunCallback callback, bool doNotCheckRunOptions, bool keepStandbyRunning, bool allowStartWithoutChip, InstrumentActivityQueue.IRuntimePredictor runtimePredictor, string additionalRunDescription)
        {

            InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem = RunManager.GetInstrumentActivityListItem(requestId);
            Run applicationManagementRun = new Run();

            var setupParameters = listItem?.QueueManager.GetInstrumentActivityParametersMethodRun();

            if (setupParameters != null)
            {
                applicationManagementRun.Name = setupParameters.RunName;
                applicationManagementRun.Folder = new Folder
                {
                    FolderId = setupParameters.FolderId
                };
                applicationManagementRun.Description = setupParameters.Description;
            }
            else
            {
                applicationManagementRun.Name = runName;
            }

            if (!AskForRunName(applicationManagementRun))
            {
                return new InstrumentActivityQueue.InstrumentActivityRequestResult
                    {
                        Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Canceled
                    };
            }

            if( !AssayManager.CheckAvailableResourcesOk())
            {
                return new InstrumentActivityQueue.InstrumentActivityRequestResult
                    {
                        Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Canceled
                    };
            }
            
            // Joins descriptions with CRLF only when both parts have content. For example, "Assay
            // A" plus "Tool X" gives "Assay A\r\nTool X", an empty description plus "Tool X" gives
            // "Tool X", and a null addition leaves the text unchanged.
            applicationManagementRun.Description = applicationManagementRun.Description ?? "";

            if (additionalRunDescription != null && !string.IsNullOrEmpty(applicationManagementRun.Description))
            {
                applicationManagementRun.Description += "\r\n";
            }

            applicationManagementRun.Description += additionalRunDescription;

            // saveRun is always true on this path. Run.Folder is dereferenced here; in the branch
            // without queued parameters it is assigned only if SaveRunDialog does so.
            return StartToolStepMethodRun(requestId, mdlMethod, rackTrays, toolDisplayName, applicationManagementRun.Name, applicationManagementRun.Description, true,applicationManagementRun.Folder.FolderId, method, runId, processor, callback
                , doNotCheckRunOptions, keepStandbyRunning, allowStartWithoutChip, runtimePredictor);
            
        }


        /// <summary>
        /// Short-circuits in order: a docked chip, an explicit allowance, or no dialog service each
        /// give true without asking. Otherwise only a Yes answer passes. For example, no chip, not
        /// allowed and the user answering No gives false, which StartToolStepMethodRun turns into
        /// Canceled.
        /// </summary>
        public bool ValidateCurrentChipIsOk(bool allowStartWithoutChip)
        {
            return (CurrentChip != null)
                   || allowStartWithoutChip || DialogService == null ||
                   DialogService.ShowMessageBoxYesNo(
                           "Currently there is no chip docked. Would you like to make this activity ready to run anyway? If the system remains in un-docked state when this activity is started it will fail.") ==
                       DialogResponse.Yes;
        }

 
        /// <summary>
        /// Every exception becomes an Error result carrying the exception message as its detail, so
        /// callers receive results rather than exceptions. A missing or offline instrument is
        /// rejected before any chip prompt.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public InstrumentActivityQueue.InstrumentActivityRequestResult StartToolStepMethodRun(Guid requestId, string mdlMethod, List<IRackTray> rackTrays, string toolDisplayName, string runName, string runDescription,bool saveRun, Guid folderId, MethodTemplate method, Guid runId, IStartMethodActivityProcessor processor, InstrumentActivityQueue.IMethodRunCallback callback, bool doNotCheckRunOptions, bool keepStandbyRunning, bool allowStartWithoutChip, InstrumentActivityQueue.IRuntimePredictor runtimePredictor)
        {
            try
            {
                if (null == Instrument.CurrentInstrument || !Instrument.IsOnline)
                {
                    return CreateErrorResult("The instrument is not ready. Please ensure that the software is connected to the instrument.", "ControlSoftware.StartToolStepMethodRun: There is no instrument connection.");
                }

                if (!ValidateCurrentChipIsOk(allowStartWithoutChip))
                {
                    // User does not wish to start this activity
                    return new InstrumentActivityQueue.InstrumentActivityRequestResult
                        {
                            Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Canceled
                        };
                }

                Guid userId = _session.User.UserId;

                var parameters = new InstrumentActivityQueue.InstrumentActivityParametersMethodRun()
                {
                    MethodRunType = InstrumentActivityQueue.MethodRunType.Tool,
                    MdlMethod = mdlMethod,
                    MethodTemplate = method,
                    RunId = runId,
                    SaveRun = saveRun,
                    Processor = processor,
                    UserId = userId,
                    Callback = callback,
                    DoNotCheckRunOptions = doNotCheckRunOptions,
                    KeepStandbyRunning = keepStandbyRunning,
                    AllowStartWithoutChip = allowStartWithoutChip,
                    RuntimePredictor = runtimePredictor,
                    DisplayName = toolDisplayName,
                    RunName = runName,
                    Description = runDescription,
                    FolderId = folderId,
                 };


                // Rack trays are set through a method after the initializer rather than as a
                // property value.
                parameters.SetRackTrays(rackTrays);
                return StartToolStepMethod(requestId, parameters);
            }
            catch (InstrumentException ie)
            {
                return CreateErrorResult("An instrument error occurred.", ie.Message);
            }
            catch (Exception e)
            {
                return CreateErrorResult("An unspecified error occurred.", e.Message);
            }
        }

        /// <summary>
        /// The tool must already exist in the queue as a multi-step item. If it is not found, an
        /// Error result with explanatory texts comes back. On success the tool and its neighbours
        /// are re-announced.
        /// </summary>
        private InstrumentActivityQueue.InstrumentActivityRequestResult StartToolStepMethod(Guid requestId, InstrumentActivityQueue.InstrumentActivityParametersMethodRun methodParameters)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult()
            {
                Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error
            };

            InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep multiStepItem =
                RunManager.GetInstrumentActivityListItemMultiStep(requestId);
            if (null != multiStepItem)
            {
                result = RunManager.StartToolStepMethod(multiStepItem, methodParameters);

                if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
                {
                    OnCurrentAndSurroundingInstrumentActivitiesUpdated(multiStepItem);
                }
            }
            else
            {
                result.Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to add the run to the current tool since the tool cannot be found.";
                result.ErrorTextDetailed = "InstrumentActivityManager.StartToolStepMethod: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Writes the session user id into the caller's parameters object, so the caller sees it
        /// changed. Only InstrumentException is converted to a result; other exceptions propagate.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult AddMethodRunToQueue(InstrumentActivityQueue.QueueRunMethodParameters parameters)
        {
            try
            {
                if (null == Instrument.CurrentInstrument || !Instrument.IsOnline)
                {
                    return CreateErrorResult("The instrument is not ready. Please ensure that the software is connected to the instrument.", "ControlSoftware.AddMethodToRunQueue: There is no chip docked.");
                }

                Guid userId = _session.User.UserId;
                parameters.UserId = userId;

                var result = RunManager.AddMethodRunToQueue(parameters.MethodRunType, parameters.InstrumentActivityName, parameters.ReadyToSendToInstrument, parameters,parameters.IsMethodSaved);

                if (result.Result == InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success)
                {
                    OnInstrumentActivityAdded(result.RequestId);
                }

                return result;
            }
            catch (InstrumentException ie)
            {
                return CreateErrorResult("An instrument error occurred.", ie.Message);
            }
        }

        /// <summary>
        /// Builds an Error result with a user-facing text and a detail text.
        /// </summary>
        private static InstrumentActivityQueue.InstrumentActivityRequestResult CreateErrorResult(string errorText, string errorDetails)
        {
            return new InstrumentActivityQueue.InstrumentActivityRequestResult()
            {
                Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error,
                ErrorText = errorText,
                ErrorTextDetailed = errorDetails
            };
        }

        /// <summary>
        /// Virtual, so a subclass can replace the dialog. The service used by the dialog is
        /// disposed once the dialog returns, so the dialog's effect is carried back only through
        /// the run object.
        /// </summary>
        public virtual bool AskForRunName(Run run)
        {
            using (var controlService = new ControlService(_session.Database.ConnectionString))
            {
                return AssayManager.SaveRunDialog(run, controlService, ServiceMode != ServiceModeLevel.None);
            }
        }
           
        /// <summary>
        /// Passes the trays chosen by the user to complete a queued method run. Only the item
        /// itself is re-announced, and only on Success.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult CompleteMethodRunWithUserInput(Guid methodRequestId, List<IRackTray> traysUsedInMdlMethod)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result =
                RunManager.CompleteQueuedInstrumentActivity(methodRequestId, traysUsedInMdlMethod);

            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
            {
                InstrumentActivityQueue.IInstrumentActivityQueuedRequest activity =
                    RunManager.GetInstrumentActivityListItem(methodRequestId);
                if (null != activity)
                {
                    OnInstrumentActivityUpdated(activity);
                }
            }

            return result;
        }
        
        /// <summary>
        /// The completion result is discarded. Updated is raised whenever the item can be found,
        /// whether or not the completion succeeded.
        /// </summary>
        public void CompleteImmobilizationCheckpointWithUserInput(Guid methodRequestId, InstrumentActivityQueue.InstrumentActivityParametersImmobilizationCheckpoint parameters)
        {
            RunManager.CompleteQueuedInstrumentActivity(methodRequestId, parameters);

            var activity = RunManager.GetInstrumentActivityListItem(methodRequestId);
            if (null != activity)
            {
                OnInstrumentActivityUpdated(activity);
            }
        }

        /// <summary>
        /// Duplicate cycles are logged by name and id, and run may be null at that point. Runs with
        /// a published procedure get a context that cannot save, and the service is disposed here.
        /// Otherwise the RunContext keeps the service for later saves.
        /// </summary>
        public RunContext OpenRun(Guid runId)
		{
            var controlService = new ControlService(_session.Database.ConnectionString);

		    Run run = controlService.GetWholeRunTableByTable(runId);
            
		    if (controlService.AnyDuplicateCycleInRun(runId))
		    {
		        Logger.Error(string.Format("Run {0} with runId = {1} have duplicate cycle. The duplicate cycle will not be read from database.", run?.Name, runId));
		    }

            if (null != run && run.PublishedProcedureId != null)
		    {
                controlService.Dispose();
                return new RunContext(run, DoNothingSaveService.NotSupportingSaving);
		    }
		    return new RunContext(run, controlService);
		}
        
        /// <summary>
        /// Loads the template through the caller's service, so the caller controls its lifetime and
        /// later saves.
        /// </summary>
        public MethodTemplate OpenMethodTemplate(Guid methodTemplateId, IControlService controlService)
        {
            if (controlService == null)
            {
                throw new ArgumentNullException("controlService");
            }

            return controlService.GetMethodTemplateById(methodTemplateId);
        }


        /// <summary>
        /// Returns a clone made by MethodTemplateFactory; the argument itself is not modified here.
        /// </summary>
        public MethodTemplate CreateNewMethodTemplate(MethodTemplate method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            return MethodTemplateFactory.Clone(method);
        }

        #region Multi-step activities (platform separation assays)

        /// <summary>
        /// Queues a tool as a multi-step activity tied to the driver callback. Listeners are told
        /// only on Success.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult AddToolToQueue(string toolName, string toolId, InstrumentActivityQueue.IMultistepDriverCallback multiStepDriverCallback)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = RunManager.AddToolToQueue(toolName, toolId, multiStepDriverCallback);
            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
            {
                OnInstrumentActivityAdded(result.RequestId);
            }

            return result;
        }

        /// <summary>
        /// Queues a chip change by name, with null as the second manager argument.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult AddChipChangeToQueue(string name)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = RunManager.AddChipChangeToQueue(name, null);
            if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
            {
                OnInstrumentActivityAdded(result.RequestId);
            }
            return result;
        }

        /// <summary>
        /// Dock parameters are built only when the chip-change item exists. On success the item and
        /// its neighbours are re-announced; a missing item gives an Error result.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult StartChipChangeStepDock(Guid requestId, string chipType, string chipName, string lotNumber, Guid? chipId)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult()
            {
                Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error
            };

            InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep multiStepItem =
                RunManager.GetInstrumentActivityListItemMultiStep(requestId);
            if (null != multiStepItem)
            {
                InstrumentActivityQueue.InstrumentActivityParametersDockChip methodParameters = new InstrumentActivityQueue.InstrumentActivityParametersDockChip()
                {
                    ChipId = chipId,
                    ChipType = chipType,
                    ChipName = chipName,
                    LotNumber = lotNumber
                };

                result = RunManager.StartChipChangeStepDock(multiStepItem, methodParameters);

                if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
                {
                    OnCurrentAndSurroundingInstrumentActivitiesUpdated(multiStepItem);
                }
            }
            else
            {
                result.Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to add the dock to the current step since the activity cannot be found.";
                result.ErrorTextDetailed = "InstrumentActivityManager.StartChipChangeDock: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// Same lookup and notify pattern as the dock step, with no parameters.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult StartChipChangeStepUnDock(Guid requestId)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult()
            {
                Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error
            };

            InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep multiStepItem =
                RunManager.GetInstrumentActivityListItemMultiStep(requestId);

            if (null != multiStepItem)
            {
                result = RunManager.StartChipChangeStepUnDock(multiStepItem);

                if (InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Success == result.Result)
                {
                    OnCurrentAndSurroundingInstrumentActivitiesUpdated(multiStepItem);
                }
            }
            else
            {
                result.Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error;
                result.ErrorText = "Failed to add the un-dock to the current step since the activity cannot be found.";
                result.ErrorTextDetailed = "InstrumentActivityManager.StartChipChangeUnDock: Failed to find the selected multi-step item.";
            }

            return result;
        }

        /// <summary>
        /// An unknown id is a silent no-op. The reset itself is a static manager method applied to
        /// the found item, followed by re-announcing the item and its neighbours.
        /// </summary>
        public void ResetInstrumentActivityToUserInputRequiredState(Guid requestId)
        {
            var item = RunManager.GetInstrumentActivityListItem(requestId);
            if (null != item)
            {
                InstrumentActivityManager.ResetInstrumentActivityToUserInputRequiredState(item);
                OnCurrentAndSurroundingInstrumentActivitiesUpdated(item);
            }
        }

        /// <summary>
        /// Looks the item up and removes it. If the id is not found, the lookup gives null and
        /// RemoveInstrumentActivityFromList throws ArgumentNullException.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult MultiStepActivityRemovalHandlingIsDone(Guid requestId)
        {
            InstrumentActivityQueue.IInstrumentActivityQueuedRequest removedMultiStepActivity 
                = RunManager.GetInstrumentActivityListItem(requestId);

            return RemoveInstrumentActivityFromList(removedMultiStepActivity);
        }

        /// <summary>
        /// After the manager handles the abort, the item and then every queued item are
        /// re-announced, because the abort can change items other than its neighbours. The
        /// completion is recorded and the active-feedback flag is cleared. A missing item returns
        /// Error and changes nothing.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult MultiStepActivityAbortHandlingIsDone(Guid requestId)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult();

            InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep abortedMultiStepActivity =
                RunManager.GetInstrumentActivityListItemMultiStep(requestId);

            if (null != abortedMultiStepActivity)
            {
                result = RunManager.HandleMultiStepItemAborted(abortedMultiStepActivity);
                OnInstrumentActivityUpdated(abortedMultiStepActivity);
                OnAllInstrumentActivitiesUpdated();
                CompletedActivitiesManager.MultiStepActivityCompleted();
                IsMultiStepActivityActiveFeedback = false;
            }
            else
            {
                result.ErrorText = "Failed to retrieve instrument activity.";
                result.ErrorTextDetailed = "ControlSoftware.MultiStepActivityAborted: Failed to find given instrument activity in the list.";
                result.Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error;
            }

            return result;
        }

        /// <summary>
        /// Like the abort path, but any error code and message of the failed activity are written
        /// to the history before the completion is recorded.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult MultiStepActivityFailureHandlingIsDone(Guid requestId)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult();

            var failedMultiStepActivity = RunManager.GetInstrumentActivityListItemMultiStep(requestId);
            if (null != failedMultiStepActivity)
            {
                result = RunManager.HandleMultiStepItemFailed(failedMultiStepActivity);
                OnInstrumentActivityUpdated(failedMultiStepActivity);
                OnAllInstrumentActivitiesUpdated();

                if (null != failedMultiStepActivity.InstrumentActivity?.Error)
                {
                    CompletedActivitiesManager.UpdateMethodRunError(failedMultiStepActivity.InstrumentActivity.Error.ErrorCode, failedMultiStepActivity.InstrumentActivity.Error.CreateErrorMessage());
                }  
                CompletedActivitiesManager.MultiStepActivityCompleted();
                IsMultiStepActivityActiveFeedback = false;
            }
            else
            {
                result.ErrorText = "Failed to retrieve instrument activity.";
                result.ErrorTextDetailed = "ControlSoftware.MultiStepActivityAborted: Failed to find given instrument activity in the list.";
                result.Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error;
            }

            return result;
        }

        /// <summary>
        /// The finally block makes the UI refresh, the completion record and the flag reset happen
        /// even if HandleMultiStepItemCompleted throws. In that case the exception still propagates
        /// to the caller.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult MultiStepActivityCompletionHandlingIsDone(Guid requestId)
        {
            InstrumentActivityQueue.InstrumentActivityRequestResult result = new InstrumentActivityQueue.InstrumentActivityRequestResult();
            var completedMultiStepActivity = RunManager.GetInstrumentActivityListItemMultiStep(requestId);
            if (null != completedMultiStepActivity)
            {
                try
                {
                    result = RunManager.HandleMultiStepItemCompleted(completedMultiStepActivity);
                }
                finally
                {
                    OnCurrentAndSurroundingInstrumentActivitiesUpdated(completedMultiStepActivity);
                    CompletedActivitiesManager.MultiStepActivityCompleted();
                    IsMultiStepActivityActiveFeedback = false;
                }
            }
            else
            {
                result.ErrorText = "Failed to retrieve instrument activity.";
                result.ErrorTextDetailed = "ControlSoftware.MultiStepActivityAborted: Failed to find given instrument activity in the list.";
                result.Result = InstrumentActivityQueue.InstrumentActivityRequestResult.ResultType.Error;
            }

            return result;
        }

        public bool IsAbortEnabled
        {
            get
            {
                return Instrument.IsAbortEnabled;
            }
        }


        /// <summary>
        /// The abort check is answered by the activity starter, not by the instrument.
        /// </summary>
        public bool CheckAbort()
        {
            return InstrumentActivityStarter.CheckAbort();
        }


        /// <summary>
        /// Runs as an instant activity, with the wash flag chosen by the caller.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult Abort(bool wash)
        {
            InstrumentActivityQueue.InstrumentActivityParametersAbort parameters = new InstrumentActivityQueue.InstrumentActivityParametersAbort()
            {
                IncludeWash = wash,
            };

            return RunManagerInstantActivities.Abort(parameters);
        }

        /// <summary>
        /// Null is passed as the manager's argument, the same call made when the instrument clears
        /// the list after an abort.
        /// </summary>
        public void SetAllPendingActivitiesToStateUserInteractionRequired()
        {
           RunManager.SetAllPendingActivitiesToStateUserInteractionRequired(null);
        }

        /// <summary>
        /// Light and hotel-door commands run as instant activities, and their states are read back
        /// from the instrument properties below.
        /// </summary>
        public InstrumentActivityQueue.InstrumentActivityRequestResult TurnSampleCompartmentLightOn()
        {
            return RunManagerInstantActivities.TurnSampleCompartmentLightOn();
        }

        public InstrumentActivityQueue.InstrumentActivityRequestResult TurnSampleCompartmentLightOff()
        {
            return RunManagerInstantActivities.TurnSampleCompartmentLightOff();
        }

        public bool SampleCompartmentLightOn => Instrument.LightOn;

        public InstrumentActivityQueue.InstrumentActivityRequestResult OpenHotelDoor()
        {
            return RunManagerInstantActivities.OpenHotelDoor();
        }
        public InstrumentActivityQueue.InstrumentActivityRequestResult LockHotelDoor()
        {
            return RunManagerInstantActivities.LockHotelDoor();
        }
        public InstrumentActivityQueue.InstrumentActivityRequestResult UnlockHotelDoor()
        {
            return RunManagerInstantActivities.UnlockHotelDoor();
        }

        public bool HotelDoorOpen => Instrument.DoorOpen;
        public bool HotelDoorLocked => Instrument.DoorLocked;
        #endregion


        #region Library support
        /// <summary>
        /// Tray positions taken by queued activities, leaving out the given request so it can keep
        /// or change its own position.
        /// </summary>
        public IReadOnlyList<int> FindUsedTrayPositions(Guid excludingRequestId)
        {
            return RunManager.FindUsedTrayPositions(excludingRequestId);
        }

        /// <summary>
        /// The usage log calls pass straight to the instrument.
        /// </summary>
        public void LogUsageStart(string activityName)
        {
            Instrument.LogUsageStart(activityName);
        }

        public void LogUsageReady(string activityName, InstrumentActivityState state)
        {
            Instrument.LogUsageReady(activityName, state);
        }
       
        public void LogUsageFailed(string activityName, string errorCode)
        {
            Instrument.LogUsageFailed(activityName, errorCode);
        }

        #endregion

        /// <summary>
        /// Handlers attached once, for the lifetime of this object, independent of Connect and
        /// Disconnect.
        /// </summary>
        private void SetupInstrumentEvents()
        {
            Instrument.InstrumentActivityStarted += Instrument_InstrumentActivityStarted;
            Instrument.InstrumentActivityUpdateDuringRun += Instrument_InstrumentActivityUpdateDuringRun;
            Instrument.InstrumentActivityReady += Instrument_InstrumentActivityReady;
            Instrument.InstrumentActivityRemainingTimeChanged += Instrument_InstrumentActivityRemainingTimeChanged;
            Instrument.TemperatureChanged += Instrument_InstrumentTemperatureChanged;
            Instrument.ChipStateChanged += Instrument_InstrumentChipStateChanged;
            Instrument.CurrentChipChanged += Instrument_InstrumentCurrentChipChanged;
            Instrument.InstrumentActivityListCleared += Instrument_InstrumentActivityListCleared;
        }

        /// <summary>
        /// Linear search of AvailableInstruments that returns the first match, or null when none
        /// matches.
        /// </summary>
        private Instrument GetInstrument(string address)
        {
            foreach (Instrument instrument in AvailableInstruments)
            {
                // Addresses are compared ordinally, ignoring case, so a caller's address matches
                // regardless of letter case.
                if (instrument.Address.ToUpper(CultureInfo.InvariantCulture).Equals(address, StringComparison.OrdinalIgnoreCase))
                {
                    return instrument;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the new item up by id. If it is not found, nothing is raised. Otherwise Added is
        /// followed by Updated for the item and its neighbours.
        /// </summary>
        void OnInstrumentActivityAdded(Guid requestId)
        {
            
            InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem =
                RunManager.GetInstrumentActivityListItem(requestId);

            if (listItem != null)
            {
                InstrumentActivityAdded?.Invoke(this, new InstrumentActivityListItemEventArgs(listItem));
                OnCurrentAndSurroundingInstrumentActivitiesUpdated(listItem);
            }
        }

        /// <summary>
        /// Raises Updated for one item only. A null item or no subscribers raises nothing.
        /// </summary>
        void OnInstrumentActivityUpdated(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem)
        {
            if (null != InstrumentActivityUpdated && null != listItem)
            {
                InstrumentActivityUpdated(this, new InstrumentActivityListItemEventArgs(listItem));
            }
        }

        /// <summary>
        /// Raises Updated for the item, then its previous neighbour, then its next one. For
        /// example, with the queue [A, B, C], B gives events for B, A and C, while A gives A and B.
        /// A null item skips its own event but still asks for neighbours.
        /// </summary>
        void OnCurrentAndSurroundingInstrumentActivitiesUpdated(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem)
        {
            var handler = InstrumentActivityUpdated;
            if (null == handler)
            {
                return;
            }

            if (null != listItem)
            {
                handler(this, new InstrumentActivityListItemEventArgs(listItem));
            }

            InstrumentActivityQueue.IInstrumentActivityQueuedRequest previous = 
                RunManager.GetPreviousListItem(listItem);
            if (null != previous)
            {
                handler(this, new InstrumentActivityListItemEventArgs(previous));
            }

            InstrumentActivityQueue.IInstrumentActivityQueuedRequest next = 
                RunManager.GetNextListItem(listItem);
            if (null != next)
            {
                handler(this, new InstrumentActivityListItemEventArgs(next));
            }
        }

        /// <summary>
        /// Raises Updated for every item in queue order, from the list fetched once when the loop
        /// starts.
        /// </summary>
        void OnAllInstrumentActivitiesUpdated()
        {
            EventHandler<InstrumentActivityListItemEventArgs> handler = InstrumentActivityUpdated;
            if (null == handler)
            {
                return;
            }

            foreach (InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem in QueuedInstrumentActivityList)
            {
                handler(this, new InstrumentActivityListItemEventArgs(listItem));
            }
        }

        /// <summary>
        /// The helpers below post to the UI dispatcher only when there is a subscriber, and do
        /// nothing if no dispatcher was captured.
        /// </summary>
        void OnActivityRemainingTimeChanged()
        {
            RaiseEvent(ActivityRemainingTimeChanged);
        }

        void OnTemperatureChanged(TemperatureChangedEventArgs args)
        {
            if (null != TemperatureChanged)
            {
                CurrentUiDispatcher?.BeginInvoke(TemperatureChanged, this, args);
            }
        }

        void OnChipStateChanged(ChipStateChangedEventArgs args)
        {
            if (null != ChipStateChanged)
            {
                CurrentUiDispatcher?.BeginInvoke(ChipStateChanged, this, args);
            }
        }

        void OnCurrentChipChanged(EventArgs args)
        {
            if (null != CurrentChipChanged)
            {
                CurrentUiDispatcher?.BeginInvoke(CurrentChipChanged, this, args);
            }
        }

        private void RaiseEvent(EventHandler eventItem)
        {
            if (null != eventItem)
            {
                CurrentUiDispatcher?.BeginInvoke(eventItem, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Null args throws. The manager updates its queue before the public Started event is
        /// raised, so subscribers see the new state. The queue dump is written only when debug
        /// logging is on. The start is recorded only if the manager matched the activity to a queue
        /// item.
        /// </summary>
        internal void Instrument_InstrumentActivityStarted(object sender, InstrumentActivityStartedEventArgs args)
        {
            if (null == args)
            {
                throw new ArgumentNullException("args");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Queue management - Received started event from instrument layer." + Environment.NewLine +
                    "Name: " + args.Activity.Name + Environment.NewLine +
                    "Id: " + args.Activity.RequestId + Environment.NewLine +
                    "-------------------------------------------");
                PrintRunToLog();
            } 

            InstrumentActivityQueue.IInstrumentActivityQueuedRequest activity =
                RunManager.HandleInstrumentActivityStarted(args.Activity);

            InstrumentActivityStarted?.Invoke(this, args);

            if (null != activity)
            {
                OnCurrentAndSurroundingInstrumentActivitiesUpdated(activity);
                // The start record carries the current instrument and the activity's external id.
                CompletedActivitiesManager.ActivityStarted(activity, Instrument.CurrentInstrument, args.Activity.ExternalId);
            }
        }

        void Instrument_InstrumentTemperatureChanged(object sender, TemperatureChangedEventArgs args)
        {
            OnTemperatureChanged(args);
        }

        void Instrument_InstrumentChipStateChanged(object sender, ChipStateChangedEventArgs args)
        {
            OnChipStateChanged(args);
        }

        /// <summary>
        /// Collects the queued items whose queue manager is a ChangeChipQueueManager into an array
        /// first, so updating them cannot disturb the enumeration.
        /// </summary>
        void UpdateRuntimeForAllChipChangeActivities()
        {
            InstrumentActivityQueue.IInstrumentActivityQueuedRequest[] activities =
                (from a in RunManager.GetQueuedInstrumentActivityList()
                 where null != a.QueueManager as ChangeChipQueueManager
                 select a).ToList().ToArray();

            foreach (var activity in activities)
            {
                UpdateRuntimeForChipChangeActivity(activity);
            }
         }

        public InstrumentActivityQueue.IInstrumentActivityQueuedRequest GetInstrumentActivity(Guid requestId)
        {
            return RunManager.GetInstrumentActivityListItem(requestId);
        }

        public InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep GetInstrumentActivityMultiStep(Guid requestId)
        {
            return RunManager.GetInstrumentActivityListItemMultiStep(requestId);
        }
        
        /// <summary>
        /// A null activity is ignored. Otherwise its queue manager recomputes runtime and
        /// consumption with this object as context, and the item is re-announced.
        /// </summary>
        void UpdateRuntimeForChipChangeActivity(InstrumentActivityQueue.IInstrumentActivityQueuedRequest activity)
        {
            if (activity == null)
            {
                return;
            }

            activity.QueueManager.SetRuntimeAndConsumption(activity, this);
            OnInstrumentActivityUpdated(activity);    
        }

        /// <summary>
        /// The context is chained through the queue. It starts with the current buffer position,
        /// each predictor receives the previous context and returns the next, and items without a
        /// predictor pass it on unchanged. For example, if A's predictor moves the buffer position,
        /// B's predictor sees the moved position. Updated is raised for every item.
        /// </summary>
        public void UpdateAllQueuedRunTimes()
        {
            InstrumentActivityQueue.InstrumentActivityContext context = new InstrumentActivityQueue.InstrumentActivityContext()
            {
                BufferPosition = Instrument.Buffer.Position,
            };

            foreach (var activity in RunManager.GetQueuedInstrumentActivityList())
            {               
                if (activity.RuntimeAndConsumptionEstimates?.RuntimePredictor != null)
                {
                    context = activity.RuntimeAndConsumptionEstimates.RuntimePredictor.Update(context);
                }
                OnInstrumentActivityUpdated(activity);
            }
        }

        public void UpdateTrayPositionUsedFromTool(Guid requestId, int trayPosition)
        {
            RunManager.UpdateTrayPositionUsedFromTool(requestId, trayPosition);
        }

        /// <summary>
        /// BufferPosition.None counts as having no activity default.
        /// </summary>
        public BufferPosition GetDefaultBufferPositionForActivity(Guid requestId)
        {
            // An activity's own default position is used, falling back to the instrument's
            // current buffer position.
            BufferPosition activityPosition = RunManager.GetDefaultBufferPositionForActivity(requestId);
            if (activityPosition != BufferPosition.None)
            {
                return activityPosition;
            }
            return Buffer.Position;
        }

	    /// <summary>
	    /// Chip-change estimates depend on the docked chip, so they are recomputed before
	    /// CurrentChipChanged is posted.
	    /// </summary>
	    void Instrument_InstrumentCurrentChipChanged(object sender, EventArgs args)
		{
            UpdateRuntimeForAllChipChangeActivities();
		    OnCurrentChipChanged(args);
		}

        void Instrument_InstrumentActivityRemainingTimeChanged(object sender, EventArgs e)
        {
            OnActivityRemainingTimeChanged();
        }

		/// <summary>
		/// Only items the manager matched are re-announced, together with their neighbours.
		/// </summary>
		internal void Instrument_InstrumentActivityUpdateDuringRun(object sender, InstrumentActivityUpdateDuringRunEventArgs e)
        {

            InstrumentActivityQueue.IInstrumentActivityQueuedRequest activity = 
                RunManager.HandleInstrumentActivityUpdatedDuringRun(e.Activity, e.Reason);

            if (null != activity)
            {
                OnCurrentAndSurroundingInstrumentActivitiesUpdated(activity);
            }
        }

        /// <summary>
        /// Builds one multi-line debug entry listing each queued item's name, id and single-step
        /// state, with a multi-step state line for multi-step items, or a note that the queue is
        /// empty.
        /// </summary>
        void PrintRunToLog()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("Queue management - Current run queue:" + Environment.NewLine);
            sb.Append("=====================================" + Environment.NewLine);

            if (!RunManager.GetQueuedInstrumentActivityList().Any())
            {
                sb.Append("The run queue is empty" + Environment.NewLine);
            }
            else
            {
                foreach (InstrumentActivityQueue.IInstrumentActivityQueuedRequest item in RunManager.GetQueuedInstrumentActivityList())
                {
                    sb.Append("Name: " + item.Name + Environment.NewLine);
                    sb.Append("Id: " + item.RequestId + Environment.NewLine);

                    InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep multiStepItem = item as InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep;
                    if (null != multiStepItem)
                    {
                        sb.Append("Multi-step activity state: " + multiStepItem.MultiStepActivityStateToString() + Environment.NewLine);
                    }
                    sb.Append("Single step activity state: " + item.InstrumentActivityStateToString() + Environment.NewLine);

                    sb.Append("-------" + Environment.NewLine);
                }
            }

            sb.Append("-------------------------------------------" + Environment.NewLine);

            Logger.Debug(sb.ToString());
        }

        /// <summary>
        /// Handles an activity finishing on the instrument. Null args throws, and the error is
        /// logged only when debug logging is on. The finally block makes the public Ready event and
        /// the UI updates happen even if a manager's handling throws.
        /// </summary>
        internal void Instrument_InstrumentActivityReady(object sender, InstrumentActivityReadyEventArgs args)
        {
            if (null == args)
            {
                throw new ArgumentNullException("args");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.Debug("Queue management - Received ready event from instrument layer." + Environment.NewLine + 
                    "Name: " + args.Activity.Name + Environment.NewLine +
                    "Id: " + args.Activity.RequestId + Environment.NewLine +
                    "-------------------------------------------");
                PrintRunToLog();
                if (null != args.Activity.Error)
                {
                    Logger.Error(args.Activity.Error.CreateErrorMessage());
                }
            }

            // The item and its next neighbour are captured before the managers handle the event,
            // because that handling can change the list.
            InstrumentActivityQueue.IInstrumentActivityQueuedRequest observedItem = RunManager.GetInstrumentActivityListItem(args.Activity.RequestId);
            InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItemForUi = RunManager.GetNextListItem(observedItem);

            try
            {
                // Both managers see every ready event, since the activity may belong to either the
                // queue or the instant slot.
                RunManager.HandleInstrumentListItemReady(args.Activity);
                RunManagerInstantActivities.HandleInstrumentListItemReady(args.Activity);
            }
            finally
            {
                InstrumentActivityReady?.Invoke(this, args);

                if (null != observedItem)
                {
                    OnInstrumentActivityUpdated(observedItem);

                    // A failed or aborted item can affect every pending item, so all are
                    // re-announced and a failure with an error is written to the history.
                    // Otherwise the item after the finished one and its neighbours are refreshed.
                    if (observedItem.IsInstrumentActivityFailed() || observedItem.IsInstrumentActivityAborted())
                    {
                        OnAllInstrumentActivitiesUpdated();
                        if (observedItem.IsInstrumentActivityFailed() && observedItem.InstrumentActivity.Error != null)
                        {
                            UpdateActivityHistoryWithErrorMessage(observedItem);
                        }
                    }
                    else
                    {
                        OnCurrentAndSurroundingInstrumentActivitiesUpdated(listItemForUi);
                    }

                    // Disposal sits in a finally so it still happens when recording the completion
                    // throws.
                    try
                    {
                        ReportActivityCompleted(observedItem);
                    }
                    finally
                    {
                        DisposeCurrentInstrumentActivity(observedItem);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the activity's error code and message to the completed-activities history.
        /// </summary>
        void UpdateActivityHistoryWithErrorMessage(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem)
        {
            CompletedActivitiesManager.UpdateMethodRunError(listItem.InstrumentActivity.Error.ErrorCode, listItem.InstrumentActivity.Error.CreateErrorMessage());
        }

        /// <summary>
        /// Disposes the activity only when it is in one of the final single-step states.
        /// </summary>
        void DisposeCurrentInstrumentActivity(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem)
        {
            if (_singleStepActivityCompleteStates.Contains(listItem.State))
            {
                RunManager.DisposeCurrentActivity(listItem);
            }
        }

        /// <summary>
        /// Multi-step items count as completed only in a final multi-step state. Immobilization
        /// checkpoints are recorded as multi-step completions whatever their state. Other items are
        /// recorded as plain completions only in a final single-step state.
        /// </summary>
        void ReportActivityCompleted(InstrumentActivityQueue.IInstrumentActivityQueuedRequest listItem)
        {
            InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep multiStepItem = listItem as InstrumentActivityQueue.InstrumentActivityQueuedRequestMultiStep;
            if (null != multiStepItem)
            {
                if (_multiStepActivityCompleteStates.Contains(multiStepItem.MultiStepState))
                {
                    CompletedActivitiesManager.MultiStepActivityCompleted();
                }
            }
            else if (listItem is InstrumentActivityQueue.InstrumentActivityQueuedRequestImmobilizationCheckpoint)
            {
                CompletedActivitiesManager.MultiStepActivityCompleted();
            }
            else if (_singleStepActivityCompleteStates.Contains(listItem.State))
            {
                CompletedActivitiesManager.ActivityCompleted();
            }
        }

        /// <summary>
        /// Marks the running activity as paused while the temperature settles. A running multi-step
        /// activity takes precedence over a single-step one, and only one of them is marked.
        /// </summary>
        void Instrument_StartWaitingForStableTemperature(object sender, EventArgs args)
        {
            if (null != CurrentRunningMultiStepActivity)
            {
                CurrentRunningMultiStepActivity.ActivityPaused = true;
                OnInstrumentActivityUpdated(CurrentRunningMultiStepActivity);
            }
            else if (null != CurrentRunningInstrumentActivity)
            {
                CurrentRunningInstrumentActivity.ActivityPaused = true;
                OnInstrumentActivityUpdated(CurrentRunningInstrumentActivity);
            }
        }

        /// <summary>
        /// Clears the pause mark using the same precedence as the start-waiting handler.
        /// </summary>
        void Instrument_ReadyWaitingForStableTemperature(object sender, EventArgs args)
        {
            if (null != CurrentRunningMultiStepActivity)
            {
                CurrentRunningMultiStepActivity.ActivityPaused = false;
                OnInstrumentActivityUpdated(CurrentRunningMultiStepActivity);
            }
            else if (null != CurrentRunningInstrumentActivity)
            {
                CurrentRunningInstrumentActivity.ActivityPaused = false;
                OnInstrumentActivityUpdated(CurrentRunningInstrumentActivity);
            }
        }

        void Instrument_InstrumentServiceModeChanged(object sender, Interfaces.EventArgsInstrument.InstrumentServiceModeChangedEventArgs e)
        {
            // The instrument reports only on or off, so enabled maps to Service, and a finer
            // level set here is replaced. This goes through the ServiceMode setter, which sends
            // EnableServiceMode back to the instrument.
            ServiceMode = e.ServiceModeEnabled ? ServiceModeLevel.Service : ServiceModeLevel.None;
        }

        /// <summary>
        /// Null args throws. A removed run step of a multi-step activity only refreshes that
        /// activity. A whole activity has its neighbour captured before removal, and events are
        /// raised only if the manager returns the removed item.
        /// </summary>
        internal void Instrument_ActivityListItemRemovedOnRequest(object sender, InstrumentActivityRemovedEventArgs args)
        {
            if (null == args)
            {
                throw new ArgumentNullException("args");
            }

            if (args.RemoveMultistepActivityRunStep)
            {
                InstrumentActivityQueue.IInstrumentActivityQueuedRequest multiStepActivity = RunManager.
                HandleMultiStepRunStepRemoved(args);

                if (null != multiStepActivity)
                {
                    OnCurrentAndSurroundingInstrumentActivitiesUpdated(multiStepActivity);
                }
            }
            else
            {
                Logger.Debug("Queue management - Received remove instrument activity on request event from instrument layer:" + Environment.NewLine + 
                    "Name: " + args.Activity.Name + Environment.NewLine + 
                    "Id: " + args.Activity.RequestId + Environment.NewLine + 
                    "-------------------------------------------");

                InstrumentActivityQueue.IInstrumentActivityQueuedRequest nextOrPrevious = RunManager.GetNextListItem(RunManager.GetInstrumentActivityListItem(args.Activity.RequestId)) 
                    ?? RunManager.GetPreviousListItem(RunManager.GetInstrumentActivityListItem(args.Activity.RequestId));

                InstrumentActivityQueue.IInstrumentActivityQueuedRequest removedActivity = RunManager.HandleInstrumentActivityRemovedOnRequest(args);

                if (null != removedActivity)
                {
                    InstrumentActivityRemovedOnRequest?.Invoke(this,new InstrumentActivityListItemEventArgs(removedActivity));
                    OnCurrentAndSurroundingInstrumentActivitiesUpdated(nextOrPrevious);
                }
            }
        }

        /// <summary>
        /// Null args and unrelated client data return silently. A client reorder raises Reordered
        /// and refreshes every item only if the move succeeded. Clear reasons other than a client
        /// reorder or an abort are ignored.
        /// </summary>
        internal void Instrument_InstrumentActivityListCleared(object sender, InstrumentActivityListClearedEventArgs args)
        {
            if (null == args)
            {
                return;
            }

            if (args.Reason == InstrumentActivityListClearReason.ClearedByClient)
            {
                var data = args.ClientData as InstrumentActivityListClearedOnReorderClientData;

                if (null == data)
                {
                    return;
                }

                var itemToMove = RunManager.GetInstrumentActivityListItem(data.ItemToMoveId);
                if (RunManager.HandleInstrumentActivityMoveToIndex(data.RequestId, itemToMove, data.NewIndex))
                {
                    InstrumentActivityReordered?.Invoke(this, new InstrumentActivityReorderedEventArgs(itemToMove, data.NewIndex));
                    OnAllInstrumentActivitiesUpdated();
                }
            }
            else if (args.Reason == InstrumentActivityListClearReason.ActivityAborted)
            {
                // Mark all pending activities as requiring user interaction
                RunManager.SetAllPendingActivitiesToStateUserInteractionRequired(null);
                OnAllInstrumentActivitiesUpdated();
            }
        }

        #region MethodRun

        /// <summary>
        /// The method-run handlers re-raise each instrument event synchronously with this object as
        /// sender.
        /// </summary>
        void Instrument_MethodRunStarted(object sender, MethodRunStartedEventArgs e)
        {
            MethodRunStarted?.Invoke(this, e);
        }

        void Instrument_MethodRunReady(object sender, MethodRunReadyEventArgs e)
        {
            // The status message is cleared before subscribers hear that the run is ready.
            StatusMessage = "";
            MethodRunReady?.Invoke(this, e);
        }

        void Instrument_MethodRunFailedToSaveToDatabase(object sender, MethodRunFailedToSaveToDatabaseEventArgs e)
        {
            MethodRunFailedToSaveToDatabase?.Invoke(this, e);
        }

        void Instrument_MethodCycleStarted(object sender, MethodCycleStartedEventArgs e)
        {
            MethodCycleStarted?.Invoke(this, e);
        }

        void Instrument_MethodNotified(object sender, MethodNotifiedEventArgs e)
        {
            MethodNotified?.Invoke(this, e);
        }

        #endregion
     }
}
