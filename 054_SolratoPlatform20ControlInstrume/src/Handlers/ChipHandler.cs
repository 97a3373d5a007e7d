/*
 * Tracks the docked chip on an instrument and builds the chip-related activities and entities.
 * Connect adds monitor handlers for the chip's config id, type, name and lot number, and for the
 * Docked status. A Docked report sets State, which raises ChipStateChanged only on a real change,
 * and opens the _initialUpdateDone gate. SetupAfterConnect waits up to 35 s on that gate before
 * going online. Disconnect clears the chip data. The static CreateChip builds a Chip entity with
 * one ChipSpot per IFC spot. DockChipFromMethod saves such a chip, links it to a run and runs the
 * dock sequence, retrying while the hatch is open.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.EventArgs;
using Solrato.Platform20.Common.ExceptionManagement;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.MethodRun.Instrument;
using Solrato.Platform20.Control.InstrumentManagement.Interfaces;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Linq;
using System.Threading;
using EventArgs = System.EventArgs;
using IInstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.IInstrumentKeyValueMonitor;
using Solrato.Platform20.Control.InstrumentManagement.Activity;
using InstrumentKeyValueMonitor = Solrato.Platform20.Control.MethodRun.Instrument.InstrumentKeyValueMonitor;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    internal class ChipHandler : IInstrumentModuleHandler, IDisposable
    {
        #region Private members

        /// <summary>
        /// These command prefixes end in a space, so key names can be appended to them directly.
        /// </summary>
        internal const string CommandConfig = "config ";
        internal const string ConfigChipId = "[Chip]Id";
        internal const string ConfigChipLotNr = "[Chip]LotNr";
        internal const string ConfigChipName = "[Chip]Name";
        internal const string ConfigChipType = "[Chip]Type";
        internal const string CommandStatusFile = "StatusFile ";
        internal const string StatusChipId = "ChipId";
        internal const string StatusChipLotNr = "ChipLotNr";
        internal const string StatusChipName = "ChipName";
        internal const string StatusChipType = "ChipType";
        private const string _statusKeyDocked = "Docked";
        private const string _commandMonitorStatus = "status -d1 ";

        /// <summary>
        /// Backing field for State; writing it directly skips ChipStateChanged.
        /// </summary>
        private ChipState _chipState;
        private IInstrumentKeyValueMonitor _instrumentMonitor;
        /// <summary>
        /// Opened by the first Docked report after Connect and reset on every Connect.
        /// </summary>
        private readonly ManualResetEventSlim _initialUpdateDone = new ManualResetEventSlim(false);
        private bool _disposed;

        internal IPumpVerification PumpVerification { get; private set; }

        #endregion

        #region Constructor and properties

        public ChipHandler(UsageHandler usageHandler, ILogHandler logHandler, IExceptionHandler exceptionHandler, ICurrentState currentState, IInstrument instrument, IInstrumentCommunicationFactory instrumentCommunicationFactory)
        {
            LogHandler = logHandler;
            Logger = logHandler.GetLogger(GetType());
            UsageHandler = usageHandler;
            Logger.Debug("Creating ChipHandler");
            // The field is set directly, so construction raises no ChipStateChanged.
            _chipState = ChipState.Undefined;
            ExceptionHandler = exceptionHandler;
            CurrentState = currentState;
            Instrument = instrument;
            InstrumentCommunicationFactory = instrumentCommunicationFactory;
        }
                
        internal event EventHandler<ChipStateChangedEventArgs> ChipStateChanged;

        private UsageHandler UsageHandler { get; set; }

        private ILogHandler LogHandler { get; }

        private ILogger Logger { get; set; }

        private IExceptionHandler ExceptionHandler { get; }

        private ICurrentState CurrentState { get; }

        private IInstrument Instrument { get; }

        private IInstrumentCommunicationFactory InstrumentCommunicationFactory { get; }

        private InstrumentAddress Address { get; set; }

        internal Guid CurrentChipId { get; private set; }

        internal ChipState State
        {
            get => _chipState;
            set
            {
                // Repeating the same state raises nothing; only a different value is stored and
                // announced.
                if (value != _chipState)
                {
                    _chipState = value;
                    ChipStateChanged?.Invoke(this, new ChipStateChangedEventArgs(_chipState));
                }
            }
        }

        internal string CurrentChipType { get; private set; }

        internal string CurrentChipName { get; private set; }

        internal string CurrentLotNr { get; private set; }

        internal void Connect(InstrumentAddress address, IInstrumentKeyValueMonitor monitor)
        {
            Address = address;
            // Reset so that SetupAfterConnect waits for this connection's first Docked report
            // rather than an earlier one.
            _initialUpdateDone.Reset();
            CurrentChipId = Guid.Empty;
            CurrentChipType = string.Empty;
            CurrentChipName = string.Empty;
            CurrentLotNr = string.Empty;
            _instrumentMonitor = monitor;
            // The chip id is parsed by OnChipIdReceived; type, name and lot number are stored as
            // the raw text.
            _instrumentMonitor.AddKeyHandler(ConfigChipId, OnChipIdReceived);
            _instrumentMonitor.AddKeyHandler(ConfigChipType, (s) => { CurrentChipType = s; });
            _instrumentMonitor.AddKeyHandler(ConfigChipName, (s) => { CurrentChipName = s; });
            _instrumentMonitor.AddKeyHandler(ConfigChipLotNr, (s) => { CurrentLotNr = s; });
            _instrumentMonitor.AddKeyHandler(_statusKeyDocked, OnUpdateDockedStatus);
            // The started command is "config [Chip]Id [Chip]Type [Chip]Name [Chip]LotNr" followed
            // by a second line, "status -d1 Docked".
            _instrumentMonitor.StartWhenOnline($"{CommandConfig}{string.Join(" ", ConfigChipId, ConfigChipType, ConfigChipName, ConfigChipLotNr)}\n{_commandMonitorStatus}{_statusKeyDocked}");
            _instrumentMonitor.Ready += _instrumentMonitor_Ready;
        }

        public ModuleHandlerState ModuleHandlerState { get; set; }

        public void InitializeAfterConstruction(ModuleHandlerManager handlerManager, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
        }

        #endregion

        #region IInstrumentModuleHandler

        void IInstrumentModuleHandler.Connect(InstrumentAddress address, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
            Address = address;
            Connect(address, new InstrumentKeyValueMonitor(address));
        }

        public void SetupAfterConnect(InstrumentProperties instrumentData, ModuleHandlerManager handlerManager, System.Collections.Generic.List<IInitializationError> connectionInitializationErrors)
        {
            // Waits at most 35000 ms for the first Docked report; the result of the wait is not
            // checked, so on timeout the handler still goes online, with State possibly Undefined.
            PumpVerification = handlerManager.GetCustomInterface<IPumpVerification>();
            _initialUpdateDone.Wait(35000);
            IsOnline = true;
        }

        void IInstrumentModuleHandler.Disconnect()
        {
            Address = null;
            if (_instrumentMonitor != null)
            {
                // Ready is detached before Dispose, so the stop caused by disposal does not reach
                // _instrumentMonitor_Ready.
                _instrumentMonitor.Ready -= _instrumentMonitor_Ready;
                _instrumentMonitor.Dispose();
                _instrumentMonitor = null;
            }
            // Goes through the property, so a chip that was Docked or Undocked raises
            // ChipStateChanged with Undefined.
            State = ChipState.Undefined;
            CurrentChipId = Guid.Empty;
            CurrentChipName = string.Empty;
            CurrentLotNr = string.Empty;
            CurrentChipType = string.Empty;
            IsOnline = false;
        }

        bool IInstrumentModuleHandler.Abort()
        {
            return true;
        }

        #endregion

        public bool IsOnline { get; private set; }

        #region Chip commands

        internal IInstrumentActivityInternals OpenChipHatch()
        {
            // Each activity gets its own InstrumentRun on the current Address, which is null after
            // Disconnect.
            return new OpenChipHatchActivity(Address, new InstrumentRun(Address), UsageHandler, ExceptionHandler, LogHandler);
        }

        internal IInstrumentActivityInternals Dock(Chip chip, bool startStandby, InstrumentPostActivity updateDatabasePostActivity)
        {
            // The id of the chip being docked is set before the activity runs; a later [Chip]Id
            // report from the monitor overwrites it.
            CurrentChipId = chip.ChipId;
            return new DockChipActivity(Address, this, chip, new InstrumentRun(Address), startStandby, updateDatabasePostActivity, UsageHandler, ExceptionHandler, LogHandler);
        }

        internal IInstrumentActivityInternals Undock(InstrumentPostActivity updateDatabaseAfterUndockPostActivity)
        {
            return new UndockChipActivity(Address, this, new InstrumentRun(Address), updateDatabaseAfterUndockPostActivity, UsageHandler, ExceptionHandler, LogHandler);
        }

        #endregion

        #region Private methods

        private void OnUpdateDockedStatus(string value)
        {
            // The comparison ignores case, so "true" and "True" both mean Docked; any other text,
            // including "", gives Undefined.
            switch (value.ToUpperInvariant())
            {
                case "TRUE":
                    State = ChipState.Docked;
                    break;
                case "FALSE":
                    State = ChipState.Undocked;
                    break;
                default:
                    State = ChipState.Undefined;
                    break;
            }
            // The gate opens after any Docked value, even an unrecognized one.
            _initialUpdateDone.Set();
        }

        private void OnChipIdReceived(string value)
        {
            // An id that does not parse, such as "" or "abc", becomes Guid.Empty.
            if (!Guid.TryParse(value, out var idResult))
            {
                idResult = Guid.Empty;
            }
            CurrentChipId = idResult;
        }

        private void _instrumentMonitor_Ready(object sender, ReadyEventArgs e)
        {
            // An aborted exit comes from stopping the monitor; any other exit is logged and
            // reported as a chip state monitor error.
            if (!e.ExitCode.IsAborted)
            {
                Logger.Error(new InstrumentException(InstrumentExceptionType.MonitorDockState, e.ExitCode));
                RunTimeError.ReportError("Chip state monitor", e.ExitCode);
            }
        }

        #endregion

        #region Static methods

        public static Chip CreateChip(Ifc ifc, string type, Guid id, string name, string lotNr, string comments)
        {
            // A blank name becomes the current local short date and time, and a blank lot number
            // or comment becomes "".
            if (string.IsNullOrWhiteSpace(name) )
                name = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
            if (string.IsNullOrWhiteSpace(lotNr))
                lotNr = "";
            if (string.IsNullOrWhiteSpace(comments))
                comments = "";

            // Grouping by FlowChannel adds spots channel by channel, with groups in order of first
            // appearance; spots a, b, c in channels 1, 2, 1 are added as a, c, b.
            var flowChannels = ifc.Spots.AsEnumerable().GroupBy(spot => spot.FlowChannel);
            var chip = new Chip
            {
                ChipId = id,
                ChipVersion = 0,
                LotNumber = lotNr,
                FirstDockDate = DateTimeOffset.Now,
                LastModDate = DateTimeOffset.Now,
                LastUseDate = DateTimeOffset.Now,
                Name = name,
                ChipType = type,
                Comments = comments
            };
            foreach (var part in flowChannels)
            {
                foreach (var spot in part)
                {
                    var chipSpot = new ChipSpot
                    {
                        ChipSpotId = SequentialGuidGenerator.NewSequentialGuid(),
                        Spot = spot,
                        State = ChipSpotState.None
                    };
                    chip.ChipSpots.Add(chipSpot);
                }
            }
            return chip;
        }

        public Chip CreateChipFromInstrumentData(Ifc ifc)
        {
            // Uses the values last received from the monitor; if none arrived after Connect, the
            // id is Guid.Empty and the name falls back to the current date and time.
            return CreateChip(ifc, CurrentChipType, CurrentChipId, CurrentChipName, CurrentLotNr, "Generated from instrument data");
        }

        public void RefreshCurrentChip()
        {
            var currentState = CurrentState;
            var instrument = Instrument;
            currentState.InstrumentService.RefreshInstrument(instrument.CurrentInstrument);
            currentState.SendChipStateUpdate();
        }

        public static AbortRetry ReportChipHatchOpenAndWaitForAbortOrRetry()
        {
            // Blocks until the user chooses Abort or Retry.
            return RunTimeError.ReportErrorAndWaitForAbortOrRetry("Chip door is open", "Close door and click Retry");
        }

        public InstrumentManagerExitCode DockChipFromMethod(IRunService runService, Run run, string chipType, string chipName, string lotNumber)
        {
            var instrument = Instrument;
            var currentState = CurrentState;

            // A new sequential id is created on every call, so each dock from a method creates a
            // new chip entity.
            var chipEntity = CreateChip(instrument.CurrentInstrument.Ifc, chipType, SequentialGuidGenerator.NewSequentialGuid(), chipName, lotNumber, "Created from method");
            instrument.CurrentInstrument.Chip = chipEntity;

            try
            {
                // Only a DataException is turned into FailedToSaveChip, after it is logged; other
                // exceptions propagate to the caller.
                currentState.InstrumentService.Save();
            }
            catch (System.Data.DataException ex)
            {
                Platform20.Common.ExceptionManagement.ExceptionManager.Instance.LogException(ex);
                return InstrumentManagerExitCode.FailedToSaveChip;
            }
            // retrieve chip data for the run entity.
            var chipDataForRun = runService.GetLatestChipChipSpotsAndSpots(chipEntity.ChipId);
            // The run gets the chip as loaded by runService, not the chipEntity instance saved
            // above.
            run.Chip = chipDataForRun;

            try
            {
                runService.Save();
            }
            catch (System.Data.DataException ex)
            {
                Platform20.Common.ExceptionManagement.ExceptionManager.Instance.LogException(ex);
                return InstrumentManagerExitCode.FailedToSaveChip;
            }

            // The runner comes from the factory, not from Address.
            var instrumentRun = InstrumentCommunicationFactory.CreateRunner();

            // The loop repeats while endLoop is true; only a successful command clears it.
            var endLoop = true;
            ExitCode exitCode;
            do
            {
                var command = $"sequence -q IamDock.seq\n{InstrumentCommands.SaveChipData(chipEntity)}";
                // Runs the dock sequence and the chip data command with a 20-minute timeout; only
                // the exit code is checked, not the return value.
                instrumentRun.TryRunCommand(command, 20 * 60 * 1000, out exitCode);
                if (exitCode.IsAborted)
                {
                    // An aborted command returns None, the same code as a successful dock.
                    return InstrumentManagerExitCode.None;
                }
                if (exitCode.CommandId == 0x52) // 'R' - Chip hatch open.
                {
                    // Retry sends the whole command again; any other answer ends the dock as a
                    // failure.
                    if (ReportChipHatchOpenAndWaitForAbortOrRetry() != AbortRetry.Retry)
                    {
                        return InstrumentManagerExitCode.FailedToDockChipFromMethod;
                    }
                }
                else if (exitCode.IsError)
                {
                    RunTimeError.ReportError("Failed to dock chip", exitCode);
                    return InstrumentManagerExitCode.FailedToDockChipFromMethod;
                }
                else
                {
                    endLoop = false;
                }
            } while (endLoop);

            // Waits up to 30000 for the instrument's ChipState to reach Docked; the result is not
            // checked, so the refresh happens even on timeout.
            InstrumentHelper.WaitForTarget(30000, () => instrument.ChipState, ChipState.Docked);

            RefreshCurrentChip();
            return InstrumentManagerExitCode.None;
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ChipHandler()
        {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            // _disposed makes repeated calls do nothing; the finalizer path (disposing false)
            // skips the disconnect and the release of the wait handle.
            if (!_disposed)
            {
                if (disposing)
                {
                    ((IInstrumentModuleHandler)this).Disconnect();
                    // Disconnect runs before this, so the monitor is released before the gate it
                    // opens.
                    _initialUpdateDone.Dispose();
                }
                _disposed = true;
            }
        }

        #endregion
    }

    internal class OpenChipHatchActivity : InstrumentCommandActivity
    {
        #region Constructor and properties

        internal OpenChipHatchActivity(InstrumentAddress address, IInstrumentRun runner, UsageHandler usageHandler, IExceptionHandler exceptionHandler, ILogHandler logHandler)
            : base(InstrumentActivityType.OpenChipHatch, ActivityRequirements.Undocked, address, "Open chip hatch", runner, exceptionHandler)
        {
            Name = "Control.Chip.OpenChipHatch";
            DisplayName = "Open chip hatch";
            Information = DisplayName;
            Logger = logHandler.GetLogger(GetType());
            Logger.Debug("Creating OpenChipHatchActivity");
            // The run-time estimate falls back to 2 seconds when no usage time is recorded for
            // this Name.
            SetInitialRuntimeEstimate(usageHandler.GetUsageTime(Name, new TimeSpan(0, 0, 2)));
        }

        #endregion

        #region Overrides

        public override InstrumentActivityState MainProcedure()
        {
            // The hatch-open command runs with the Undocked requirement set in the base
            // constructor call.
            return RunInstrumentCommand("DOCK -o");
        }

        #endregion
    }
}
