/*
 * Holds the state that one method run shares between the run engine and the method commands: the
 * instrument link for each data stream, the data processor, the wash procedures, callback
 * bookkeeping, sensorgram timing, the exit code and the run state. The constructor stores the
 * links and adopts the manager's rack setup. It rejects a method whose rack setup differs, unless
 * the method defines a private tray. ExitCode keeps the first error, and any assignment while
 * Running moves State to Error. Setting State to Aborting latches a flag that WasRunAborted
 * reports even after the state changes again. Dispose releases the simulator controller.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ProgramData;
using Solrato.Platform20.Control.MethodRun.Commands;
using Solrato.Platform20.Control.MethodRun.DataProcessing;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.MethodRun.Simulator;
using Solrato.Platform20.Control.MethodRun.UsageData;

namespace Solrato.Platform20.Control.MethodRun
{
    /// <summary>
    /// Created once per run by RunEngineThread and disposed by it when the run thread ends; the
    /// parameterless and PrerunContext constructors build a context without links or a data
    /// processor.
    /// </summary>
    internal class RunContext : PrerunContext, IDisposable
    {
        private ILogger _logger;
        public int CallbackTimeReferencePointOffset { get; set; } = 1000;
        public InstrumentWorkRequestManager WorkRequestManager { get; } = new InstrumentWorkRequestManager();
        private readonly InstrumentLink _mainLink;
        internal readonly MethodDataProcessor DataProcessor;
        internal readonly AutomaticWashProcedureManager WashProcedureManager = new AutomaticWashProcedureManager();

        internal bool IsSimulatorUsed;
        internal bool IsSensorgramDeltaTimeSet;
        /// <summary>
        /// Stays at 1000 ms until the property setter is used; assigning the field directly would
        /// not mark the value as set.
        /// </summary>
        private uint _sensorgramDeltaTimeMs = 1000;
        private ExitCode _myExitCode;

        /// <summary>
        /// The setter marks the value as explicitly configured, even when the value equals the 1000
        /// ms default, so IsSensorgramDeltaTimeSet separates a configured delta from the default.
        /// </summary>
        internal uint SensorgramDeltaTimeMs
        {
            get { return _sensorgramDeltaTimeMs; }
            set
            {
                _sensorgramDeltaTimeMs = value;
                IsSensorgramDeltaTimeSet = true;
            }
        }

        internal uint UserSensorgramDeltaTimeMs { get; set; }

        public int TimeReferencePointIndex;
        public int LatestInstrumentCallbackId;

        public float? InitialFlowRate { get; set; }

        public bool InitialFlowCommandExecuted { get; set; }

        public string BufferName { get; set; }

        public RawSensorgramSettings RawSensorgramWithAlignment { get; set; }

        public RawSensorgramSettings RawSensorgram { get; set; }

        public CallbackProxy CurrentCallback { get; set; }

        /// <summary>
        /// RunEngineThread sets CurrentCallback when a callback starts and resets it to null when
        /// that callback exits; callbacks handled as work requests never set it.
        /// </summary>
        public bool IsRunningFromCallback
        {
            get
            {
                return CurrentCallback != null;
            }
        }

        /// <summary>
        /// The setter keeps the first error. If error A is stored and error B is assigned later, A
        /// stays, and assigning NoError after an error has no effect; only ClearExitCode resets it.
        /// Every assignment made while Running, even a non-error one, also switches the run state
        /// to Error.
        /// </summary>
        public ExitCode ExitCode
        {
            get { return _myExitCode; }
            set
            {
                if (!_myExitCode.IsError)
                {
                    _myExitCode = value;
                }

                if (_myRunState == RunState.Running)
                {
                    _myRunState = RunState.Error;
                }
            }
        }

        bool _myWasAborted;
        private RunState _myRunState;

        /// <summary>
        /// Aborting latches _myWasAborted, which stays true when the state is later changed, so the
        /// end of the run can still tell that an abort was requested.
        /// </summary>
        public RunState State
        {
            get { return _myRunState; }
            set
            {
                if (value == RunState.Aborting)
                {
                    _myWasAborted = true;
                }

                _myRunState = value;
            }
        }

        /// <summary>
        /// Shared by every constructor so the logger and both sensorgram settings objects exist in
        /// each construction path.
        /// </summary>
        private void CommonConstruction()
        {
            _logger = LogManager.GetLogger<RunContext>(this);
            RawSensorgram = new RawSensorgramSettings();
            RawSensorgramWithAlignment = new RawSensorgramSettings();
        }

        public InstrumentAddress Address { get; set; }

        public InstrumentLink MainLink
        {
            get { return _mainLink; }
        }

        public InstrumentLink SequenceLink { get; }

        public InstrumentLink CurveLink { get; }

        public InstrumentLink AProgControlLink { get; }

        public InstrumentLink CallbackLink { get; }

        public InstrumentLink StatusLink { get; }

        public InstrumentLink DipLink { get; }

        public InstrumentLink AddedCommandsLink { get; }

        public SimulatorController SimulatorController { get; private set; }

        internal RunContext(MethodRunManager theManager,
            IClientEventDispatcher clientEventDispatcher,
            MdlMethod mdlMethod,
            InstrumentLink theMainLink,
            InstrumentLink theSequenceLink,
            InstrumentLink theCurveLink,
            InstrumentLink theAprogControlLink,
            InstrumentLink theCallbackLink,
            InstrumentLink theStatusLink,
            InstrumentLink theDipLink,
            InstrumentLink theAddedCommandsLink,
            MethodDataProcessor theRunData) : base(theManager, clientEventDispatcher, mdlMethod)
        {
            CommonConstruction();

            Address = theManager.InstrumentAddress;
            _mainLink = theMainLink;
            SequenceLink = theSequenceLink;
            CurveLink = theCurveLink;
            AProgControlLink = theAprogControlLink;
            CallbackLink = theCallbackLink;
            StatusLink = theStatusLink;
            DipLink = theDipLink;
            AddedCommandsLink = theAddedCommandsLink;
            DataProcessor = theRunData;
            // Hands the manager's hotel handler to the internal rack manager before adopting it,
            // so both rack managers use the same handler.
            if (theManager.RackManager.HotelHandler != null && theManager.InternalRackManager != null)
            {
                theManager.InternalRackManager.HotelHandler = theManager.RackManager.HotelHandler;
            }
            RackManager = theManager.InternalRackManager;
            InitializeSimulatorControllerIfNeeded(theManager, theMainLink);
            // Without a method, no rack check is made. With one, a missing internal rack manager
            // is replaced by a clone of the manager's rack manager; a setup that differs from the
            // method's throws, unless the method carries its own tray definition.
            if (mdlMethod != null)
            {
                if (RackManager == null)
                {
                    RackManager = theManager.RackManager.Clone();
                }
                if (!RackManager.IsSameRackSetup(mdlMethod.RackManager)
                    && !mdlMethod.ContainsPrivateTrayDefinition)
                {
                    throw new Exceptions.RuntimeException($"Rack configuration mismatch, MDL method setup:" +
                        $"\n{mdlMethod.RackManager.GetRackSetupDebugDescription()}" +
                        $"\nMethod Run Manager setup:" +
                        $"\n{RackManager.GetRackSetupDebugDescription()}");
                }
            }
        }

        /// <summary>
        /// Only runs when the manager has an instrument address; otherwise SimulatorController
        /// stays null. Simulation is on when the main link's connection data says so. In that case
        /// a solution table is loaded from the control software folder and an analyte manager is
        /// built from the rack manager as it stands at this point, before the clone above, and from
        /// the flow cell count.
        /// </summary>
        private void InitializeSimulatorControllerIfNeeded(MethodRunManager theManager, InstrumentLink theMainLink)
        {
            if (theManager.InstrumentAddress != null)
            {
                IsSimulatorUsed = theMainLink != null && theMainLink.ConnectionData != null &&
                                  theMainLink.ConnectionData.IsSimulator;

                SimulatorAnalyteManager simulatorAnalyteManager = null;
                if (IsSimulatorUsed)
                {
                    string solutionTablePath = Folders.ControlSoftware("SimulatorSolutions.txt");
                    var simulatorSolutionTable = new SimulatorSolutionTable();
                    simulatorSolutionTable.Load(solutionTablePath);
                    simulatorAnalyteManager = new SimulatorAnalyteManager(RackManager,
                        theManager.Ifc.FlowCellCount, simulatorSolutionTable);
                }
                SimulatorController = new SimulatorController(
                    new Instrument.InstrumentBackgroundRun(theManager.InstrumentAddress), new InstrumentRun(theManager.InstrumentAddress),
                    simulatorAnalyteManager,
                    IsSimulatorUsed);
            }
        }

        public RunContext()
        {
            CommonConstruction();
        }

        /// <summary>
        /// Copies only the method, run manager, rack manager and current command block; links,
        /// address and data processor stay unset.
        /// </summary>
        public RunContext(PrerunContext context)
            : base(null, context.MdlMethod, context.RunManager, context.RackManager)
        {
            CommonConstruction();
            CurrentCommandBlock = context.CurrentCommandBlock;
        }

        /// <summary>
        /// Automatic wash procedure lookup: the instrument command depends on whether the method
        /// produces result data, and a blank command means the procedure is switched off. The
        /// command runs on the main link with timeout -1. A missing sequence file is turned into
        /// the procedure's own method-run error; any other failure keeps the instrument's code.
        /// Both go through the ExitCode setter, so an earlier error wins.
        /// </summary>
        public void RunAutomaticWashProcedure(WashProcedureId washProcedureId)
        {
            AutomaticWashProcedure washProcedure = WashProcedureManager[washProcedureId];

            string instrumentCommand = washProcedure.GetInstrumentCommand(MdlMethod.IsResultDataGenerated());
            if (string.IsNullOrWhiteSpace(instrumentCommand))
            {
                return; // Automatic event turned off
            }

            ExitCode washDesktopExitCode = default;
            if (!_mainLink.TryRunCommand(instrumentCommand, -1, out washDesktopExitCode))
            {
                if (washDesktopExitCode.Equals(Common.SequenceFileMissing))
                {
                    MethodRunExitCode missingFileExitCode =
                        washProcedure.GetMissingFileError(MdlMethod.IsResultDataGenerated());
                    ExitCode = new ExitCode(65001,
                        (uint)missingFileExitCode);
                }
                else
                {
                    ExitCode = washDesktopExitCode;
                }
            }
        }

        public bool WasRunAborted()
        {
            return _myWasAborted;
        }

        /// <summary>
        /// Writes the field directly, bypassing the sticky setter; this is the only way to drop a
        /// stored error, and it leaves State unchanged.
        /// </summary>
        public void ClearExitCode()
        {
            _myExitCode.Clear();
        }

        /// <summary>
        /// Blocks until the dispatcher reports all pending instrument data or the timeout passes.
        /// The wait time is logged whenever info logging is on; on timeout the given code becomes
        /// the exit code through the sticky setter and is logged as an error.
        /// </summary>
        public void WaitForAllPendingInstrumentDataOrFail(int timeout, MethodRunExitCode errorCodeIfTimeout)
        {
            Stopwatch timerWaitForRawData = Stopwatch.StartNew();
            bool success = ClientEventDispatcher.TryWaitForAllPendingInstrumentData(timeout);
            timerWaitForRawData.Stop();
            if (_logger.IsInfoEnabled)
            {
                _logger.Info(string.Format(CultureInfo.InvariantCulture,
                    "Waited {0} ms for pending instrument data, code: {1}",
                    timerWaitForRawData.ElapsedMilliseconds, errorCodeIfTimeout));
            }

            if (!success)
            {
                ExitCode = RunTimeError.Create(errorCodeIfTimeout);
                _logger.Error(string.Format(CultureInfo.InvariantCulture,
                    "Waited {0} ms for pending instrument data, exit code {1}",
                    timerWaitForRawData.ElapsedMilliseconds, ExitCode));
            }
        }

        #region IDisposable support

        /// <summary>
        /// Only managed cleanup exists, and all of it is inside the disposing branch: the simulator
        /// controller, which may be null, is disposed there.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SimulatorController != null)
                {
                    SimulatorController.Dispose();
                }
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
