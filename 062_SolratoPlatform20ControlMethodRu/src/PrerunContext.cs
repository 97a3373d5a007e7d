using System;
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.InstrumentCommands;
using Solrato.Platform20.Control.MethodRun.Utils;

namespace Solrato.Platform20.Control.MethodRun
{
	/// <summary>
	///  Holds data that can be used to maintain execution context state during
	/// MethodRun execution. This includes general information such as
	///		-	Total count of the commands being proccessed (used during validation only)
	///		-	ActivationID and SubProgramName for the last activation (used during validation only).
	/// </summary>
	internal class PrerunContext	
	{
		#region Properties

		/// <summary>
		/// Holds a reference to the internal command manager command manager. 
		/// </summary>
		private readonly ICommandManagerInternals _commandManager;
		/// <summary>
		/// Null when built with the parameterless constructor.
		/// </summary>
		internal ICommandManagerInternals CommandManager { get { return _commandManager; } }

		/// <summary>
		/// Holds a reference to the method run.
		/// </summary>
		private readonly MethodRunManager _runManager;
		public MethodRunManager RunManager { get { return _runManager; } }

		/// <summary>
		/// Holds a reference to the rack manager.
		/// </summary>
		public RackManager RackManager { get; protected internal set; }

		/// <summary>
		/// Holds reference to the string parser.
		/// </summary>
		public StringParser Parser;

		/// <summary>
		/// Holds reference to a internal property to disable sending sensogram event arguments to external client
		/// </summary>
		internal bool DisableSensorgrams;

		/// <summary>
		/// Holds a reference to the MDL method that this PrerunContext is used with
		/// Note that this is sometimes not assigned, but may be set later if the ExecutionContext
		/// is constructed before the MDL method has been loaded (leading to parsing).
		/// </summary>
		private readonly MdlMethod _mdlMethod;
		public MdlMethod MdlMethod { get { return _mdlMethod; } }

		/// <summary>
		/// Holds reference to the CommandBlock associated with the currently executing command. This provides
		/// scope to variables in current command block as well as access to current command block state.
		/// </summary>
		private CommandBlock _currentCommandBlock;
		/// <summary>
		/// Most members below dereference this without a null check; every constructor but the one
		/// taking a run manager and method sets it to a dummy block.
		/// </summary>
		internal CommandBlock CurrentCommandBlock { get { return _currentCommandBlock; } set { _currentCommandBlock = value; } }

		/// <summary>
		/// Client events are opaque below this level, allow exposure of sub-interface that permits queries
		/// but does not allow consumers of the interface to manipulate client-events
		/// Assumption: we can base initialization data so that events are callable in the prerun context.
		/// </summary>
		internal readonly IClientEventDispatcher ClientEventDispatcher;

		/// <summary>
		/// Detect if inline detection is defined on instrumentation for proper aprog injection logic
		/// </summary>
		public bool IsDetectionDefined;

		/// <summary>
		/// Holds reference to current variable set.
		/// </summary>
		public Variables Variables 
		{ 
			// Throws if no command block has been set.
			get { return _currentCommandBlock.Variables; } 
		}

		/// <summary>
		/// Sets a variable set to be used when executing unit tests.
		/// </summary>
		public Variables UnitTestVariables
		{
			set
			{
				// Replaces the current command block with a new dummy before assigning, so any
				// existing block and its tray index are discarded.
				InitializeVariableSupportForUnitTests();
				_currentCommandBlock.Variables = value;
			}
		}

		/// <summary>
		/// Indicates whether or not the current command block is a sequence file (AProg or SProg).
		/// </summary>
		public bool UsedInSequenceFile
		{
			get
			{
				// Throws when no current command block is set.
				return _currentCommandBlock.CommandBlockType == CommandBlockTypes.AProg || _currentCommandBlock.CommandBlockType == CommandBlockTypes.SProg;
			}
		}

		/// <summary>
		/// Holds the injection tracker.
		/// </summary>
		public InjectionTracker InjectionTracker { get; } = new InjectionTracker();

		/// <summary>
		/// Holds the total count of cycles.
		/// </summary>
		public int NumberOfCycles { get; internal set; }

		/// <summary>
		/// Holds the variable that determines whether await cycle commands must be within the ref scncy end segment.
		/// This is used by the await command and cycle commands in the PreRun
		/// </summary>
		public bool VerifyCommandTimingOrder { get; internal set; }

		/// <summary>
		/// Holds reference to the current tray index. 
		/// </summary>
		/// <remarks>
		/// The tray index might not be set.
		/// The tray index is 0-based.
		/// Tray indexes are 0; 1... and are NOT tray position values 1; 2...
		/// </remarks>
		/// <<see cref="SetCurrentTrayPosition"/> and see the "CurrentTrayPosition" property.>
		internal int? CurrentTrayIndex
		{
			get
			{
				// When decoupled, the tray index comes from this context and never from the
				// command block.
				if (DecoupleCurrentTrayIndex)
					return _decoupledTrayIndex;
				return _currentCommandBlock.CurrentTrayIndex;
			}
			set
			{
				// Always stored locally, so switching to decoupled mode later starts from the last
				// value set.
				_decoupledTrayIndex = value;
				if (!DecoupleCurrentTrayIndex)
					_currentCommandBlock.CurrentTrayIndex = value;
			}
		}

		/// <summary>
		/// Indicates whether or not the CurrentTrayIndex is separate from the current command block's
		/// CurrentTrayIndex. In an ISW situation for manual shell commands. For instance the 
		/// current tray/rack selection in the UI must be independent of AProgs (CurrentTrayIndexes).
		/// </summary>
		internal bool DecoupleCurrentTrayIndex { get; set; }
		int? _decoupledTrayIndex;

		public bool DisableAutomaticAProgWashSequences { get; internal set; }

		public bool EnableAProgStrictlySequentialMode { get; internal set; }
		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="PrerunContext"/> class, 
		/// preserving ActivationID, SubprogramName, and NumberOfCycles between 
		/// iterations of pre-run checks.
		/// </summary>
		internal PrerunContext(ICommandManagerInternals useCommandManager, MdlMethod method, MethodRunManager useRunManager, RackManager useRackManager)
		{
			// The three-argument constructor leaves ClientEventDispatcher null.
			NumberOfCycles = 0;							// at compile-time, this is not used (normally).
			this._commandManager = useCommandManager;
			this._mdlMethod = method;
			this.RackManager = useRackManager;
			this._runManager = useRunManager;

			// Starts with a dummy command block so Variables and CurrentTrayIndex do not throw
			// before a real block is assigned.
			InitializeVariableSupportForUnitTests();
		}
        
		/// <summary>
		/// Default constructor that can be used during unit tests.
		/// </summary>
		public PrerunContext()
		{
			this.NumberOfCycles = 0;
            // Gets its own rack manager because no method is supplied to provide one.
            this.RackManager = new RackManager();
			InitializeVariableSupportForUnitTests();
		}

		/// <summary>
		/// Construct a prerun context for a run manager and method.
		/// </summary>
		/// <param name="runManager"></param>
		/// <param name="method"></param>
		public PrerunContext(MethodRunManager runManager, MdlMethod method)
		{
			NumberOfCycles = 0;
			// Throws if runManager is null; only the command manager is null-checked afterwards.
			this._commandManager = runManager.CommandManager;
			this._runManager = runManager;
			// Fills the run manager's Ifc only when unset, so an existing one is never
			// overwritten.
			if (_runManager.Ifc == null)
				_runManager.Ifc = _commandManager?.Ifc;

			// Set here but replaced by the overload that takes an explicit dispatcher.
			this.ClientEventDispatcher = runManager;		// <-- expose sub(interface) where possible

			this._mdlMethod = method;

			// With no method, RackManager stays null and no command block is created, so Variables
			// and CurrentTrayIndex throw until one is assigned.
			if (method != null)
			{
				this.RackManager = method.RackManager;

				// The first context for a run manager supplies its rack manager; later contexts do
				// not replace it.
				if (_runManager.InternalRackManager == null) 
					_runManager.InternalRackManager = this.RackManager;
			}
		}

		/// <summary>
		/// Construct a prerun context for a run manager and method with a specific client event dispatcher.
		/// </summary>
		/// <param name="runManager"></param>
		/// <param name="clientDispatcher"></param>
		/// <param name="method"></param>
		internal PrerunContext(MethodRunManager runManager, IClientEventDispatcher clientDispatcher, MdlMethod method) : this(runManager, method)
		{
			// Runs after the chained constructor, so this dispatcher replaces the run manager set
			// there.
			ClientEventDispatcher = clientDispatcher;
		}


		#endregion

		#region Methods

		/// <summary>
		/// Initialize a dummy command block holding the variables (to be used when executing unit tests).
		/// </summary>
		internal void InitializeVariableSupportForUnitTests()
		{
			// Creates a fresh block each call, dropping any variables or tray index held by the
			// previous one.
			CommandBlock cb = new CommandBlock("Dummy", "Dummy");
			this._currentCommandBlock = cb;
		}

		/// <summary>
		/// Set the current tray position (in terms of a 1-based tray position as is communicated from a QL file).
		/// </summary>
		/// <param name="trayPosition">
		/// Tray position (a 1-based tray position.)
		/// If this is 0 or negative, then the current tray position is set unspecified.
		/// </param>
		/// <remarks>
		/// This method internally converts the value to an tray index for internal evaluation purposes.
		/// The tray position is a 1-based tray position, whereas the tray index is a 0-based index.
		/// </remarks>
		public void SetCurrentTrayPosition(int trayPosition)
		{
			// Position 1 maps to index 0, position 3 to index 2.
			if (trayPosition > 0)	
				CurrentTrayIndex = trayPosition - 1;	    // <-- internally we use X_TYPE_TRAY_INDEX
			else	// zero or negative
				CurrentTrayIndex = null;				// <-- not specified
		}

		/// <summary>
		/// Determine if palette index value is a supported index, typically used during host validation of subprograms for tray positions
		/// </summary>
		/// <param name="paletteIndex"></param>
		/// <returns></returns>
		public bool IsTrayIndexValid(int paletteIndex)
		{
			// With no command block the check passes, leaving the decision to later type checking.
			if (_currentCommandBlock == null)
				return true; 		// <-- assume valid and let MethodTyperChecker logic handle this given rule context
            // Decoupled mode accepts any index.
            if (DecoupleCurrentTrayIndex)
                return true;        // <-- assume valid, as manual shell commands do not accept rack/tray indexes as valid coordinates

            return _currentCommandBlock.IsPaletteIndexValid(paletteIndex);
		}

		/// <summary>
		/// Control logic to determine if report point Id to use as per readdetectionF1 syntax.
		/// This is used to control how COM/ascii network syntax is passed along (without knowing full HW/SW topology).
		/// </summary>
		/// <param name="curveId"></param>
		/// <param name="reportPointId"></param>
		/// <returns></returns>
		public bool TryUseReportPointId(int curveId, string reportPointId)
		{
			// Outside an AProg the report point is refused.
			AProg aProg = CurrentCommandBlock as AProg;
			if (aProg == null)
				return false;

			return aProg.TryUseReportPointId(curveId, reportPointId);
		}

		/// <summary>
		/// Control logic associated with a given sequence file for preventing duplicate dataIds.
		/// </summary>
		/// <param name="runDataId"></param>
		/// <returns></returns>
		public bool TryUseRunDataId(string runDataId)
		{
			// Case-insensitive, so "Run1" and "RUN1" count as the same id; the dictionary value is
			// never read, only key presence matters.
			if (_usedRunDataIds.ContainsKey(runDataId)) 
					return false;

			_usedRunDataIds.Add(runDataId, 1);
			return true;
		}

		/// <summary>
		/// Keep list of used runDataIds across all sequences to avoid incorrect duplicates
		/// This will be reset once per method with a new instantiation of the RunContext.
		/// </summary>
		private Dictionary<string, int> _usedRunDataIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Control logic associated with a given sequence file for preventing duplicate cycle dataIds.
		/// </summary>
		/// <param name="dataId"></param>
		/// <returns></returns>
		public bool TryUseCycleDataId(string dataId)
		{
			// Outside an AProg the cycle data id is refused.
			AProg aProg = CurrentCommandBlock as AProg;
			if (aProg == null)
				return false;

			return aProg.TryUseCycleDataId(dataId);
		}

		#endregion
	}
}
