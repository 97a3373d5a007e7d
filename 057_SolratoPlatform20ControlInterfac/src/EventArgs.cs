using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Solrato.InstrumentCommunication;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Control.Interfaces.Defines;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces
{
    /// <summary>
    /// Initialization info
    /// </summary>
    public delegate void InitializationAction(params object[] args);

    /// <summary>
    /// Severity of error
    /// </summary>
    public enum InitializationErrorSeverity
    {
        /// <summary>
        /// No error
        /// </summary>
        OK,

        /// <summary>
        /// All OK
        /// </summary>
        Information,

        /// <summary>
        /// Standby required
        /// </summary>
        Warning,

        /// <summary>
        /// Error, probably possible to reset
        /// </summary>
        Error,

        /// <summary>
        /// Reboot required
        /// </summary>
        Exception
    }

    /// <summary>
    /// State of an instrument activity.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum InstrumentActivityState
    {
        /// <summary>
        /// The activity has not started.
        /// </summary>
        Unstarted = 0,

        /// <summary>
        /// The activity is running.
        /// </summary>
        Running = 2,

        /// <summary>
        /// The activity is stopping.
        /// </summary>
        Stopping = 4,

        /// <summary>
        /// The activity is aborting.
        /// </summary>
        Aborting = 5,

        /// <summary>
        /// The activity is aborting with wash.
        /// </summary>
        AbortingWashing = 6,

        /// <summary>
        /// All solutions are being changed.
        /// </summary>
        ChangingAllSolutions = 7,

        /// <summary>
        /// The activity is ready.
        /// </summary>
        Ready = 10,

        /// <summary>
        /// The activity has stopped.
        /// </summary>
        Stopped = 11,

        /// <summary>
        /// The activity has been aborted.
        /// </summary>
        Aborted = 12,

        /// <summary>
        /// The activity has failed.
        /// </summary>
        Failed = 13,

        /// <summary>
        /// The queue is blocked.
        /// </summary>
        QueueBlocked = 14,

        /// <summary>
        /// The queue is resumed.
        /// </summary>
        QueueResumed = 15,

        /// <summary>
        /// The queue is stopped.
        /// </summary>
        QueueStopped = 16
    }

    /// <summary>
    /// Instrument activity type
    /// </summary>
    public enum InstrumentActivityType
    {
        /// <summary>
        /// Additem with a method to run on the instrument
        /// </summary>
        MethodRun,

        /// <summary>
        /// Open chip hatch instant action
        /// </summary>
        OpenChipHatch,

        /// <summary>
        /// Additem with a chip to dock on the instrument
        /// </summary>
        DockChip,

        /// <summary>
        /// Additem with a chip to undock from the instrument
        /// </summary>
        UndockChip,

        /// <summary>
        /// Additem with a temperature to set after the current activity
        /// </summary>
        SetAnalysisTemperature,

        /// <summary>
        /// Additem that changes the temperautre of the rack trays.
        /// </summary>
        SetTrayTemperature,

        /// <summary>
        /// Standby activity
        /// </summary>
        StartStandby,

        /// <summary>
        /// Instant activity stop standby
        /// </summary>
        StopStandby,

        /// <summary>
        /// Instant activity kill standby
        /// </summary>
        KillStandby,

        /// <summary>
        /// Priming buffers and solutions
        /// </summary>
        Prime,

        /// <summary>
        /// Additem to change rack tray with in hotel
        /// </summary>
        SetCurrentRackTray,

        /// <summary>
        /// Instant or multistep activity to abort running activity.
        /// </summary>
        Abort,

        /// <summary>
        /// Multistep aborting abort reset the instrument and is waiting for a reaction
        /// </summary>
        AbortReset,

        /// <summary>
        /// Multistep aborting abort reset.
        /// </summary>
        AbortFinalize,

        /// <summary>
        /// Multistep aborting finalize with wash.
        /// </summary>
        AbortFinalizeWithWashAction,

        /// <summary>
        /// The dock if cartridge activity.
        /// </summary>
        DockIfc,

        /// <summary>
        /// The undock if cartridge activity.
        /// </summary>
        UndockIfc,

        /// <summary>
        /// The light on activity.
        /// </summary>
        LightOn,

        /// <summary>
        /// The light off activity.
        /// </summary>
        LightOff,

        /// <summary>
        /// The open door activity.
        /// </summary>
        OpenDoor,

        /// <summary>
        /// The change buffer position activity.
        /// </summary>
        ChangeBufferPosition,

        /// <summary>
        /// The lock door activity.
        /// </summary>
        LockDoor,

        /// <summary>
        /// The unlock door activity.
        /// </summary>
        UnlockDoor,

        /// <summary>
        /// The immoblization checkpoint activity.
        /// </summary>
        ImmobilizationCheckpoint,

        /// <summary>
        /// The start standby activity.
        /// </summary>
        EnableStandby
    }

    /// <summary>
    /// The type of the Instrument Exception.
    /// </summary>
    public enum InstrumentExceptionType
    {
        /// <summary>
        /// The exit code fro instrument was not success
        /// </summary>
        InstrumentExitCode,

        /// <summary>
        /// Error during changed from Standby
        /// </summary>
        StandbyFailure,

        /// <summary>
        /// Error in the prerun.
        /// </summary>
        PrerunFailure,

        /// <summary>
        /// The instrument is not ready for the requested action.
        /// </summary>
        InstrumentNotReady,

        /// <summary>
        /// The instrument is bussy running another activity.
        /// </summary>
        InstrumentBusy,

        /// <summary>
        /// The instrument is in a state where the requested action cannot be performed 
        /// </summary>
        InstrumentOffline,

        /// <summary>
        /// The name of the chip already exists.
        /// </summary>
        ChipNameAlreadyExist,

        /// <summary>
        /// Cannot undock a chip because there is no chip docked.
        /// </summary>
        NoChipDocked,

        /// <summary>
        /// Cannot dock a chip because there is a chip already docked.
        /// </summary>
        ChipAlreadyDocked,

        /// <summary>
        /// No cassette available in chip compartment to eject.
        /// </summary>
        NoCassetteInChipCompartment,

        /// <summary>
        /// No chip available in cassette to dock.
        /// </summary>
        NoChipInCassette,

        /// <summary>
        /// Blocked from monitoring chip dock state.
        /// </summary>
        MonitorDockState,

        /// <summary>
        /// No IFU in the instrument.
        /// </summary>
        NoIfcInInstrument,

        /// <summary>
        /// Currently abrt is not allowed.
        /// </summary>
        AbortDisabled,

        /// <summary>
        /// The activity cannot be aborted.
        /// </summary>
        ActivityCannotBeAborted,

        /// <summary>
        /// Not possible to get complete info about sample hotel.
        /// </summary>
        SampleHotelMonitoringFailed,

        /// <summary>
        /// Not possible to get bool values from instrument.
        /// </summary>
        SampleHotelReceivedBadBoolean,

        /// <summary>
        /// Receiving info about an unknown tray.
        /// </summary>
        SampleHotelReceivedBadLoadedTray,

        /// <summary>
        /// Blocked from monitoring ifcartridge buffer state.
        /// </summary>
        MonitorBufferState,

        /// <summary>
        /// Exception reading data from the instrument.
        /// </summary>
        BadDataFromInstrument,

        /// <summary>
        /// No notification pending.
        /// </summary>
        BadNotificationWait,

        /// <summary>
        /// The notification confirmation handler is missing.
        /// </summary>
        NotificationConfirmationHandlerIsMissing,

        /// <summary>
        /// The confirmationId is not supported
        /// </summary>
        UnsupportedConfirmationId
    }

    /// <summary>
    /// Generic instrument action parameters
    /// </summary>
    /// <param name="activity">InstrumentActivity</param>
    public delegate void InstrumentPostActivity(IInstrumentActivity activity);

    /// <summary>
    /// Errors from MDL Prerun
    /// </summary>
    [Flags]
    public enum MdlPrerunErrorTypes
    {
        /// <summary>
        /// No errors
        /// </summary>
        None = 0,

        /// <summary>
        /// Missing sample positions
        /// </summary>
        Error = 1,

        /// <summary>
        /// Method needs more tray postions than available.
        /// </summary>
        TooManyTraysHaveBeenUsed = 2
    }

    /// <summary>
    /// The instrument method run trace state.
    /// </summary>
    public enum MethodRunTraceState
    {
        /// <summary>
        /// Method is not started.
        /// </summary>
        NotStarted,

        /// <summary>
        /// Method is running in the background.
        /// </summary>
        RunningInBackground,

        /// <summary>
        /// Method is running.
        /// </summary>
        Running,

        /// <summary>
        /// Method is complete.
        /// </summary>
        Completed
    }

    /// <summary>
    /// Type of rack.
    /// </summary>
    public enum RackType
    {
        /// <summary>
        /// Reagent rack.
        /// </summary>
        Reagent,

        /// <summary>
        /// Sample rack.
        /// </summary>
        Sample,

        /// <summary>
        /// Reagent station.
        /// </summary>
        ReagentStation,

        /// <summary>
        /// No rack.
        /// </summary>
        Empty
    }

    /// <summary>
    /// Type of a report value.
    /// </summary>
    public enum ReportValueType
    {
        /// <summary>
        /// The value is a number. Being first, Double is the enum default (0), so an unset
        /// ReportValueType reads as Double.
        /// </summary>
        Double,
        /// <summary>
        /// The value is a true/false flag, stored as 1.
        /// </summary>
        Boolean,
        /// <summary>
        /// The value is text, stored as 2.
        /// </summary>
        String
    }

    /// <summary>
    /// Service mode level.
    /// </summary>
    public enum ServiceModeLevel
    {
        /// <summary>
        /// Not in service mode.
        /// </summary>
        None,

        /// <summary>
        /// Service mode.
        /// </summary>
        Service,

        /// <summary>
        /// Internal service mode.
        /// </summary>
        Internal
    }

    /// <summary>
    /// Result of running an offline method.
    /// </summary>
    public enum StartMethodActivityProcessorState
    {
        /// <summary>
        /// Nothing changed.
        /// </summary>
        None,

        /// <summary>
        /// The chip has been updated.
        /// </summary>
        ChipUpdated
    }
}

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrumentActivity
{
    /// <summary>
    /// Reason for clearing the instrument activity list.
    /// </summary>
    public enum InstrumentActivityListClearReason
    {
        /// <summary>
        /// List was cleared due to a fail event on any action
        /// </summary>
        ActivityFailed,

        /// <summary>
        /// List was cleared due to a abort event.
        /// </summary>
        ActivityAborted,

        /// <summary>
        /// List was cleared due to a disconnect event from the instrument.
        /// </summary>
        Disconnected,

        /// <summary>
        /// List was cleared because the client has issued a clear command (removed all activities put in queue).
        /// </summary>
        ClearedByClient
    }

    /// <summary>
    /// Reason for instrument activity update.
    /// </summary>
    public enum InstrumentActivityUpdateReason
    {
        /// <summary>
        /// No particular reason. As the first member it is the default (0), so an update with no
        /// reason set reads as None.
        /// </summary>
        None,

        /// <summary>
        /// States if It is possible to call the Abort command on the current method.
        /// </summary>
        AbortEnabledChanged,

        /// <summary>
        /// Currently aborting without reset. Ready will follow.
        /// </summary>
        Aborting,

        /// <summary>
        /// Currently aborting with reset.
        /// </summary>
        AbortingReset,

        /// <summary>
        /// Currently aborting with wash. Ready will follow.
        /// </summary>
        AbortingWash,

        /// <summary>
        /// We are busy changing all buffer, system fluidic, probe and sample.  Ready will follow.
        /// </summary>
        ChangingAllSolutions,

        /// <summary>
        /// Currently performing a standby operation.
        /// </summary>
        Stopping,

        /// <summary>
        /// The estimate run time for the current activity has changed.
        /// </summary>
        EstimatedRuntimeChanged,

        /// <summary>
        /// The internal estimated run time for the current activity has changed.
        /// </summary>
        InternalEstimatedRuntimeChanged,

        /// <summary>
        /// The progress countdown timer has been paused.
        /// </summary>
        ProgressCountdownPaused,

        /// <summary>
        /// The progress countdown timer has been resumed.
        /// </summary>
        ProgressCountdownResumed
    }
}

namespace Solrato.Platform20.Control.Interfaces.EventArgsInstrument
{
    /// <summary>
    /// The temperature unit that a remaining countdown time refers to.
    /// </summary>
    public enum TemperatureUnit
    {
        /// <summary>
        /// Tray.
        /// </summary>
        Tray,

        /// <summary>
        /// Optics.
        /// </summary>
        Optics
    }
}

namespace Solrato.Platform20.Control.Interfaces.EventArgsMethodRun
{
    /// <summary>
    /// Data received handshake handler interface.
    /// </summary>
    public interface IDataReceivedHandshakeHandler
    {
        /// <summary>
        /// Confirm that data has been received.
        /// </summary>
        void ConfirmThatDataIsReceived();
    }

    /// <summary>
    /// Method burst notification reason.
    /// </summary>
    public enum MethodBurstReason
    {
        /// <summary>
        /// Method started.
        /// </summary>
        Started,

        /// <summary>
        /// Method ready.
        /// </summary>
        Ready
    }
}

namespace Solrato.Platform20.Control.Interfaces.EventArgsNotifications
{
    /// <summary>
    /// Standby reminder type.
    /// </summary>
    public enum StandbyReminderType
    {
        /// <summary>
        /// Instrument will enter standby in a while/instrument is idle.
        /// </summary>
        Idle,

        /// <summary>
        /// Instrument will restart in a while/instrument has entered standby.
        /// </summary>
        Restart,

        /// <summary>
        /// Standby is disabled reminder/primes are disabled.
        /// </summary>
        Disabled
    }

    /// <summary>
    /// User reminder type.
    /// </summary>
    public enum UserReminderType
    {
        /// <summary>
        /// Start desorb.
        /// </summary>
        Desorb,

        /// <summary>
        /// Start desorb and sanitize.
        /// </summary>
        DesorbAndSanitize
    }

    /// <summary>
    /// Reagent rack type.
    /// </summary>
    public enum ReagentRackType
    {
        /// <summary>
        /// Reagent rack A.
        /// </summary>
        ReagA,

        /// <summary>
        /// Reagent rack B.
        /// </summary>
        ReagB
    }
}

namespace Solrato.Platform20.Control.Interfaces.Immobilization
{
    /// <summary>
    /// The result of the Pre-Concentration check
    /// </summary>
    public enum PreConcentrationResult
    {
        /// <summary>
        /// The pH and Ligand concentration is according to expectation!
        /// </summary>
        Successful,

        /// <summary>
        /// To fast increase in response - lower Ligand concentration and/or higher pH!
        /// </summary>
        TooFast,

        /// <summary>
        /// To slow increase in response - lower Ligand concentration and/or higher pH!
        /// </summary>
        TooSlow
    }

    /// <summary>
    /// The reason for Aim For reaching Ready.
    /// </summary>
    public enum AimForReadyReasons
    {
        /// <summary>
        /// No reason.
        /// </summary>
        None,

        /// <summary>
        /// The target level has been reached.
        /// </summary>
        TargetLevelReached,

        /// <summary>
        /// Max number of ligand injections have been reached and immobilizaction will continue without ligand.
        /// </summary>
        MaxNoPulses,

        /// <summary>
        /// Out of ligand aim for target level does no longer work.  Immobilizaction will continue without ligand.
        /// </summary>
        OutOfLigand,

        /// <summary>
        /// Response decrease is not allowed try again.
        /// </summary>
        ResponseDecrease
    }

    /// <summary>
    /// Aim for target level calculations.
    /// </summary>
    public interface IAimForTargetLevel
    {
        /// <summary>
        /// Evaluates the pre-concentration.
        /// </summary>
        /// <param name="targetLevel">Target level.</param>
        /// <param name="flow">Flow rate.</param>
        /// <param name="reportPoints">Report points of the pre-concentration.</param>
        /// <returns>Resulting text and pre-concentration result.</returns>
        (string, PreConcentrationResult) PreConcentration(int targetLevel, int flow, IEnumerable<ReportPoint> reportPoints);

        /// <summary>
        /// Creates the first ligand pulse aiming for the target level.
        /// </summary>
        /// <param name="samplePosition">Sample position.</param>
        /// <param name="targetLevel">Target level.</param>
        /// <param name="flow">Flow rate.</param>
        /// <param name="initialVolume">Initial volume.</param>
        /// <param name="firstLigandVolumeOverfill">Overfill volume of the first ligand injection.</param>
        /// <param name="ligandVolumeOverfill">Overfill volume of the ligand injections.</param>
        /// <returns>Resulting text and ready reason.</returns>
        (string, AimForReadyReasons) FirstPulseAimForTargetLevel(string samplePosition, int targetLevel, int flow, int initialVolume, int firstLigandVolumeOverfill, int ligandVolumeOverfill);

        /// <summary>
        /// Creates the next ligand pulse aiming for the target level.
        /// </summary>
        /// <param name="samplePosition">Sample position.</param>
        /// <param name="flow">Flow rate.</param>
        /// <param name="reportPoints">Report points so far.</param>
        /// <param name="baselineReportPointName">Name of the baseline report point.</param>
        /// <returns>Resulting text and ready reason.</returns>
        (string, AimForReadyReasons) PulseAimForTargetLevel(string samplePosition, int flow, IEnumerable<ReportPoint> reportPoints, string baselineReportPointName);
    }
}

namespace Solrato.Platform20.Control.Interfaces.Navigation
{
    /// <summary>
    /// Creates an error report.
    /// </summary>
    public interface IErrorReport
    {
        /// <summary>
        /// Creates an error report.
        /// </summary>
        /// <param name="defaultErrorText">Defaut error text passed from the place calling the event.</param>
        void CreateErrorReport(string defaultErrorText);
    }
}

namespace Solrato.Platform20.Control.Interfaces.Hotel
{
    /// <summary>
    /// The state of the hotel.
    /// </summary>
    public enum HotelShelfStatus
    {
        /// <summary>
        /// The shelf is not used by any run. As the first member it is the default (0), so a shelf
        /// with no state set reads as NotUsed.
        /// </summary>
        NotUsed,

        /// <summary>
        ///  Blue - sample positions finished, replace the used tray
        /// </summary>
        Finished,

        /// <summary>
        /// Green - Loaded and in use
        /// </summary>
        Loaded,

        /// <summary>
        /// White - Pending , reload needed soon, reload reminder
        /// </summary>
        Pending,

        /// <summary>
        /// Red - reload needed error/hard  reminder - if samples in this tray are needed to finish the run
        /// </summary>
        Alerted
    }

    /// <summary>
    /// Sample hotel API.
    /// </summary>
    public interface IHotel
    {
        /// <summary>
        /// Triggered when a property in the hotel changes.
        /// </summary>
        event EventHandler<EventArgsInstrument.SampleHotelStateChangedEventArgs> StateChanged;

        /// <summary>
        /// True for the large hotel. TrayOnShelf also reports Large8KHotel for the shelves, and the
        /// two are expected to agree.
        /// </summary>
        bool LargeHotel { get; }

        /// <summary>
        /// The loaded tray.
        /// </summary>
        IHotelShelves TrayOnShelf { get; }

        /// <summary>
        /// The maximum number of trays in the sample hotel.
        /// </summary>
        int MaxTrays { get; }

        /// <summary>
        /// Tells which sample tray is present in the sample compartment.
        /// </summary>
        LoadedAutosamplerTray LoadedTray { get; }

        /// <summary>
        /// Indicates if the sample compartment door is locked (operator cannot open).
        /// </summary>
        bool DoorLocked { get; }

        /// <summary>
        /// Indicates if the sample compartment door is open (physically open).
        /// </summary>
        bool DoorOpen { get; }

        /// <summary>
        /// Indicates if the sample compartment light is on or off.
        /// </summary>
        bool IsSampleCompartmentLightOn { get; }

        /// <summary>
        /// Indicates if the hotel light is on or off.
        /// </summary>
        bool IsHotelLightOn { get; }

        /// <summary>
        /// (Large 8K hotel) the state due to the current or planned sample position usage for each shelf.
        /// </summary>
        IReadOnlyList<HotelShelfRunState> RunShelfStates { get; }
    }

    /// <summary>
    /// Shelves of the sample hotel.
    /// </summary>
    public interface IHotelShelves
    {
        /// <summary>
        /// Indicates if the hotel is a large 8K hotel.
        /// </summary>
        bool Large8KHotel { get; }

        /// <summary>
        /// Indicates if the hotel has a removable tray.
        /// </summary>
        bool HasRemovableTray { get; }

        /// <summary>
        /// The lowest shelf number.
        /// </summary>
        int MinShelf { get; }

        /// <summary>
        /// The highest shelf number.
        /// </summary>
        int MaxShelf { get; }

        /// <summary>
        /// The number of shelves.
        /// </summary>
        int ShelfCount { get; }

        /// <summary>
        /// Indicates if a tray is on the specified shelf.
        /// </summary>
        /// <param name="shelfNumber">Shelf number.</param>
        bool this[int shelfNumber] { get; }
    }

    /// <summary>
    /// The loaded sample tray.
    /// </summary>
    public enum LoadedAutosamplerTray
    {
        /// <summary>
        /// The loadated autosampler tray is unknown.
        /// </summary>
        Undefined = -1,

        /// <summary>
        /// No sample tray is loaded.
        /// </summary>
        None = 0,

        /// <summary>
        /// Upper tray is present in the sample compartment.
        /// </summary>
        Upper = 1,

        /// <summary>
        ///  Lower tray is present in the sample compartment.
        /// </summary>
        Lower = 2,

        /// <summary>
        /// Shelf 1.
        /// </summary>
        Shelf1 = 1,

        /// <summary>
        /// Shelf 2.
        /// </summary>
        Shelf2 = 2,

        /// <summary>
        /// Shelf1 and Shelf2 share the values of Upper (1) and Lower (2). A value of 1 therefore
        /// cannot tell Upper from Shelf1, ToString and parsing may return either name, and a switch
        /// cannot list both names of the same value. Shelf3 is 3.
        /// </summary>
        Shelf3 = 3,
        /// <summary>
        /// Shelf4 is 4. Only the large hotel has shelves above 2.
        /// </summary>
        Shelf4 = 4,
        /// <summary>
        /// Shelf5 is 5.
        /// </summary>
        Shelf5 = 5,
        /// <summary>
        /// Shelf6 is 6, the highest value. Code that checks ranges must accept -1 (Undefined)
        /// through 6.
        /// </summary>
        Shelf6 = 6
    }
}

namespace Solrato.Platform20.Control.Interfaces.Defines
{
    /// <summary>
    /// Connection states.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Client is not connected to instrument.
        /// </summary>
        NotConnected,

        /// <summary>
        /// Client is connected to the instrument but it is offline.
        /// </summary>
        Offline,

        /// <summary>
        /// Client is building communication mechanisms trying ti go online.
        /// </summary>
        Initiating,

        /// <summary>
        /// When the client is loading resources and data from the instrument the has to be present in the client layer to operate the instrument.
        /// </summary>
        Loading,

        /// <summary>
        /// The client is connected and the instrument is online.
        /// </summary>
        Online,

        /// <summary>
        /// The client has detected a problem with the connection to the instrument.
        /// </summary>
        Faulted
    }

    /// <summary>
    /// State for Method
    /// </summary>
    public enum MethodState
    {
        /// <summary>
        /// No state has been set
        /// </summary>
        Undefined,

        /// <summary>
        /// No method is running
        /// </summary>
        Idle,

        /// <summary>
        /// Starting to run method
        /// </summary>
        Starting,

        /// <summary>
        /// Method is running
        /// </summary>
        Running,

        /// <summary>
        /// Method is running a custom program
        /// </summary>
        RunningAprog
    }

    /// <summary>
    /// Possible states of the entire Instrument
    /// </summary>
    public enum InstrumentState
    {
        /// <summary>
        /// Nothing is running at the moment, ready to run a method
        /// </summary>
        Idle,

        /// <summary>
        /// Something is running, not ready to run a method
        /// </summary>
        Busy
    }

    /// <summary>
    /// State for standby communication
    /// </summary>
    public enum StandbyState
    {
        /// <summary>
        /// State in the communication not set
        /// </summary>
        Undefined,

        /// <summary>
        /// Standby is not running
        /// </summary>
        None,

        /// <summary>
        /// Standby is starting
        /// </summary>
        Starting,

        /// <summary>
        /// Standby is running
        /// </summary>
        Running,

        /// <summary>
        /// Standby is ending
        /// </summary>
        Ending
    }

    /// <summary>
    /// State for Ifc control
    /// </summary>
    public enum IfcState
    {
        /// <summary>
        /// State is not set
        /// </summary>
        Undefined,

        /// <summary>
        /// IFC will be docked - all checks have been OK
        /// </summary>
        PrepareToDock,

        /// <summary>
        /// IFC is docked
        /// </summary>
        Docked,

        /// <summary>
        /// IFC is not docked
        /// </summary>
        Undocked
    }

    /// <summary>
    /// Status of the chip in the instrument
    /// </summary>
    public enum ChipState
    {
        /// <summary>
        /// No State is set
        /// </summary>
        Undefined,

        /// <summary>
        /// Docked - a chip is in the instrument
        /// </summary>
        Docked,

        /// <summary>
        /// Undocked - no chip is in the instrument
        /// </summary>
        Undocked
    }

    /// <summary>
    /// Sate for abort control
    /// </summary>
    public enum AbortState
    {
        /// <summary>
        /// State is not set
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// State of aborting and beeing ready
        /// </summary>
        Aborting = 1,

        /// <summary>
        /// Instrument is resetting
        /// </summary>
        Resetting = 2,

        /// <summary>
        /// Instrument is washing
        /// </summary>
        Washing = 6
    }

    /// <summary>
    /// Instrument alert level
    /// </summary>
    public enum AlertLevel
    {
        /// <summary>
        /// All status Ok
        /// </summary>
        OK,

        /// <summary>
        /// Information is available, but no action required
        /// </summary>
        Information,

        /// <summary>
        /// Standby required
        /// </summary>
        Warning,

        /// <summary>
        /// Reset required
        /// </summary>
        Error,

        /// <summary>
        /// Shut down and boot following
        /// </summary>
        Exception
    }

    /// <summary>
    /// Types of Notification Confirmation id
    /// </summary>
    public enum NotificationConfirmationId
    {
        /// <summary>
        /// Confirms the user has unjammed the rack tray
        /// </summary>
        JammedTray,

        /// <summary>
        /// Notification becomes confirmed whenever user confirms aborting an activity
        /// </summary>
        ActivityRequired,

        /// <summary>
        /// Notification becomes confirmed whenever the user has closed the door
        /// </summary>
        OpenHotelDoor
    }

    /// <summary>
    /// Types of notification level
    /// </summary>
    public enum NotificationLevel
    {
        /// <summary>
        /// Malfunction in the communication
        /// </summary>
        Malfunction,

        /// <summary>
        /// Alert
        /// </summary>
        Alert,

        /// <summary>
        /// Completed
        /// </summary>
        Completed,

        /// <summary>
        /// Hint
        /// </summary>
        Hint,

        /// <summary>
        /// Reminder
        /// </summary>
        Reminder
    }

    /// <summary>
    /// Represents the state of the Instrument Rack Tray with respect to the rack and its placement within the instrument.
    /// </summary>
    public enum RackTrayState
    {
        /// <summary>
        /// The tray is in one piece, and the rack is correctly placed.
        /// </summary>
        RackTrayInPlace,

        /// <summary>
        /// Tray alone without rack, or the rack is not placed within the Rack Tray.
        /// </summary>
        NoTrayRack,

        /// <summary>
        /// The rack is not placed correctly within the tray and the sliders needs to be adjusted.
        /// </summary>
        BadPlacement,

        /// <summary>
        /// The Rack Tray has a mechanical problem.
        /// </summary>
        RackTrayError
    }
}
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    /// <summary>
    /// Instrument queue manager - handling prime, dock, undock and standby activities
    /// </summary>
    public interface IQueueManager
    {
        /// <summary>
        /// Starts the queued activity on the given starter. The requestId is the id that is later
        /// used to find, stop or abort this activity.
        /// </summary>
        void StartInstrumentActivity(IInstrumentActivityStarter instrument, Guid requestId);

        /// <summary>
        /// Gets the method run callback.
        /// </summary>
        /// <returns>An IMethodRunCallback.</returns>
        IMethodRunCallback GetMethodRunCallback();

        /// <summary>
        /// Gets the set temperature parameters
        /// </summary>
        /// <returns>The InstrumentActivityParametersSetTemperature</returns>
        InstrumentActivityParametersSetTemperature GetSetTemperatureParameters();

        /// <summary>
        /// Gets the ActivityParametersMethodRun.
        /// </summary>
        /// <returns>An InstrumentActivityParametersMethodRun.</returns>
        InstrumentActivityParametersMethodRun GetInstrumentActivityParametersMethodRun();

        /// <summary>
        /// Complete queued instrument activity triggered by
        /// </summary>
        /// <param name="controlSoftware">The control software.</param>
        /// <param name="listItem">The activity information.</param>
        /// <param name="additionalParams">Additional parameters.</param>
        /// <param name="result">The result so far.</param>
        InstrumentActivityRequestResult CompleteQueuedInstrumentActivity(
            IControlSoftware controlSoftware,
            IInstrumentActivityQueuedRequest listItem,
            object additionalParams,
            InstrumentActivityRequestResult result);

        /// <summary>
        /// Calculates and sets runtime and consumption estimates for activity
        /// </summary>
        /// <param name="activity">Activity to estimate</param>
        /// <param name="controlSoftware">Control software needed for estimate calculation</param>
        void SetRuntimeAndConsumption(IInstrumentActivityQueuedRequest activity, IControlSoftware controlSoftware);
    }

    /// <summary>
    /// Predicts remaining runtime.
    /// </summary>
    public interface IRuntimePredictor
    {
        /// <summary>
        /// Getting the initial estimated runtime.
        /// </summary>
        TimeSpan EstimatedRuntime { get; }

        /// <summary>
        /// Updates predictor and activity context.
        /// </summary>
        /// <param name="inContext">Current context from the instrument client.</param>
        /// <returns>Modified context, non-modified values if null.</returns>
        InstrumentActivityContext Update(InstrumentActivityContext inContext);
    }

    /// <summary>
    /// Instrument action parameters immobilization checkpoint start action
    /// </summary>
    /// <returns>Instrument activity state</returns>
    public delegate InstrumentActivityState InstrumentActionParametersImmobilizationCheckpointStartAction();

    /// <summary>
    /// Callback when the tray positioning has been updated.
    /// </summary>
    /// <param name="trays">The updated rack trays.</param>
    public delegate void TrayPositioningUpdatedCallback(IEnumerable<IRackTray> trays);

    /// <summary>
    /// Instrument activity queue scheduler.
    /// </summary>
    public interface IInteractiveRunCallback
    {
        /// <summary>
        /// Activity has been sent to the instrument.
        /// </summary>
        /// <param name="interactiveRunHandler">Interactive run handler.</param>
        /// <param name="runData">Run data.</param>
        void OnCallbackStarted(IInteractiveRunHandler interactiveRunHandler, Run runData);

        /// <summary>
        /// Activity finished.
        /// </summary>
        /// <param name="success">True if command finished OK false is not.</param>
        void CommandFinished(bool success);

        /// <summary>
        /// Instrument has unexpectedly exitted from interactive run mode.
        /// </summary>
        void InstrumentUnexpectedExit();

        /// <summary>
        /// Abort enabled changed callback.
        /// </summary>
        /// <param name="isAbortEnabled">True if abort is enabled false if not.</param>
        void AbortEnabledChanged(bool isAbortEnabled);

        /// <summary>
        /// Countdown progress bar changed.
        /// </summary>
        /// <param name="isPaused">True if countdown is paused false if not.</param>
        void ProgressCountdownChanged(bool isPaused);
    }

    /// <summary>
    /// Handler controlling an interactive run.
    /// </summary>
    public interface IInteractiveRunHandler
    {
        /// <summary>
        /// Estimates the run time of the MDL commands.
        /// </summary>
        /// <param name="mdl">MDL commands.</param>
        /// <returns>Estimated run time.</returns>
        TimeSpan EstimateRunTime(string mdl);

        /// <summary>
        /// Starts the MDL commands.
        /// </summary>
        /// <param name="mdl">MDL commands.</param>
        void StartCommand(string mdl);

        /// <summary>
        /// Ends the interactive run.
        /// </summary>
        void EndInteractiveRun();

        /// <summary>
        /// Stops the interactive run automatically.
        /// </summary>
        /// <returns>The task stopping the run.</returns>
        Task AutoStopInteractiveRunAsync();

        /// <summary>
        /// Ends the current cycle and starts a new one.
        /// </summary>
        /// <param name="newCycleMdl">MDL for the new cycle.</param>
        void EndCycleAndStartNewCycle(string newCycleMdl);

        /// <summary>
        /// Aborts the interactive run.
        /// </summary>
        /// <param name="abortWithWash">Abort with wash on.</param>
        void AbortInteractiveRun(bool abortWithWash);
    }

    /// <summary>
    /// Interface for flow scheduler call backs when storing queued activities
    /// </summary>
    public interface IInstrumentActivityQueuedRequest
    {
        /// <summary>
        /// Gets or sets a value indicating whether method is saved.
        /// </summary>
        bool IsMethodSaved { get; set; }

        /// <summary>
        /// Gets or sets a reference to a queue manager.
        /// </summary>
        IQueueManager QueueManager { get; set; }

        /// <summary>
        /// Gets the id of the instrument activity
        /// </summary>
        Guid RequestId { get; }

        /// <summary>
        /// Gets the name of the instrument activity to display to the user
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the type of the instrument activity
        /// </summary>
        RunTypeEnumeration ActionType { get; set; }

        /// <summary>
        /// Gets or sets a value to tell if the instrument activity has been paused
        /// </summary>
        bool ActivityPaused { get; set; }

        /// <summary>
        /// Gets a value indicating if action triggers counter, useful for other activities to update as counters are changed
        /// </summary>
        bool FastAction { get; }

        /// <summary>
        /// Gets or sets error code returned by instrument activity when it fails
        /// </summary>
        string ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets error description of the instrument activity, if it fails
        /// </summary>
        string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets state of the instrument activity
        /// </summary>
        InstrumentActivityRequestState State { get; set; }

        /// <summary>
        /// Gets or sets runtime, consumption and counters of the instrument activity
        /// </summary>
        Estimates RuntimeAndConsumptionEstimates { get; set; }

        /// <summary>
        /// Gets or sets data about the instrument activity currently running
        /// </summary>
        IInstrumentActivity InstrumentActivity { get; set; }

        /// <summary>
        /// Gets or sets a value to tell if the instrument activity can be removed relative to other instrument activities
        /// </summary>
        bool CanRemove { get; set; }

        /// <summary>
        /// Gets or sets a value to tell if the instrument activity can be aborted
        /// </summary>
        bool CanAbort { get; set; }

        /// <summary>
        /// The time the activity started on the instrument. Until it starts this holds the
        /// DateTimeOffset default.
        /// </summary>
        DateTimeOffset StartedTimestamp { get; set; }

        /// <summary>
        /// The time the activity became ready. It is expected to be no earlier than
        /// StartedTimestamp once both are set.
        /// </summary>
        DateTimeOffset ReadyTimestamp { get; set; }

        /// <summary>
        /// The tray position used by a tool activity.
        /// </summary>
        int ToolTrayPosition { get; set; }

        /// <summary>
        /// The buffer position that belongs to this activity.
        /// </summary>
        BufferPosition BufferPosition { get; set; }

        /// <summary>
        /// Called with the updated rack trays when the tray positioning changes. It may be null, so
        /// check it before invoking.
        /// </summary>
        TrayPositioningUpdatedCallback TrayPositioningUpdatedCallback { get; set; }

        /// <summary>
        /// Find used tray positions (if any).
        /// </summary>
        /// <returns>Used tray positions (if any).</returns>
        IReadOnlyCollection<int> FindUsedTrayPositions(int currentCycleNumber);

        /// <summary>
        /// Goto sent to instrument state.
        /// </summary>
        void GotoSentToInstrumentState();

        /// <summary>
        /// If the instrument state is in a user input required status
        /// </summary>
        /// <returns>If the instrument is at a user input required status or not.</returns>
        bool InstrumentActivityNeedsUserInput();

        /// <summary>
        /// If the instrument state is in a state where user input is expected between steps.
        /// </summary>
        /// <returns>If the instrument is at a user input required status or not.</returns>
        bool InstrumentActivityNeedsUserInputBetweenSteps();

        /// <summary>
        /// If the instrument state is in a state where user input is required but the first action has not started yet or is pending (no user input required, but waiting for the client to call start)
        /// </summary>
        /// <returns>True if the first action has not started yet or is pending, false otherwise.</returns>
        bool IsInstrumentActivityStateUserInputRequiredOrPending();

        /// <summary>
        /// If the instrument state is in a state where one or more single step or multi step activities have been added to the multi step activity that are not yet confirmed.
        /// </summary>
        /// <returns>True if one or more single step or multi step activities have been added to the multi step activity that are not yet confirmed, false otherwise.</returns>
        bool AnySingleStepOrMultiStepActivitiesAddedButNotConfirmed();

        /// <summary>
        /// If the instrument state is in a pending status
        /// </summary>
        /// <returns>If the instrument is in pending status or not.</returns>
        bool IsInstrumentActivityPending();

        /// <summary>
        /// Returns true if all the inputs from the user are completed then a state can be added.
        /// </summary>
        /// <returns>True if all the inputs from the user are completed then a state can be added.</returns>
        bool IsInstrumentActivityInputCompleted();

        /// <summary>
        /// If the instrument state is in a ready status
        /// </summary>
        /// <returns>If the instrument is at a ready status or not.</returns>
        bool IsInstrumentActivityReady();

        /// <summary>
        /// If the instrument state is possible to abort
        /// </summary>
        /// <returns>If the instrument is possible to abort or not.</returns>
        bool IsInstrumentActivityAbortAble();

        /// <summary>
        /// If the instrument state is aborted
        /// </summary>
        /// <returns>If the instrument is at a aborted status or not.</returns>
        bool IsInstrumentActivityAborted();

        /// <summary>
        /// If the instrument state is failed
        /// </summary>
        /// <returns>If the instrument is at a failed status or not.</returns>
        bool IsInstrumentActivityFailed();

        /// <summary>
        /// If the instrument state is running or not
        /// </summary>
        /// <returns>If the instrument is at a running status or not.</returns>
        bool IsInstrumentActivityStateRunningNotAborting();

        /// <summary>
        /// If the instrument state is running
        /// </summary>
        /// <returns>If the instrument is at a running status or not.</returns>
        bool IsInstrumentActivityRunning();

        /// <summary>
        /// Check if the instrument state is currently running any type of user activity.
        /// </summary>
        /// <returns>True if running, false if not.</returns>
        bool IsInstrumentActivityOngoing();

        /// <summary>
        /// Returns true if an instrument activity has not been sent to the client yet and it possible to remove.
        /// </summary>
        /// <returns>True if instrument activity has not been sent to the client yet and it is possible to remove.</returns>
        bool IsInstrumentActivityNotSentToInstrumentPossibleToRemove();

        /// <summary>
        /// Returns true if an instrument activity has been sent to the client and it possible to remove.
        /// </summary>
        /// <returns>True if instrument activity has been sent to the client and it is possible to remove.</returns>
        bool IsInstrumentActivitySentToInstrumentPossibleToRemove();

        /// <summary>
        /// Reset the instrument activity to the latest user interaction state.
        /// </summary>
        void ResetActivityToUserInputRequiredState();

        /// <summary>
        /// Returns a string describing the current instrument activity state.
        /// </summary>
        /// <returns>A string with a description of the activity typpe.</returns>
        string RunTypeToString();

        /// <summary>
        /// Returns a string describing the last user interaction state.
        /// </summary>
        /// <returns>A string with a description of the last user interaction state</returns>
        string InstrumentActivityStateToString();
    }

    /// <summary>
    /// Callback for immobiliaztion check point actions so that they can update immobilization check points, but still be controlled by the activity manager
    /// </summary>
    public interface IImmobilizationCheckpointDataProvider : IDisposable
    {
        /// <summary>
        /// Gets the immobilization check point.
        /// </summary>
        ImmobilizationCheckpoint ImmobilizationCheckpoint { get; }

        /// <summary>
        /// Saves current chip to check point.
        /// </summary>
        /// <param name="currentChip">Chip to save from real time chip updates.</param>
        void Save(Chip currentChip);
    }

    /// <summary>
    /// Multi step instrument activity callback interface.
    /// </summary>
    public interface IMultistepDriverCallback
    {
        /// <summary>
        /// Removes current activity by id.
        /// </summary>
        /// <param name="requestId">For corresponding action.</param>
        void RemoveActivity(Guid requestId);

        /// <summary>
        /// Aborts the relevant action.
        /// </summary>
        /// <param name="requestId">The relevant action.</param>
        /// <param name="abortWithWash">Abort with wash on.</param>
        void AbortActivity(Guid requestId, bool abortWithWash);

        /// <summary>
        /// Restores an instrument activity to its latest user interaction state.
        /// </summary>
        /// <param name="requestId">The instrument activity to reset.</param>
        void ActivityResetToLatestUserInteractionState(Guid requestId);

        /// <summary>
        /// Estimated time of all run steps in a MultiStepActivity.
        /// </summary>
        /// <param name="requestId">MultiStepActivity request id.</param>
        /// <returns>Run time as an IRuntimePredictor object.</returns>
        IRuntimePredictor EstimatedTimeOfAllRunSteps(Guid requestId);
    }

    /// <summary>
    /// Multi-step instrument activity type (each activity can contain several single step ones)
    /// </summary>
    public enum MultiStepActivityType
    {
        /// <summary>
        /// The running tool method activity
        /// </summary>
        ToolDriver,

        /// <summary>
        /// The change Chip activity
        /// </summary>
        ChangeChip
    }

    /// <summary>
    /// Multi step activity state
    /// </summary>
    public enum MultiStepActivityState
    {
        /// <summary>
        /// No step has started
        /// </summary>
        FirstActionNotStarted,

        /// <summary>
        /// The controller is waiting between the steps for user input.
        /// </summary>
        UserInputRequired,

        /// <summary>
        /// A drover step is running.
        /// </summary>
        Running,

        /// <summary>
        /// An abort is about to begin.
        /// </summary>
        Aborting,

        /// <summary>
        /// An abort is about to begin.
        /// </summary>
        AbortingWashing,

        /// <summary>
        /// A change all solutions is about to begin.
        /// </summary>
        ChangingAllSolutions,

        /// <summary>
        /// An abort has occured.
        /// </summary>
        Aborted,

        /// <summary>
        /// The last step has completed.
        /// </summary>
        Completed,

        /// <summary>
        /// The last step has failed.
        /// </summary>
        Failed
    }

    /// <summary>
    /// Instrument activity request state - The state the instrument activity can be in as its lifetime goes by
    /// </summary>
    public enum InstrumentActivityRequestState
    {
        /// <summary>
        /// The UserActionRequired state.
        /// </summary>
        UserActionRequired,

        /// <summary>
        /// The ReadyToBeSent state.
        /// </summary>
        ReadyToBeSent,

        /// <summary>
        /// The RequestSentToInstrument state.
        /// </summary>
        RequestSentToInstrument,

        /// <summary>
        /// The Running state.
        /// </summary>
        Running,

        /// <summary>
        /// The Completed state.
        /// </summary>
        Completed,

        /// <summary>
        /// The Failed state.
        /// </summary>
        Failed,

        /// <summary>
        /// The Aborting state.
        /// </summary>
        Aborting,

        /// <summary>
        /// The AbortingWashing state.
        /// </summary>
        AbortingWashing,

        /// <summary>
        /// The ChangingAllSolutions state.
        /// </summary>
        ChangingAllSolutions,

        /// <summary>
        /// The Aborted state.
        /// </summary>
        Aborted,

        /// <summary>
        /// The QueueBlocked state.
        /// </summary>
        QueueBlocked,

        /// <summary>
        /// The QueueResumed state.
        /// </summary>
        QueueResumed,

        /// <summary>
        /// The QueueStopped state.
        /// </summary>
        QueueStopped
    }

    /// <summary>
    /// Tells what MethodRun activity type.
    /// </summary>
    public enum MethodRunType
    {
        /// <summary>
        /// MDL activity type.
        /// </summary>
        Mdl,

        /// <summary>
        /// Immobilization activity type.
        /// </summary>
        Immobilization,

        /// <summary>
        /// Method Builder activity type.
        /// </summary>
        MethodBuilder,

        /// <summary>
        /// Tool activity type.
        /// </summary>
        Tool,

        /// <summary>
        /// Service run activity type.
        /// </summary>
        ServiceRun,

        /// <summary>
        /// Interactive run activity type.
        /// </summary>
        InteractiveRun
    }
}

namespace Solrato.Platform20.Control.Interfaces.Items
{
    /// <summary>
    /// The callback registred to get call backs when an item has been added or updated in the Open Items list.
    /// </summary>
    public interface IOpenItemsChangedCallback
    {
        /// <summary>
        /// Call back raised when an item has been changed in the Open Items list.
        /// </summary>
        void ItemsChanged();
    }
}

namespace Solrato.Platform20.Control.Interfaces.InstrumentDiagnostics
{
    /// <summary>
    /// Instrument diagnostics client side file collection
    /// </summary>
    public interface IInstrumentDiagnostics : IDisposable
    {
        /// <summary>
        /// Start collecting of diagnostics files that are already available.
        /// </summary>
        void StartPrefetchingDiagnosticsFiles();

        /// <summary>
        /// Get collected diagnostics files.
        /// </summary>
        IReadOnlyList<InstrumentDiagnosticsFile> CollectDiagnosticsFiles();

        /// <summary>
        /// Interrupt any collecting or pending collecting and clear store
        /// </summary>
        void CancelCollectionAndClear();
    }
}

namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization
{
    /// <summary>
    /// The type of assay step
    /// </summary>
    public enum ImmobilizationAssayStepType
    {
        /// <summary>
        /// The contact time
        /// </summary>
        ContactTime = 0,

        /// <summary>
        /// The Aim For Target level
        /// </summary>
        AimFor = 1
    }
}

namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data
{
    /// <summary>
    /// Tool apperance
    /// </summary>
    public enum ToolPresentationCategory
    {
        /// <summary>
        /// Visible all the time
        /// </summary>
        SystemSetup = 0,

        /// <summary>
        /// Visible all the time
        /// </summary>
        Maintenance = 1,

        /// <summary>
        /// Visible in service mode
        /// </summary>
        Service = 2
    }

    /// <summary>
    /// Tool presentation visibility.
    /// </summary>
    public enum ToolPresentationVisibility
    {
        /// <summary>
        /// Tool presentation is always visible.
        /// </summary>
        Always = 0,

        /// <summary>
        /// Tool presentation is only visible in service mode.
        /// </summary>
        ServiceModeOnly = 1,

        /// <summary>
        /// Tool presentation is only visible in service mode, but run always.
        /// </summary>
        ServiceModeOnlyButRunsAlways = 2
    }
}

namespace Solrato.Platform20.Control.Interfaces.InstrumentDataMonitor
{
    /// <summary>
    /// The data type of a status data item
    /// </summary>
    public enum StatusDataType
    {
        /// <summary>
        /// String data
        /// </summary>
        String,
        /// <summary>
        /// Signed integer data
        /// </summary>
        Integer,
        /// <summary>
        /// Hexadecimal data
        /// </summary>
        Hexadecimal,
        /// <summary>
        /// Unsigned integer data
        /// </summary>
        UInt,
        /// <summary>
        /// Double precision float data
        /// </summary>
        Double,
        /// <summary>
        /// Boolean data
        /// </summary>
        Boolean,
        /// <summary>
        /// Command exit code
        /// </summary>
        ExitCode
    }

    /// <summary>
    /// The data type of an usage data item
    /// </summary>
    public enum UsageDataType
    {
        /// <summary>
        /// The counter type stores a count value
        /// </summary>
        Counter,

        /// <summary>
        /// The date type stores a date
        /// </summary>
        Date,

        /// <summary>
        /// The timer type stores a duration in seconds
        /// </summary>
        Timer
    }

    /// <summary>
    /// Instrument data monitoring
    /// </summary>
    public interface IInstrumentData
    {
        /// <summary>
        /// Determine if all instrument data has been initialized.
        /// </summary>
        bool IsFullyInitialized { get; }

        /// <summary>
        /// Returns all usage items
        /// </summary>
        /// <returns>UsageDataItem array</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        IReadOnlyCollection<UsageDataItem> GetUsageData();

        /// <summary>
        /// Returns all status items
        /// </summary>
        /// <returns>StatusDataItem array</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        IReadOnlyCollection<StatusDataItem> GetStatusData();

        /// <summary>
        /// Returns an updated usage items list since the specified update index
        /// </summary>
        /// <param name="sinceUpdateIndex">index for this instrument data report since which an update is requested</param>
        /// <returns>InstrumentDataUpdate structure</returns>
        InstrumentDataUpdate<UsageDataItem> GetUsageDataUpdate(long sinceUpdateIndex);

        /// <summary>
        /// Returns an updated status items list since the specified update index
        /// </summary>
        /// <param name="sinceUpdateIndex">index for this instrument data report since which an update is requested</param>
        /// <returns>InstrumentDataUpdate structure</returns>
        InstrumentDataUpdate<StatusDataItem> GetStatusDataUpdate(long sinceUpdateIndex);

        /// <summary>
        /// Returns the instrument disk error log
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        string GetInstrumentErrorLog();

        /// <summary>
        /// Returns the current instrument configuration resource
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        string GetInstrumentConfig();

        /// <summary>
        /// Returns the current instrument usage data
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        string GetInstrumentFormattedUsageData();

        /// <summary>
        /// Returns the current instrument usage history
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        string GetInstrumentFormattedUsageHistory();
    }
}

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem
{
    /// <summary>
    /// Reminder activity possible to add.
    /// </summary>
    public enum ReminderToolType
    {
        /// <summary>
        /// Multiple wash with sanitizing.
        /// </summary>
        DesorbAndSanitize,

        /// <summary>
        /// Muyltiple wash without sanitizing.
        /// </summary>
        Desorb,

        /// <summary>
        /// Unknown tool type, maybe service mode are running a tool by mistake.
        /// </summary>
        Unknown
    }
}

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    /// <summary>
    /// The callback registred from the client application needs to implement this interface to get call backs when notifications are to be displayed or information should be updated.
    /// </summary>
    public interface IMethodRunCallback
    {
        /// <summary>
        /// The callback when burst notification is received
        /// </summary>
        /// <param name="args">MethodBurstNotificationEventArgs</param>
        void OnBurstNotification(Control.Interfaces.EventArgsMethodRun.MethodBurstNotificationEventArgs args);

        /// <summary>
        /// The callback when new data is received and need to be confirmed
        /// </summary>
        /// <param name="args">MethodDataReceivedHandshakeEventArgs</param>
        void OnDataReceivedHandshake(Control.Interfaces.EventArgsMethodRun.MethodDataReceivedHandshakeEventArgs args);

        /// <summary>
        /// The callback method when a Method is started
        /// </summary>
        /// <param name="args">MethodRunStartedEventArgs</param>
        void OnRunStarted(Control.Interfaces.EventArgsMethodRun.MethodRunStartedEventArgs args);

        /// <summary>
        /// The callback method when a Method is ready
        /// </summary>
        /// <param name="args">MethodRunReadyEventArgs</param>
        void OnRunReady(Control.Interfaces.EventArgsMethodRun.MethodRunReadyEventArgs args);

        /// <summary>
        /// The callback method when a Cycle is started
        /// </summary>
        /// <param name="args">MethodCycleStartedEventArgs</param>
        void OnCycleStarted(Control.Interfaces.EventArgsMethodRun.MethodCycleStartedEventArgs args);

        /// <summary>
        /// The callback method when a Cycle has finished
        /// </summary>
        /// <param name="args">MethodCycleReadyEventArgs</param>
        void OnCycleReady(Control.Interfaces.EventArgsMethodRun.MethodCycleReadyEventArgs args);

        /// <summary>
        /// The callback method when a Curve is started
        /// </summary>
        /// <param name="args">MethodCurveStartedEventArgs</param>
        void OnCurveStarted(Control.Interfaces.EventArgsMethodRun.MethodCurveStartedEventArgs args);

        /// <summary>
        /// The callback method when new data is added to a Curve
        /// </summary>
        /// <param name="args">MethodCurveDataAddedEventArgs</param>
        void OnCurveDataAppend(Control.Interfaces.EventArgsMethodRun.MethodCurveDataAddedEventArgs args);

        /// <summary>
        /// The callback method when a Curve is ready
        /// </summary>
        /// <param name="args">MethodCurveReadyEventArgs</param>
        void OnCurveReady(Control.Interfaces.EventArgsMethodRun.MethodCurveReadyEventArgs args);

        /// <summary>
        /// The callback method when an injection is ready
        /// </summary>
        /// <param name="args">MethodInjectionDataEventArgs</param>
        void OnInjectionDataReady(Control.Interfaces.EventArgsMethodRun.MethodInjectionDataEventArgs args);

        /// <summary>
        /// The callback method when data is appended to a curve injection
        /// </summary>
        /// <param name="args">MethodInjectionDataEventArgs</param>
        void OnInjectionDataAdded(Control.Interfaces.EventArgsMethodRun.MethodInjectionDataEventArgs args);

        /// <summary>
        /// The callback method when a curve injection is started
        /// </summary>
        /// <param name="args">MethodInjectionDataEventArgs</param>
        void OnInjectionDataStarted(Control.Interfaces.EventArgsMethodRun.MethodInjectionDataEventArgs args);

        /// <summary>
        /// The callback method when new cycle events are added
        /// </summary>
        /// <param name="args">MethodCycleEventEventArgs</param>
        void OnCycleEventsAdded(Control.Interfaces.EventArgsMethodRun.MethodCycleEventEventArgs args);

        /// <summary>
        /// The callback method when a report point is added
        /// </summary>
        /// <param name="args">MethodReportPointAddedEventArgs</param>
        void OnReportPointAdded(Control.Interfaces.EventArgsMethodRun.MethodReportPointAddedEventArgs args);

        /// <summary>
        /// The callback method when new lines are received to be presented in the protocol tab
        /// </summary>
        /// <param name="lines">All new lines of text</param>
        void OnAppendLines(string lines);

        /// <summary>
        /// The callback method when the method has notification to users
        /// </summary>
        /// <param name="args">MethodNotifiedEventArgs</param>
        void OnMethodNotified(Control.Interfaces.EventArgsMethodRun.MethodNotifiedEventArgs args);

        /// <summary>
        /// The callback method when the method has notification to users
        /// </summary>
        /// <param name="args">MethodStatusMessageEventArgs</param>
        void OnMethodStatusMessage(Control.Interfaces.EventArgsMethodRun.MethodStatusMessageEventArgs args);

        /// <summary>
        /// When an outer part of the tool has been notified
        /// </summary>
        /// <param name="args">ToolReportUpdatedEventArgs</param>
        void OnToolReportUpdated(Control.Interfaces.EventArgsInstrumentActivity.ToolReportUpdatedEventArgs args);

        /// <summary>
        /// Add or remove a message to the user that the instrument is waiting for the optics temperature to stabilize.
        /// </summary>
        /// <param name="isWaiting">True if instrument is waiting false if not.</param>
        void WaitingForStableTemperature(bool isWaiting);
    }
}

namespace Solrato.Platform20.Control.Interfaces.InteractiveRun
{
    /// <summary>
    /// Interactive run content interface.
    /// </summary>
    public interface IInteractiveRunContent
    {
        /// <summary>
        /// Gets or sets a value indicating whether the command sequence context menu event handler has been added.
        /// </summary>
        bool IsCommandSequenceVisible { get; set; }
    }
}

namespace Solrato.Platform20.Control.Interfaces.Mdl
{
    /// <summary>
    /// MDL prerunner interface.
    /// </summary>
    public interface IMdlPrerunner
    {
        /// <summary>
        /// Creates MdlMethodData using session state setup.
        /// </summary>
        /// <param name="mdl">MDL string for method.</param>
        /// <returns>MdlMethodData instance containing prerun result.</returns>
        MdlMethodData Prerun(string mdl);

        /// <summary>
        /// Creates MdlMethodData for specified MDL setup.
        /// </summary>
        /// <param name="mdl">MDL string for method.</param>
        /// <param name="prerunSetup">Setup for prerun.</param>
        /// <returns>MdlMethodData instance containing prerun result.</returns>
        MdlMethodData Prerun(string mdl, MdlPrerunSetup prerunSetup);

        /// <summary>
        /// Make automated changes in the MDL to match something.
        /// </summary>
        /// <param name="mdl">MDL string for method.</param>
        /// <returns>Adjusted MDL string.</returns>
        string AdjustMethod(string mdl);
    }

    /// <summary>
    /// MDL prerunner provider interface.
    /// </summary>
    public interface IMdlPrerunnerProvider
    {
        /// <summary>
        /// Returns this instruments available keys for prerun.
        /// </summary>
        IEnumerable<string> AvailableInstrumentKeys { get; }

        /// <summary>
        /// Returns the prerunner used with the instrument.
        /// </summary>
        /// <param name="instrumentKey">Instrument key for the instrument to get instance of.</param>
        /// <returns>Instrument dependent prerunner.</returns>
        IMdlPrerunner GetMdlPrerunner(string instrumentKey);
    }
}

namespace Solrato.Platform20.Control.Interfaces.Navigation
{
    /// <summary>
    /// The API for visible of the Show Injection Control.
    /// </summary>
    public interface IInjectionControlAvailability
    {
        /// <summary>
        /// Gets or sets a value indicating whether Show Injection Control is shown or not.
        /// </summary>
        bool ShowInjectionControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Show Injection Control is enabled or not.
        /// </summary>
        bool IsShowInjectionControlEnabled { get; set; }
    }

    /// <summary>
    /// Represents and evt er of navigation buttions in the expanded Menu Control.
    /// </summary>
    public interface IMainNavigationControl
    {
        /// <summary>
        /// Starts the Methoods view and shows the create new method dialog.
        /// </summary>
        void ShowMethodsViewNewMethod();

        /// <summary>
        /// Starts the Methoods view and shows the select method to open dialog.
        /// </summary>
        void ShowMethodsViewOpenMethod();

        /// <summary>
        /// Starts the Methoods view and shows the create new method dialog.
        /// </summary>
        /// <param name="methodTemplate">Method template to be used.</param>
        void ShowMethodsViewCreateNewMethod(MethodTemplate methodTemplate);

        /// <summary>
        /// Starts the Instrument Control view.
        /// </summary>
        void ShowInstrumentControlView();

        /// <summary>
        /// Starts the Action History View with the spesified filter.
        /// </summary>
        void ShowActionHistoryViewWithFilter();

        /// <summary>
        /// Starts the Instrument Control view and selects the running item.
        /// </summary>
        void ShowInstrumentControlViewAndSelectRunningItem();

        /// <summary>
        /// Starts the Instrument Control view, adds the spesify tool and selects it.
        /// </summary>
        /// <param name="reminderToolType">Reminder too type to show.</param>
        void ShowInstrumentControlViewAddAndSelectReminderTool(
            Solrato.Platform20.Control.Interfaces.InstrumentActivityAddItem.ReminderToolType reminderToolType);

        /// <summary>
        /// Gets a value indicating if the methods are functionality allowed.
        /// </summary>
        bool IsMethodsFunctionalityAllowed { get; }

        /// <summary>
        /// Opens the method for viewing only.
        /// </summary>
        /// <param name="methodTemplate">The MethodTemplate to open.</param>
        /// <param name="doHighlight">Indicates whether to highlight the curve that was injected during the run.</param>
        void OpenMethod(MethodTemplate methodTemplate, bool doHighlight);
    }
}
