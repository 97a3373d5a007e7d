using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Exceptions;
using Solrato.Platform20.Control.MethodRun.FlowSystem;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.Control.MethodRun.RackHandling;
using Solrato.Platform20.Control.MethodRun.Utils;

using Args = Solrato.Platform20.Control.MethodRun.EventArgs;

namespace Solrato.Platform20.Control.MethodRun
{
#if REPEATED_DEFINITION // repeat of a type built once elsewhere in this part
	/// <summary>
	/// This interface represents the interface the internals of this dll uses to fire events sent to the client.
	/// </summary>
	internal interface IClientEventDispatcher : IUnhandledExceptionDispatcher
	{
		/// <summary>
		/// Fire or cache the event depending on settings
		/// </summary>
		/// <param name="e"></param>
		void FireOrCacheEventFromCycle(Args.CycleBaseEventArgs e);

		/// <summary>
		/// Fire the DipReady event
		/// </summary>
		/// <param name="argument"></param>
		void FireDipReady(Args.DipReadyEventArgs argument);
	
		/// <summary>
		/// Fire the RunDataAdded event
		/// </summary>
		/// <param name="metadata"></param>
		void FireRunDataAdded(MetadataItem metadata);
		
		/// <summary>
		/// Fire the RuntimeEstimateUpdate event
		/// </summary>
		/// <param name="e"></param>
		void FireRuntimeEstimateUpdate(RuntimeEstimateUpdateEventArgs e);

		/// <summary>
		/// Fire the SimulatorUpdateChipInfo event
		/// </summary>
		/// <param name="e"></param>
		void FireSimulatorUpdateChipInfo(SimulatorUpdateChipInfoEventArgs e);

		/// <summary>
		/// Wait for all the pending instrument data to be processed by client, the function give up and return false if timeoutTime is elapsed
		/// </summary>
		/// <param name="timeoutTime">The time to wait for result</param>
		/// <returns></returns>
		bool TryWaitForAllPendingInstrumentData(int timeoutTime);
	
		/// <summary>
		/// Terminate run with a run time error, no RunReady event is fired to client 
		/// </summary>
		 void TerminateWithError(MethodRunExitCode errorCode, Exception exception);
	
		/// <summary>
		/// Terminate run with a run time error, no RunReady event is fired to client
		/// </summary>
		 void TerminateWithError(ExitCode theExitCode);
	 }
#endif
	
	
	/// <summary>
	///    Class used for managing method runs from an instrument client.
	/// </summary>
	/// <seealso cref="MethodRunManager.Start" />
	/// <seealso cref="MethodRunManager.LoadMethod*" />
	/// <seealso cref="MethodRunManager.RunStarted" />
	/// <seealso cref="MethodRunManager.RunReady" />
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class MethodRunManager : IDisposable, IMethodRunManager, IClientEventDispatcher
	{
		ILogger _logger;
		readonly ICommandManagerInternals _commandManager;

		EventCache _clientEventCache;
        UnhandledExceptionManager _unhandledExceptionManager;
		
		RackManager _rackManager;
		RunEngineThread _runEngine;

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
		/// </value>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// The InstrumentAddress
		/// </summary>
		public InstrumentAddress InstrumentAddress { get; private set; }
		
		internal ICommandManagerInternals CommandManager
		{
			get
			{
				return _commandManager;
			}
		}

		/// <summary>
		/// RackManager
		/// </summary>
		public RackManager RackManager
		{
			get
			{
				return _rackManager;
			}

			set
			{
				// A null rack manager is rejected here. Needles are copied only when a command
				// manager exists, which is not the case in the parameterless constructor.
				_rackManager = value ?? throw new ArgumentNullException("value");

				if (_commandManager != null)
				{
					_rackManager.Needle = _commandManager.Needles;
				}
			}
		}

		/// <summary>
		/// Gets or sets the ifc.
		/// </summary>
		public Ifc Ifc {get; set;}

		/// <summary>
		/// Gets or sets the RackManager to be used during a method run.
		/// When a method is started, the rack setup in the method is compared with the rack setup in the TargetInstrumentManager.
		/// </summary>
		/// <value>The internal rack manager.</value>
		internal RackManager InternalRackManager { get; set; }

		/// <summary>
		/// Gets or sets the BackgroundExitCode manager.
		/// </summary>
		internal BackgroundExitCodeManager BackgroundExitCodeManager { get; set; }


		internal ExitCode BackgroundExitCode
		{
			get
			{
				return this.BackgroundExitCodeManager.ExitCode;
			}
			set
			{
				this.BackgroundExitCodeManager.ExitCode = value;
			}
		}

	

		/// <summary>
		/// At the moment, the only thing needed to be done
		/// to determine if the method run manager is running
		/// on a live instrument or in simulation is to check 
		/// the instrument adress
		/// </summary>
		/// <returns></returns>
		public bool IsConnectedToInstrument()
		{
			// The address is the only test used. A manager built without an address always counts
			// as a simulation.
			return InstrumentAddress != null;
		}

		/// <summary>
		/// Constructor initializer
		/// </summary>
		private void ConstructorInitializer()
		{
		    // Created first because the BackgroundExitCode property and OnUnhandledException both
		    // read it, and an exception raised during the rest of construction would otherwise hit
		    // a null manager.
		    this.BackgroundExitCodeManager = new BackgroundExitCodeManager(this);
			
            MainMethodTraceItems = new MethodTraceItems();
			CycleMethodTraceItems = new MethodTraceItems();
			
			// Caps how many unhandled exceptions are kept per run. It is cleared in Initialize and
			// again in Start, so the count never carries over from one run to the next.
			_unhandledExceptionManager = new UnhandledExceptionManager(MethodRun.Common.MaxNumberOfUnhandledExceptionPerRun);

			// ClientUpdateRegulator is given to the cache here, so it must already exist. Its
			// property initializer runs before any constructor body, which guarantees that. The
			// 950 is passed as it stands.
			_clientEventCache = new EventCache(950, ClientUpdateRegulator);
			// Each sink is registered by event-args type. A cycle event whose type has no sink
			// here is not routed to any handler.
			_clientEventCache.InstallUpdateNotificationSinks(OnBurstStarted, OnBurstReady);
			_clientEventCache.InstallEventSink<CurveStartedEventArgs>(OnCurveStarted);
			_clientEventCache.InstallEventSink<CycleEventAddedEventArgs>(OnCycleEventAdded);
			_clientEventCache.InstallEventSink<CurveDataAddedEventArgs>(OnCurveDataAdded);
			_clientEventCache.InstallEventSink<ReportPointAddedEventArgs>(OnReportPointAdded);
			_clientEventCache.InstallEventSink<CurveInjectionStartedEventArgs>(OnCurveInjectionStarted);
			_clientEventCache.InstallEventSink<CurveInjectionDataAddedEventArgs>(OnCurveInjectionDataAdded);
			_clientEventCache.InstallEventSink<CurveInjectionReadyEventArgs>(OnCurveInjectionReady);
			_clientEventCache.InstallEventSink<CycleDataHandshakeEventArgs>(OnAllEventsReceivedHandshake);
			_clientEventCache.InstallEventSink<CurveDipWarningsReadyEventArgs>(OnCurveDipWarnings);
			_clientEventCache.InstallEventSink<CurveTimeCorrectionsReadyEventArgs>(OnCurveTimeCorrectionsReady);
			_clientEventCache.InstallEventSink<CurveReadyEventArgs>(OnCurveReady);
			// The logger is assigned last, so none of the steps above may log through _logger.
			_logger = LogManager.Instance.GetLogger(GetType());
		}

		/// <summary>
		/// MethodRunManager constructor for simulation test
		/// </summary>
		public MethodRunManager()
		{
			// The parameterless constructor has no command manager, no address and no
			// CycleEventManager. IsConnectedToInstrument is therefore false, so CheckIfReady
			// throws and Start, Stop and Abort cannot run.
			_rackManager = new RackManager();
			ConstructorInitializer();
		}

		/// <summary>
		/// MethodRunManager constructor
		/// </summary>
		/// <param name="theCommandManager"></param>
		/// <param name="rackDefinitions"></param>
		/// <param name="address">The address</param>
		internal MethodRunManager(ICommandManagerInternals theCommandManager, RackDefinitions rackDefinitions, InstrumentAddress address)
		{
			if (theCommandManager == null)
			{
				throw new ArgumentNullException("theCommandManager");
			}

			InstrumentAddress = address;


			// Finalization has to happen before IsValid is read, because the validation result is
			// produced by FinalizeAndValidateDefinition.
			if (!theCommandManager.IsFinalized)
			{
				// Make sure we have everything ready.
				theCommandManager.FinalizeAndValidateDefinition();
			}


			if (!theCommandManager.IsValid)
			{
				// The load errors are joined one per line. The instance is never completed, so no
				// half-built manager can reach a client.
				throw new RuntimeException("Command definition errors: " + String.Join("\r\n", theCommandManager.LoadErrors));
			}

			// This must be assigned before the RackManager setter runs, because the setter copies
			// Needles from _commandManager whenever it is non-null.
			_commandManager = theCommandManager;
		    this.RackManager = new RackManager(true, null, null, rackDefinitions, theCommandManager.Needles);

			// Exceptions raised inside client handlers that run through the thread-safe dispatcher
			// are sent back into the unhandled-exception path, so they can fail a run.
			_threadEvent.UnhandledException += _threadEvent_UnhandledException;

			
			_runEngine = null;

            // The injection stop manager only exists when there is a live address. It stays null
            // in simulation, and Dispose checks for null because of this.
            if (address != null)
            {
				InjectionStopper = new InjectionStopManager(new InstrumentRun(address), new Instrument.InstrumentKeyValueMonitor(address), this);
            }

            CycleEventManager = new CycleEventManager(this);

			// This runs after the fields above are set, so the event cache and the exit-code
			// manager are always present once any constructor returns.
			ConstructorInitializer();
		}

		/// <summary>
		/// Construct a MethodRunManager, this is used when running on an instrument
		/// </summary>
		/// <param name="theCommandManager"></param>
		/// <param name="rackDefinitions"></param>
		/// <param name="address">The address</param>
		public MethodRunManager(CommandManager theCommandManager, RackDefinitions rackDefinitions, InstrumentAddress address): this((ICommandManagerInternals)theCommandManager, rackDefinitions, address)
		{
		}

		/// <summary>
		/// Construct a MethodRunManager, this is used when running without instrument
		/// </summary>
		/// <param name="theCommandManager">The command manager.</param>
		/// <param name="rackDefinitions">The rack definition.</param>
		internal MethodRunManager(ICommandManagerInternals theCommandManager, RackDefinitions rackDefinitions): this(theCommandManager, rackDefinitions, null)
		{
		}

		/// <summary>
		/// Construct a MethodRunManager, this is used when running without instrument
		/// </summary>
		/// <param name="theCommandManager">The command manager.</param>
		public MethodRunManager(CommandManager theCommandManager): this(theCommandManager, RackDefinitions.Empty)
		{
		}

		/// <summary>
		/// Finalize the method controller
		/// </summary>
		~MethodRunManager()
		{
			// Runs with disposing false, so InjectionStopper and _instrumentStatus are left alone.
			// The run engine and the rack manager are still disposed.
			Dispose(false);
		}

		/// <summary>
		/// Checks if this instance has been disposed
		/// </summary>
		/// <exception cref="System.ObjectDisposedException">Is thrown if this instance hasbeen disposed.</exception>
		private void CheckIfDisposed()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("MethodRunManager");
			}
		}

		/// <summary>
		/// Create a new empty method
		/// </summary>
		/// <returns><see cref="MdlMethod"/></returns>
		public MdlMethod CreateMethod()
		{
			CheckIfDisposed();
			return new MdlMethod(this);
		}

		/// <summary>
		/// Load a method from a <see cref="TextReader"/>. No files are read after the method has been loaded.
		/// </summary>
		/// <returns><see cref="MdlMethod"/></returns>
		public MdlMethod LoadMethod(TextReader methodTextReader, InitialPrerunState initialPrerunState)
		{
			CheckIfDisposed();
			// Every call creates a new MdlMethod bound to this manager. Nothing is cached or
			// shared between loads.
			MdlMethod method = new MdlMethod(this);	   // Create an instance of the MdlMethod

			method.RackManager.DebugTrace("Load Method");
			method.Load(methodTextReader, initialPrerunState); // Load the MdlMethod

			return method;
		}

		/// <summary>
		/// Load a method from a file. Reads the PAR file and the rack setup file after the method has been loaded.
		/// </summary>
		/// <returns><see cref="MdlMethod"/></returns>
		public MdlMethod LoadMethod(string fileName, InitialPrerunState initialPrerunState)
		{
			CheckIfDisposed();
			MdlMethod method = new MdlMethod(this);	   // Create an instance of the MdlMethod
			method.RackManager.DebugTrace("Load Method");
			method.Load(fileName, initialPrerunState); // Load the MdlMethod
			return method;
		}

		/// <summary>
		/// Adjust parts of method
		/// </summary>
		/// <param name="method"></param>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public static string AdjustMethod(TextReader method, MethodAdjustArguments arguments)
		{
			// This is static and needs no instance, so it works even after the manager has been
			// disposed.
			var adjust = new AdjustMdlMethod(method);
			return adjust.Adjust(arguments);
		}

		/// <summary>
		/// Adjust parts of method
		/// </summary>
		/// <param name="method"></param>
		/// <returns></returns>
		public static string AdjustMethod(TextReader method)
		{
			return AdjustMethod(method, new MethodAdjustArguments());
		}


		private readonly IEventDispatcher _threadEvent = new ThreadSafeEventManager(); // Allow client to pick up events across threads

		private void _threadEvent_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			OnUnhandledException((Exception)e.ExceptionObject);
		}

		/// <summary>
		/// starts runengine if not running and if we are connected to a real instrument
		/// </summary>
		private void StartRunEngineIfNecessary()
		{
          // The engine is created lazily and only once per instance. When there is no address,
          // _runEngine stays null, and Start, Abort and Stop depend on CheckIfReady to stop them
          // earlier.
          if (IsConnectedToInstrument() && _runEngine == null)
            {
				_runEngine = new RunEngineThread(this);
            }
		}

		/// <summary>
		/// Only Method run client should call this method
		/// initialize the system status 
		/// </summary>
		public void Initialize()
		{
			CheckIfDisposed();
			// Clears exceptions counted in the previous run, so they cannot turn the next RunReady
			// into an error.
			_unhandledExceptionManager.Clear();
			
			StartRunEngineIfNecessary();
		}

		/// <summary>
		/// Check if ready to do start abort or stop 
		/// </summary>
		/// <param name="action"></param>
		private void CheckIfReady(String action)
		{
			CheckIfDisposed();

		    // Because this throws when there is no address, every caller of CheckIfReady can rely
		    // on _runEngine being non-null afterwards.
		    if (!IsConnectedToInstrument())
		    {
		        throw new RuntimeException("Instrument not connected, cannot " + action + " method run");
		    }

                    StartRunEngineIfNecessary();
            }

		/// <summary>
		/// Start an asynchronous run. The <see cref="MethodRunExitCode"/> indicated
		/// that the method started successfully. The <see cref="RunReady"/>
		/// notification will be raised when the method has finished its execution
		/// </summary>
		/// <param name="method"><see cref="MdlMethod"/> instance to run</param>
		/// <param name="clientMethodData">Client data to carry forward during the run</param>
		/// <remarks>
		/// This call should not throw any exceptions unless the system is in a very unusual state
		/// </remarks>
		public void Start(MdlMethod method, Object clientMethodData)
		{
			if (method == null)
			{
				throw new ArgumentNullException("method");
			}

			CheckIfReady("Start");

			// A method that loaded with errors is never started, even when there is only one
			// error.
			if (method.ErrorList.Count > 0)
			{
				throw new RuntimeException("Syntax error(s) in method");
			}

			this.RackManager.DebugTrace("Start method, before clone");
			method.RackManager.DebugTrace("Start method, MDL method");

			// Create and set the InternalRackManager.
			IMethodHotelHandler hotelHandler = _rackManager.HotelHandler;

			// The rack setup is compared against the manager's current setup. A difference is
			// accepted only when the method defines its own trays, because the earlier
			// vial-position check would otherwise be stale.
			if (!_rackManager.IsSameRackSetup(method.RackManager))
			{
				// Ok to start the method run if the method has its own trays, assume that
				// the user has verified the positions manually
				if (!method.ContainsPrivateTrayDefinition)
				{
					throw new RuntimeException("The rack setup has changed since the method was loaded. The verification of the vial positions is no longer valid.");
				}

				// Note that theMethod may not have the same rack setup as _rackManager.
				_logger.Debug("This method contains a private tray definition that overrides the default tray definition");
			}
			
			// The run works on a clone of the method's rack manager, so tray changes made during
			// the run do not touch the method object.
			InternalRackManager = method.RackManager.Clone();

			
            // Copies the current hotel positions onto the clone by tray index. Indexes missing
            // from the clone, and null trays on either side, are skipped without error. For
            // example, with 4 live trays and 3 cloned trays, only indexes 0 to 2 are copied.
            for (int i = 0; i < _rackManager.Trays.Count; i++)
			{
				if ((InternalRackManager.Trays.Count > i)
					&& (_rackManager.Trays[i] != null)
					&& (InternalRackManager.Trays[i] != null))
				{
					int currentTrayPositionInHotel = _rackManager.Trays[i].TrayPositionInHotel;
					InternalRackManager.Trays[i].TrayPositionInHotel = currentTrayPositionInHotel;
				}
			}
			
			// Use the trays and drawers from the client RackManager. Done so that
			// the client (SIC) can use them later.
			if (InternalRackManager.HotelHandler != null)
			{
				// A hotel handler belonging to the method's rack setup takes precedence over the
				// manager's handler.
				hotelHandler = InternalRackManager.HotelHandler;
            }
            if (null == hotelHandler)
            {
                // A non-null handler is always installed, so that PrepareForNewRun here and
                // FinishRun in OnRunReady never have to deal with a missing handler.
                hotelHandler = new DisabledHotelHander();
            }
			hotelHandler.PrepareForNewRun(method.TrayUsageList);
			InternalRackManager.HotelHandler = hotelHandler;
			InternalRackManager.DebugTrace("Start method, after clone");

			_unhandledExceptionManager.Clear();

			// Each Clear is followed by Commit so that the empty state is published before the
			// engine starts adding trace points.
			MainMethodTraceItems.Clear();
			MainMethodTraceItems.Commit();

			CycleMethodTraceItems.Clear();
			CycleMethodTraceItems.Commit();

			// Every check and reset is done before this point, so a method that is rejected leaves
			// the previous run state untouched.
			_runEngine.Start(method, clientMethodData); // Holds lock a short time
		}

		/// <summary>
		/// Abort method
		/// </summary>
		public void Abort()
		{
			// Returns quietly after dispose rather than throwing, so cleanup code can call this
			// without guarding it.
			if (IsDisposed)
			{
				return;
			}
			
			CheckIfReady("Abort");
            
			_logger.Info("Abort");
			_runEngine.Abort();
		}

		/// <summary>
		/// Stop method
		/// </summary>
		public void Stop()
		{
			if (IsDisposed)
			{
				return;
			}
			
			CheckIfReady("Stop");
            
			_logger.Info("Info");
			_runEngine.Stop();
		}

		internal void TerminateWithError(MethodRunExitCode errorCode, Exception exception = null)
		{
			// The engine may be null, for example in simulation or before the first start. The
			// exception is still reported in that case.
			_runEngine?.TerminateWithError(RunTimeError.Create(errorCode));
			if (exception != null)
			{
				OnUnhandledException(exception);
			}
		}

		internal void TerminateWithError(ExitCode theExitCode)
		{
			_runEngine?.TerminateWithError(theExitCode);
		}

		private void OnBurstStarted()
		{
			var handler = BurstNotification;
			if (handler == null)
			{
				return;
			}

			// A synchronous Invoke, unlike most client events here, so the client sees the burst
			// start before the data events queued after it.
			_threadEvent.Invoke(handler, this, new BurstNotificationEventArgs(BurstReason.Started));
		}

		private void OnBurstReady()
		{
			var handler = BurstNotification;
			if (handler == null)
			{
				return;
			}

			_threadEvent.Invoke(handler, this, new BurstNotificationEventArgs(BurstReason.Ready));
		}

		internal void OnCycleStarted(MetadataCollection cycleMetadata, int cycleNumber, float targetTemperature)
		{
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "->CycleStarted: {0}", cycleNumber));

			EventHandler<CycleStartedEventArgs> handler = CycleStarted;
			CycleStartedEventArgs argument = new CycleStartedEventArgs(ClientMethodData, cycleMetadata, cycleNumber, targetTemperature);
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				// Synchronous so the client can set ClientCycleData before the next line reads it
				// back.
				_threadEvent.Invoke(handler, this, argument);
			}

			// The cycle data the client set in its synchronous handler is kept for all later
			// events in this cycle. When there is no handler, the value comes from the new
			// argument.
			ClientCycleData = argument.ClientCycleData; // Client situated ClientCycleData

			_logger.Info(String.Format(CultureInfo.InvariantCulture, "<-CycleStarted: {0}", cycleNumber));
		}

		internal void OnCycleReady(int cycleNumber)
		{
			// Cached cycle events are flushed first, so the client gets every curve event for this
			// cycle before CycleReady.
			_clientEventCache.Flush();
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "CycleReady: {0}", cycleNumber));

			EventHandler<CycleReadyEventArgs> handler = CycleReady;
			if (handler != null)
			{
				_threadEvent.BeginInvoke(handler, this, new CycleReadyEventArgs(ClientMethodData, ClientCycleData, cycleNumber));
			}

			// Cleared after CycleReady has been queued, so events that arrive after the cycle do
			// not carry stale cycle data.
			ClientCycleData = null; // Client situated ClientCycleData
		}

		/// <summary>
		/// Reports when cycle events have been added
		/// </summary>
		protected void OnCycleEventAdded(CycleEventAddedEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			if (_logger.IsInfoEnabled)
			{
				_logger.Info("CycleEventsAdded Begin");
				foreach (CycleEvent cycleEvent in argument.Events)
				{
					_logger.Info(String.Format(CultureInfo.InvariantCulture, " {0}", cycleEvent));
				}
				_logger.Info("CycleEventsAdded End");
			}

			EventHandler<CycleEventAddedEventArgs> handler = CycleEventAdded;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.Invoke(handler, this, argument);
			}
		}
		#region --- Client event handler members

		/// <summary>
		/// Occurs when a new cycle is started.
		/// </summary>
		public event EventHandler<CycleStartedEventArgs> CycleStarted;

		/// <summary>
		/// Occurs when cycle is ready.
		/// </summary>
		public event EventHandler<CycleReadyEventArgs> CycleReady;

		/// <summary>
		/// Occurs when cycle events are ready.
		/// </summary>
		public event EventHandler<CycleEventAddedEventArgs> CycleEventAdded;

		/// <summary>
		///   Occurs when a new curve has started
		/// </summary>
		public event EventHandler<CurveStartedEventArgs> CurveStarted;

		/// <summary>
		/// Occurs when a curve is ready.
		/// </summary>
		public event EventHandler<CurveReadyEventArgs> CurveReady;

		/// <summary>
		/// Occurs when more data has been added to a curve. This event is only raised if
		/// <see cref="MethodRunManager.CurveData"/> is part of the method's <see cref="MethodRunManager.ReportPoints"/>.
		/// </summary>
		public event EventHandler<CurveDataAddedEventArgs> CurveDataAdded;

		/// <summary>
		/// Occurs when dip warnings are ready for the calibration report point.
		/// </summary>
		public event EventHandler<CurveDipWarningsReadyEventArgs> CurveDipWarningsReady;

		/// <summary>
		/// Occurs when time corrections are ready for the binding report point.
		/// </summary>
		public event EventHandler<CurveTimeCorrectionsReadyEventArgs> CurveTimeCorrectionsReady;

		/// <summary>
		/// Occurs when a new report point has been calculated.
		/// </summary>
		public event EventHandler<ReportPointAddedEventArgs> ReportPointAdded;

		/// <summary>
		/// Occurs when an injection has started.
		/// </summary>
		public event EventHandler<CurveInjectionDataEventArgs> CurveInjectionStarted;

		/// <summary>
		/// Occurs when an injection has completed.
		/// </summary>
		public event EventHandler<CurveInjectionDataEventArgs> CurveInjectionReady;

		/// <summary>
		/// Occurs when new data has been added to an injection curve.
		/// </summary>
		public event EventHandler<CurveInjectionDataEventArgs> CurveInjectionDataAdded;

		/// <summary>
		/// Occurs when an instrument request has been made. Clients may respond to this notification.
		/// </summary>
		/// <remarks>
		/// This notification carries a clients reference type cycle data instance.
		/// The client is expected to update client cycle data during the processing of this
		/// event notification. MethodRunManager implicitly holds a reference to
		/// this client cycle data.
		/// </remarks>
		public event EventHandler<CallbackStartedEventArgs> CallbackStarted;

		/// <summary>
		/// Occurs when a dip has completed
		/// </summary>
		public event EventHandler<DipReadyEventArgs> DipReady;

		/// <summary>
		/// Occurs when a run has started
		/// </summary>
		public event EventHandler<RunStartedEventArgs> RunStarted;

		/// <summary>
		/// Occurs when data was added to the metadata.
		/// </summary>
		public event EventHandler<RunDataEventArgs> RunDataAdded;

		/// <summary>
		/// Occurs when a method has notified a message.
		/// </summary>
		public event EventHandler<NotifiedEventArgs> Notified;

		/// <summary>
		/// Is fired when a status message is received.
		/// </summary>
		public event EventHandler<StatusMessageEventArgs> StatusMessage;

		/// <summary>
		/// Is fired when an update to the run time estimate is calculated.
		/// </summary>
		public event EventHandler<RuntimeEstimateUpdateEventArgs> RuntimeEstimateUpdate;

		/// <summary>
		/// Is fired if this instrument is a simulator and needs to update its chip information
		/// </summary>
		public event EventHandler<SimulatorUpdateChipInfoEventArgs> SimulatorUpdateChipInfo;

		/// <summary>
		/// Occurs when the method has completed execution
		/// </summary>
		public event EventHandler<RunReadyEventArgs> RunReady;

		/// <summary>
		/// Occurs when an exception is thrown from anywhere inside the Method Run, no RunReady event is guaranteed to be fired after this event. 
		/// </summary>
		public event EventHandler<UnhandledExceptionEventArgs> UnhandledException;

		/// <summary>
		/// Occurs when Method Run is ready to return from CYCLE_EVENTS command 
		/// </summary>
		public event EventHandler<CycleDataHandshakeEventArgs> AllEventsReceivedHandshake;

		/// <summary>
		/// Occurs when there is a burst of data to receive or when the burst is ready
		/// </summary>
		public event EventHandler<BurstNotificationEventArgs> BurstNotification;
    
		#endregion
    
		/// <summary>
		/// Gets the client update regulator.
		/// </summary>
		public ClientUpdateRegulator ClientUpdateRegulator
		{
			get;
			private set;
		} = new ClientUpdateRegulator(); // ClientUpdateRegulator has to be constructed before _clientEventCache in constructor



		#region --- Internal event members ---

		/// <summary>
		/// Occurs when a new curve has started
		/// </summary>
		internal void OnCurveStarted(CurveStartedEventArgs argument)
		{
           
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "->CurveStarted: {0}", argument.Name));
			 EventHandler<CurveStartedEventArgs> handler = CurveStarted;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "<-CurveStarted: {0}", argument.Name));
		}

		/// <summary>
		/// When more data is added to the curve this function is called.
		/// This is only done if <see cref="MethodRunManager.CurveData"/> is part of the method's report points (See PAR files Report Point options).
		/// </summary>
		/// <seealso cref="MethodRunManager.CurveDataAdded"/>
		protected void OnCurveDataAdded(CurveDataAddedEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			_logger.Info(String.Format(CultureInfo.InvariantCulture, "CurveDataAdded: {0}", argument.TraceId));
			EventHandler<CurveDataAddedEventArgs> handler = CurveDataAdded;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when a new report point has been calculated
		/// </summary>
		protected void OnReportPointAdded(ReportPointAddedEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			_logger.Info(String.Format(CultureInfo.InvariantCulture, "ReportPointAdded: {0}", argument));
			EventHandler<ReportPointAddedEventArgs> handler = ReportPointAdded;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when a method injection has started
		/// </summary>
		protected void OnCurveInjectionStarted(CurveInjectionStartedEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			_logger.Info(String.Format(CultureInfo.InvariantCulture, "CurveInjectionStarted: {0}", argument));
			EventHandler<CurveInjectionDataEventArgs> handler = CurveInjectionStarted;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when injection data is added to method run data during an injection
		/// </summary>
		protected void OnCurveInjectionDataAdded(CurveInjectionDataAddedEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			_logger.Info(String.Format(CultureInfo.InvariantCulture, "CurveInjectionDataAdded: {0}", argument));
			EventHandler<CurveInjectionDataEventArgs> handler = CurveInjectionDataAdded;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when an injection is ready
		/// </summary>
		protected void OnCurveInjectionReady(CurveInjectionReadyEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}
			
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "CurveInjectionReady: {0}", argument));
			EventHandler<CurveInjectionDataEventArgs> handler = CurveInjectionReady;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when a curve has any dip warnings
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		protected void OnCurveDipWarnings(CurveDipWarningsReadyEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			_logger.Info("CurveDipWarningsReady");
			EventHandler<CurveDipWarningsReadyEventArgs> handler = CurveDipWarningsReady;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when a curve has any time corrections
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		protected void OnCurveTimeCorrectionsReady(CurveTimeCorrectionsReadyEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}

			_logger.Info("CurveTimeCorrectionsReady");
			EventHandler<CurveTimeCorrectionsReadyEventArgs> handler = CurveTimeCorrectionsReady;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		/// <summary>
		/// Reports when a curve is ready
		/// </summary>
		protected void OnCurveReady(CurveReadyEventArgs argument)
		{
			if (argument == null)
			{
				throw new ArgumentNullException("argument");
			}
			
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "CurveTimeCorrectionsReady {0}", argument.TraceId));
			EventHandler<CurveReadyEventArgs> handler = CurveReady;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				argument.ClientCycleData = ClientCycleData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		internal void OnCallBackStarted(InstrumentCallback callback)
		{
			// Flushed before the callback, so the client has the cached data before it answers the
			// instrument request.
			_clientEventCache.Flush();
			_logger.Info(String.Join(" ,", callback.Arguments));

			EventHandler<CallbackStartedEventArgs> handler = CallbackStarted;
			if (handler == null)
			{
				return;
			}

			CallbackStartedEventArgs argument = new CallbackStartedEventArgs(ClientMethodData, callback);
			// The client cycle data is attached only when the callback marks it valid. Otherwise
			// the argument leaves it unset.
			if (callback.IsCycleDataValid)
			{
				argument.ClientCycleData = ClientCycleData;
			}

			_threadEvent.BeginInvoke(handler, this, argument);
		}

        internal void OnCallBackUnexpectedExit(InstrumentCallback callback, ExitCode theExitCode)
        {
            _logger.Info(String.Format(CultureInfo.InvariantCulture, "CallBackUnexpectedExit Name={0} ExitCode: {1}", callback.Name, theExitCode.ToString()));

            var handler = callback.UnexpectedExitEventHandler;
            if (handler != null)
            {
                var argument = new CallbackUnexpectedExitEventArgs(ClientMethodData, ClientCycleData, theExitCode, callback.IsCycleDataValid);
                // This handler is called directly on the current thread instead of through
                // _threadEvent, so any exception it throws reaches the caller.
                handler(this, argument);
            }
        }

		internal void OnDipReady(DipReadyEventArgs argument)
		{
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "DipReady Name={0} DipCount={1}", argument.Name, argument.Dips.Count));


            EventHandler<DipReadyEventArgs> handler = DipReady;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		internal bool OnRunStarted(MdlMethod theMethod)
		{
			_logger.Info("->RunStarted");
            
			var argument = new RunStartedEventArgs(theMethod);

			var handler = RunStarted;
			if (handler != null)
			{
				argument.ClientMethodData = ClientMethodData;
				// Synchronous, because both the client's Cancel flag and its method data are read
				// straight afterwards.
				_threadEvent.Invoke(handler, this, argument);
                
				if (argument.Cancel)
				{
					_logger.Info("<-RunStarted: CANCELLED BY CLIENT");
					// On cancel, ClientMethodData is not updated from the argument.
					return false;
				}
				ClientMethodData = argument.ClientMethodData; // Client situated ClientMethodData
			}

            
			if (handler == null)
			{
                _logger.Info("<-RunStarted: NO CLIENT EVENT HANDLER");
            }
            else
            {
				_logger.Info("<-RunStarted: Accepted");
			}

            return true;
		}

		internal void OnRunDataAdded(MetadataItem metadata)
		{
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "RunDataAdded: {0}", metadata));
			RunDataEventArgs argument = new RunDataEventArgs(ClientMethodData, metadata);
			EventHandler<RunDataEventArgs> handler = RunDataAdded;
			if (handler != null)
			{
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		internal void OnNotified(String message)
		{
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "Notified: {0}", message));
			// Flushed before the message, so cached cycle events come before it in order.
			_clientEventCache.Flush();
			NotifiedEventArgs argument = new NotifiedEventArgs(ClientMethodData, ClientCycleData, message);
			EventHandler<NotifiedEventArgs> handler = Notified;
			if (handler != null)
			{
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		internal void OnStatusMessage(String message)
		{
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "StatusMessage: {0}", message));
			StatusMessageEventArgs argument = new StatusMessageEventArgs(ClientMethodData, ClientCycleData, message);

			EventHandler<StatusMessageEventArgs> handler = StatusMessage;
						
			if (handler != null)
			{
				_threadEvent.BeginInvoke(handler, this, argument);
			}
		}

		internal void OnRuntimeEstimateUpdate(RuntimeEstimateUpdateEventArgs e)
		{
			if (_logger.IsInfoEnabled)
			{
				_logger.Info(String.Format(CultureInfo.InvariantCulture, "RunTimeEstimateUpdate: {0}", e));
			}

			EventHandler<RuntimeEstimateUpdateEventArgs> handler = RuntimeEstimateUpdate;
			if (handler != null)
			{
				e.ClientMethodData = ClientMethodData;
				_threadEvent.BeginInvoke(handler, this, e);
			}
		}

		internal void OnSimulatorUpdateChipInfo(SimulatorUpdateChipInfoEventArgs e)
		{
			EventHandler<SimulatorUpdateChipInfoEventArgs> handler = SimulatorUpdateChipInfo;
			// Set even when there is no handler, unlike the other event paths.
			e.ClientMethodData = ClientMethodData;
			if (handler != null)
			{
				_threadEvent.BeginInvoke(handler, this, e);
			}
		}
		
		internal void OnRunReady(MdlMethod theMethod, Object theClientMethodData, ExitCode theExitCode, Exception theException, bool aborted)
		{
			_logger.Info(String.Format(CultureInfo.InvariantCulture, "RunReady ExitCode: {0} aborted={1}", theExitCode.ToString(), aborted));

			if (theException == null)
			{
                // An exception counted during the run is returned when the caller has none. The
                // argument 5 is passed as it stands.
                theException = _unhandledExceptionManager.GetUnhandledException(5);
                // A successful exit code is turned into an error when exceptions were recorded. An
                // existing error code is kept.
                if (theException != null && !theExitCode.IsError)
                {
                    theExitCode = RunTimeError.Create(MethodRunExitCode.UnhandledExceptionsDuringRun);
                }
			}
			
			if (theExitCode.IsError)
			{
				var exception = "null";
				if (theException != null)
				{
					exception = theException.ToString();
				}
				_logger.Error(String.Format(CultureInfo.InvariantCulture, "RunReady FAILURE ExitCode: {0}, aborted: {1}, Exception: {2}", theExitCode.ToString(), aborted, exception));
			}

			var handler = RunReady;
			
			if (handler != null)
			{
				var argument = new RunReadyEventArgs(theMethod, theClientMethodData, theExitCode, theException, aborted);
				_threadEvent.BeginInvoke(handler, this, argument);
			}
			// Releases the hotel for the run. The null-conditionals cover a run that finishes
			// without a Start having set InternalRackManager.
			InternalRackManager?.HotelHandler?.FinishRun();			
			ClientCycleData = null;				// Client situated ClientCycleData
			// Both client data fields are cleared last. Nothing after this line in the method may
			// read them.
			ClientMethodData = null;				// Client situated ClientMethodData (MAKE SURE WE ALWAYS RETURN IN THIS FUNXTION AFTER THIS)
		}

		/// <summary>
		/// Is called when the we gave read permission to client from instrument 
		/// </summary>
		/// <param name="e"></param>
		internal void OnAllEventsReceivedHandshake(CycleDataHandshakeEventArgs e)
		{
			var handler = AllEventsReceivedHandshake;

			if (handler == null)
			{
				return;
			}
            
			_threadEvent.BeginInvoke(handler, this, e);
		}

		/// <summary>
		/// Is called when an exception occurs after the run has started.
		/// </summary>
		/// <param name="theException"></param>
		internal void OnUnhandledException(Exception theException)
		{
			EventHandler<UnhandledExceptionEventArgs> handler = UnhandledException;

			_logger.Error(String.Format(CultureInfo.InvariantCulture, "UnhandledException: {0}", theException));
		    
			var theExitCode = ExitCode.NoError;
			if (theException is MethodRunException)
			{
				theExitCode = ((MethodRunException)theException).ExitCode;
                // Only MethodRunException updates the background exit code. The other two
                // exception types only change the local code.
                this.BackgroundExitCodeManager.ExitCode = ((MethodRunException)theException).ExitCode;
			}

			// Later matching checks overwrite earlier ones, so the last type that matches decides
			// the code.
			if (theException is InstrumentCommunicationException)
			{
				theExitCode = ((InstrumentCommunicationException)theException).ExitCode;
			}

			if (theException is InstrumentErrorException)
			{
				theExitCode = ((InstrumentErrorException)theException).ExitCode;
			}

		    // Aborts and offline states are ignored completely. They are neither counted nor
		    // raised, so they cannot turn RunReady into an error.
		    if (theExitCode.IsAborted || theExitCode.IsOffline)
		    {
                // Do not fire the event or log as error event during abort or offline.
                return;
		    }

			// Returns false for exceptions the manager does not accept, for example a duplicate.
			// In that case nothing is raised.
			if (!_unhandledExceptionManager.TryLogException(theException, handler != null))
			{
				return; // Ignore exception, probably duplicate which is being reported in different ways
			}

			if (handler != null)
			{
				_threadEvent.BeginInvoke(handler, this, new UnhandledExceptionEventArgs(theException, false));
			}
        }

		#endregion

		#region --- Dispose ---
		/// <summary>
		/// Dispose the method runner instance.
		/// </summary>
		/// <param name="disposing"></param>
		[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_rackManager")]
		protected virtual void Dispose(bool disposing)
		{
			if (!IsDisposed)
			{
				if (disposing)
				{
					if (InjectionStopper != null)
					{
						InjectionStopper.Dispose();
						InjectionStopper = null;
					}
					// This sits inside the disposing branch, so the finalizer never disposes this
					// managed field.
					_instrumentStatus.Dispose();
				}

				if (_runEngine != null)
				{
					_runEngine.Dispose();
				}
				_runEngine = null;
				
				// The rack manager is disposed even when called from the finalizer, and it is
				// nulled, so the RackManager getter returns null after dispose.
				_rackManager?.Dispose();
				_rackManager = null;
			}

			// Set outside the guard, so repeated calls to Dispose do nothing.
			IsDisposed = true;
		}

		/// <summary>
		/// Dispose the method runner instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

		#region --- Member variables ---

		internal object ClientMethodData;
		internal object ClientCycleData;
		#endregion
		#region --- Properties ---
		/// <summary>
		/// Contains trace points from the main method.
		/// </summary>
		public MethodTraceItems MainMethodTraceItems { get; private set; }

		/// <summary>
		/// Contains trace points from a repeated cycle.
		/// </summary>
		public MethodTraceItems CycleMethodTraceItems { get; private set; }

		/// <summary>
		/// Stores instances of logical keys which need to see all the data between points.
		/// </summary>
		internal CycleEventManager CycleEventManager { get; private set; }

		/// <summary>
		/// Gets the <see cref="InjectionStopManager"/>.
		/// </summary>
		public InjectionStopManager InjectionStopper { get; private set; }

		/// <summary>
		/// RunEngine.
		/// </summary>
		internal RunEngineThread RunEngine
		{
			get { return _runEngine; }
		}
		#endregion

		readonly InstrumentStatusManager _instrumentStatus = new InstrumentStatusManager();
		internal InstrumentStatusManager InstrumentStatus { get { return _instrumentStatus; } }

		
		void IUnhandledExceptionDispatcher.FireUnhandledException(Exception theException)
		{
			OnUnhandledException(theException);
		}

		void IClientEventDispatcher.FireDipReady(DipReadyEventArgs argument)
		{
			OnDipReady(argument);
		}

		void IClientEventDispatcher.FireRunDataAdded(MetadataItem metadata)
		{
			OnRunDataAdded(metadata);
		}

		void IClientEventDispatcher.FireRuntimeEstimateUpdate(RuntimeEstimateUpdateEventArgs e)
		{
			OnRuntimeEstimateUpdate(e);
		}

		void IClientEventDispatcher.FireSimulatorUpdateChipInfo(SimulatorUpdateChipInfoEventArgs e)
		{
			OnSimulatorUpdateChipInfo(e);
		}

		/// <summary>
		/// Whether the event is sent at once or held for the next burst is decided by the cache.
		/// </summary>
		void IClientEventDispatcher.FireOrCacheEventFromCycle(CycleBaseEventArgs e)
		{
			_clientEventCache.FireOrCacheEvent(e);
		}

		/// <summary>
		/// This Method call CheckTimeToSend in _clientEventCache
		/// </summary>
		public void CheckTimeToSend()
		{
			// Lets the client trigger delivery of cached events once their time comes.
			_clientEventCache.CheckTimeToSend();
		}

		bool IClientEventDispatcher.TryWaitForAllPendingInstrumentData(int timeoutTime)
		{
			// Throws instead of returning false, so callers can tell a missing engine apart from a
			// timeout.
			if (_runEngine == null)
			{
				throw new RuntimeException("RunEngine is not initialized, cannot wait for events");
			}
			return _runEngine.InstrumentCommunicationThread.TryWaitForAllPendingInstrumentData(timeoutTime);
		}

		void IClientEventDispatcher.TerminateWithError(MethodRunExitCode errorCode, Exception exception)
		{
			TerminateWithError(errorCode, exception);
		}

		void IClientEventDispatcher.TerminateWithError(ExitCode theExitCode)
		{
			TerminateWithError(theExitCode);
		}
	}
}
