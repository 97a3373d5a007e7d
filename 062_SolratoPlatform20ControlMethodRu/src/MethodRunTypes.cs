/*
 * Public contracts and enums for running methods. IMethodHotelHandler covers tray handling in the
 * instrument hotel for a run. IMethodRunManager is the client-facing manager: it creates or loads
 * an MdlMethod, starts, stops or aborts it, and reports cycles, curves, callbacks and the run
 * through events. MethodRunExitCode lists exit codes, most with EnumDescription text. The smaller
 * enums name trace state, run state, warning flags and AProg time adjustment.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Solrato.Platform20.Control.MethodRun
{
  /// <summary>
  /// ChangeTray, UnloadTray and RecoverJammedTrayWhenNeeded report their outcome as an instrument
  /// ExitCode, not as a MethodRunExitCode.
  /// </summary>
  public interface IMethodHotelHandler
  {
    bool IsEnabled { get; }
    bool IsTrayLoaded { get; }
    int LoadedTrayPosition { get; }

    void PrepareForNewRun(IEnumerable<ILoadTray> usedTrays);
    void FinishRun();

    /// <summary>
    /// trayPosition, rack1 and rack2 correspond to the ShelfPosistion, Rack1Name and Rack2Name
    /// members of the ILoadTray entries passed to PrepareForNewRun.
    /// </summary>
    Solrato.InstrumentCommunication.ExitCode ChangeTray(int trayPosition, bool allowStandby, string rack1, string rack2);
    Solrato.InstrumentCommunication.ExitCode UnloadTray(bool allowStandby);

    Solrato.InstrumentCommunication.ExitCode RecoverJammedTrayWhenNeeded();
    HotelCycleEventData GetCycleStartCycleEventData();
    void ResetCycleEventData();
  }

  /// <summary>
  /// A method is created with CreateMethod or loaded from a TextReader or file name, each load
  /// taking an InitialPrerunState. Start then runs it together with an opaque client object, and
  /// Abort or Stop end it. Progress arrives through the events below.
  /// </summary>
  public interface IMethodRunManager
  {
    Solrato.InstrumentCommunication.InstrumentAddress InstrumentAddress { get; }
    /// <summary>
    /// Has a setter, unlike InstrumentAddress, so a client can replace the rack manager through
    /// this interface.
    /// </summary>
    RackManager RackManager { get; set; }

    bool IsConnectedToInstrument();

    #region Events

    /// <summary>
    /// Within this namespace EventArgs names the MethodRun.EventArgs namespace, so these event
    /// types come from there rather than from System.EventArgs.
    /// </summary>
    event EventHandler<EventArgs.CycleStartedEventArgs> CycleStarted;
    event EventHandler<EventArgs.CycleReadyEventArgs> CycleReady;
    event EventHandler<EventArgs.CycleEventAddedEventArgs> CycleEventAdded;

    event EventHandler<EventArgs.CurveStartedEventArgs> CurveStarted;
    event EventHandler<EventArgs.CurveReadyEventArgs> CurveReady;
    event EventHandler<EventArgs.CurveDataAddedEventArgs> CurveDataAdded;

    event EventHandler<EventArgs.CurveDipWarningsReadyEventArgs> CurveDipWarningsReady;
    event EventHandler<EventArgs.CurveTimeCorrectionsReadyEventArgs> CurveTimeCorrectionsReady;
    event EventHandler<EventArgs.ReportPointAddedEventArgs> ReportPointAdded;
    event EventHandler<EventArgs.CurveInjectionDataEventArgs> CurveInjectionStarted;
    event EventHandler<EventArgs.CurveInjectionDataEventArgs> CurveInjectionReady;
    event EventHandler<EventArgs.CurveInjectionDataEventArgs> CurveInjectionDataAdded;

    event EventHandler<EventArgs.CallbackStartedEventArgs> CallbackStarted;

    event EventHandler<EventArgs.RunStartedEventArgs> RunStarted;
    event EventHandler<EventArgs.RunDataEventArgs> RunDataAdded;
    event EventHandler<EventArgs.NotifiedEventArgs> Notified;
    event EventHandler<EventArgs.StatusMessageEventArgs> StatusMessage;
    event EventHandler<EventArgs.SimulatorUpdateChipInfoEventArgs> SimulatorUpdateChipInfo;
    event EventHandler<EventArgs.RunReadyEventArgs> RunReady;

    /// <summary>
    /// Unlike the other events, this one uses the standard System.UnhandledExceptionEventArgs.
    /// </summary>
    event EventHandler<System.UnhandledExceptionEventArgs> UnhandledException;
    #endregion

    MdlMethod CreateMethod();
    MdlMethod LoadMethod(TextReader methodTextReader, InitialPrerunState initialPrerunState);
    MdlMethod LoadMethod(string fileName, InitialPrerunState initialPrerunState);

    void Initialize();

    void Start(MdlMethod method, object clientMethodData);
    void Abort();
    void Stop();
    /// <summary>
    /// Declared as a plain member; the interface does not derive from IDisposable, so a using
    /// statement on an IMethodRunManager variable does not compile, and callers must call it
    /// themselves.
    /// </summary>
    void Dispose();
  }

  /// <summary>
  /// Only some members have explicit values, and every other member is one more than the member
  /// before it. Inserting or reordering members therefore changes the number of every later
  /// implicit member.
  /// </summary>
  [Serializable]
  public enum MethodRunExitCode
  {
    /// <summary>
    /// Value 0, the default of an unassigned MethodRunExitCode, with no description text.
    /// </summary>
    None,
    [EnumDescription("Exit command execution finished: The IamPrep section is missing")]
    IamPrepIsMissing,
    [EnumDescription("Exit command execution finished: The MethPrep section is missing")]
    MethPrepIsMissing,
    [EnumDescription("Exit command execution finished: The IamEnd section is missing")]
    IamEndIsMissing,
    [EnumDescription("Exit command execution finished: The MethEnd section is missing")]
    MethEndIsMissing,
    [EnumDescription("Exit command execution finished: One of the parameters does not have a value")]
    MissingParameterValue,
    [EnumDescription("Exit command execution finished: The MethInit section is missing")]
    MethInitIsMissing,
    [EnumDescription("Exit command execution finished: The instrument failed to initialize the method")]
    MethInitInitFailed,
    [EnumDescription("(Pump terminated)")]
    EvPumpTerminated,
    [EnumDescription("(MethStatus terminated)")]
    MethStatusTerminated,
    [EnumDescription("Exit command execution finished: The evaluation point for this command has no value ")]
    RPointLocationError,
    [EnumDescription("Exit command execution finished: The evaluation point for this command has no value")]
    RPointCalculationError,
    [EnumDescription("Exit command execution finished: There was no IFC defined")]
    MissingIfcDefinition,
    [EnumDescription("Runtime exception occurred while running the method")]
    RuntimeException,
    [EnumDescription("Error parsing detection parameters")]
    DetectionCommandFailedToMapDiodeRow,
    /// <summary>
    /// The explicit 16 leaves 15 unused, and the next four members follow as 17 to 20.
    /// </summary>
    [EnumDescription("Failed to parse command 'RpOfs'")]
    RpOfsCommandParseFailure = 16,
    [EnumDescription("Failed to parse command 'RpOfsVol', invalid volume parameter")]
    RpOfsVolVolumeParseFailure,
    [EnumDescription("Failed to parse command 'RpOfsVol', invalid flow parameter")]
    RpOfsVolFlowParseFailure,
    [EnumDescription("Failed to parse command 'ModeDeltaTime', invalid parameter")]
    ModeDeltaTimeParseFailure,
    [EnumDescription("Failed to parse command 'ModeFilterTime', invalid parameter")]
    ModeFilterTimeParseFailure,
    /// <summary>
    /// The explicit 22 leaves 21 unused, and SensorgramFilterRequiresMin10Hz follows as 23.
    /// </summary>
    [EnumDescription("Lost synchronization with instrument (timeout), respond to message missing")]
    InstrumentSyncTimeout = 22,
    [EnumDescription("Sensorgram filter requires a minimum data acquisition rate of 10 Hz for correct function")]
    SensorgramFilterRequiresMin10Hz,
    /// <summary>
    /// The explicit 25 leaves 24 unused, and the timeouts that follow run up to
    /// TimeoutWaitingForRunFinish at 30.
    /// </summary>
    [EnumDescription("Timeout waiting for Instrument method start")]
    Wait4InstrumentStartCommandTimeout = 25,
    [EnumDescription("Timeout waiting for instrument to respond with dip data")]
    TimeoutWaitingForDips,
    [EnumDescription("Timeout waiting for instrument to finish executing one or more async callback methods")]
    TimeoutWaitingForCallback,
    [EnumDescription("Timeout waiting for method processing of ACHAN and spot instrument data to finish")]
    TimeoutAProgDataProcessing,
    [EnumDescription("Timeout waiting for instrument to finalize curve settling information")]
    TimeoutWaitingForProgFinalize,
    [EnumDescription("Timeout waiting for instrument to finish run")]
    TimeoutWaitingForRunFinish,

    /// <summary>
    /// The implicit count continues here: the Custom and AProg section codes take 31 to 36.
    /// </summary>
    [EnumDescription("Exit command execution finished: The CustomMethPrep section is missing")]
    CustomMethPrepIsMissing,
    [EnumDescription("Exit command execution finished: The CustomMethEnd section is missing")]
    CustomMethEndIsMissing,
    [EnumDescription("Exit command execution finished: The AProgPrep section is missing")]
    AProgPrepIsMissing,
    [EnumDescription("Exit command execution finished: The AProgEnd section is missing")]
    AProgEndIsMissing,
    [EnumDescription("Exit command execution finished: The CustomAProgPrep section is missing")]
    CustomAProgPrepIsMissing,
    [EnumDescription("Exit command execution finished: The CustomAProgEnd section is missing")]
    CustomAProgEndIsMissing,
    /// <summary>
    /// The hotel tray codes take 37 to 39.
    /// </summary>
    [EnumDescription("Multiple trays in the same hotel location position are not supported")]
    HotelPositionWithMoreThanOneTray,
    [EnumDescription("Tray hotel positioning can only contain valid data, no variables i.e.")]
    IncompleteHotelTrayPositioning,
    [EnumDescription("Tray hotel positioning is subject to variables that have not been defined, refer to UTIL command for hotel definition")]
    HotelTrayPositionVariableSetupMissing,

    /// <summary>
    /// The curve data codes take 40 to 43.
    /// </summary>
    [EnumDescription("Failed to parse detection sweep M-Rows from detection controller response")]
    FailedToParseDetectionSweepMRows,
    [EnumDescription("One or more values obtained from a detection curve command was unparsable and are considered defect")]
    BadNumbersInCurveData,
    [EnumDescription("Empty data values, cannot parse")]
    CurveDataSyntaxError,
    [EnumDescription("Failed to handle of curve data due to an internal error")]
    FailedToHandleCurveData,

    /// <summary>
    /// The raw sensorgram codes take 44 to 46.
    /// </summary>
    [EnumDescription("Raw sensorgram cannot be uploaded, as it (requested post start) was not handled before raw sensorgram upload could continue")]
    RawSensorgramAlignedStartedTwice,
    [EnumDescription("Raw sensorgram cannot be uploaded, as it was not handled before the raw sensorgram upload continued")]
    RawSensorgramStartedTwice,
    [EnumDescription("Raw sensorgram cannot be uploaded, as it was requested and sensor gram timing alignment has not been enabled")]
    RawSensorgramAlignedWithoutAlignmentEnabled,

    /// <summary>
    /// These three codes take 47 to 49.
    /// </summary>
    [EnumDescription("Failed to finish run, one or more tasks could not complete in due time")]
    FinishCycleFailure,
    [EnumDescription("Failed to finish usage time measurement in instrument")]
    FailedToFinishUsageTimeMeasurementInInstrument,
    [EnumDescription("Internal error, method hotel handler is disabled")]
    MethodHotelHandlerIsDisabled,
    /// <summary>
    /// The simulated sensorgram codes take 50 to 55.
    /// </summary>
    [EnumDescription("Simulated Sensorgram cannot be calculated as the rack position name is unsupported")]
    SimulatedSensorgramUnsupportedRackPositionName,
    [EnumDescription("Simulated Sensorgram cannot be calculated as the ligand channel number is bad, outside range")]
    SimulatedSensorgramBadLigandChannel,
    [EnumDescription("Simulated Sensorgram cannot be calculated as the ligand flow cell number is bad, outside range")]
    SimulatedSensorgramBadLigandFlowCell,
    [EnumDescription("Simulated Sensorgram cannot be calculated as the ligand metadata type is unknown")]
    SimulatedSensorgramBadLigandMetadataType,
    [EnumDescription("Simulated Sensorgram cannot be calculated as the metadata type is unknown")]
    SimulatedSensorgramBadMetadataType,
    [EnumDescription("Simulated Sensorgram cannot be calculated as the analyte dat table name is unknown")]
    SimulatedSensorgramBadAnalyteDataName,

    /// <summary>
    /// The upload and initialization codes take 56 to 60, and FailedToParseHotelShelfCount follows
    /// as 61.
    /// </summary>
    [EnumDescription("Error reading temporary file after uploading to the instrument")]
    UploadFileExceptionReadingTempFile,
    [EnumDescription("Applied time correction is outside the acceptable range of +-100 ms")]
    TimeCorrectionOutsideAcceptableLimitsDetected,
    [EnumDescription("File Upload module busy uploading another file")]
    FileUploadIsBusy,
    [EnumDescription("File Upload unknown response after uploading this file")]
    ReadFileAfterUploadFailed,
    [EnumDescription("Failed to initialize the method, the new communication system failed to provide an instrument address")]
    MethInitInitFailedNoAddress,

    // Method Hotel handling
    [EnumDescription("Failed to parse HOTEL [shelfCountResponse] response")]
    FailedToParseHotelShelfCount,

    /// <summary>
    /// The IFC, dip header, instrument info and volume offset codes run from 62 up to
    /// VolumeOffsetBadFlowPath at 77.
    /// </summary>
    [EnumDescription("Invalid IFC DeadVolume definition, the IfcType is not applicable")]
    InvalidIfcDeadVolumeDefinition,
    [EnumDescription("Invalid dip header parameter, the received diode row is not a positive integer")]
    InvalidDipHeaderMissingDiodeRow,
    [EnumDescription("Invalid dip header parameter, the received channel is not a positive integer")]
    InvalidDipHeaderBadChannel,
    [EnumDescription("Invalid dip header parameter, the received flow cell is not a positive integer")]
    InvalidDipHeaderBadFlowCell,
    [EnumDescription("Invalid dip header parameter, the received time in cycle is not a valid unsigned integer")]
    InvalidDipHeaderBadTimeInCycle,
    [EnumDescription("Received dip data from instrument without receiving Read Dip Header command prior")]
    DipDataReceivedWithoutReadDipHeader,
    [EnumDescription("Received Read Dip Header with an invalid number of parameters, exactly two argument are expected")]
    ReadDipHeaderInvalidNumberOfArgs,
    [EnumDescription("Received Read Dip Header with an unknown dip time correction mode, valid modes are none, ecell, ifc and ecellifc")]
    ReadDipHeaderInvalidCorrectionMode,
    [EnumDescription("Received InstrumentInfo with corrupted string table id")]
    InvalidInstrumentStringTableId,
    [EnumDescription("Received InstrumentInfo with invalid IFC channel count")]
    InvalidIfcChannelCount,
    [EnumDescription("Received InstrumentInfo with invalid IFC flow cell count")]
    InvalidIfcFlowCellCount,
    [EnumDescription("Received InstrumentInfo with invalid IFC spot count")]
    InvalidIfcSpotCount,
    [EnumDescription("Received InstrumentInfo with an invalid detector map, channel is invalid")]
    InvalidDetectorMapChannel,
    [EnumDescription("Received InstrumentInfo with an invalid detector map, flow cell is invalid")]
    InvalidDetectorMapFlowCell,
    [EnumDescription("Received ECellInfo with a flow path that does not exist, flow cell not found")]
    VolumeOffsetFcNotFound,
    [EnumDescription("Received ECellInfo with an invalid flow path")]
    VolumeOffsetBadFlowPath,

    // Dynamic Methods
    CanOnlyAddCommandWhenCallbackIsActive,
    /// <summary>
    /// From here on no member carries an EnumDescription. CanOnlyAddCommandWhenCallbackIsActive is
    /// 78 and MissingReplayBlock is 79.
    /// </summary>
    MissingReplayBlock,

    // Supporting starting commands from callback
    CallbackMdlCommandsAlreadyRunning,
    /// <summary>
    /// This value is 81. The callback group runs from CallbackMdlCommandsAlreadyRunning at 80 to
    /// CallbackInvalidHowToExit at 94.
    /// </summary>
    CallbackMdlCommandsAsyncAlreadyRunning,
    PrerunErrorsInMdlStartedFromCallback,
    CallbackReplayThreadBusy,
    ReplayBlockRunNotSupported,
    ReplayBlockFailed,
    ExceptionWhileProcessingInstrumentWorkRequest,
    InstrumentWorkRequestFailure,
    CallbackAppendMainMdlCommandsAlreadyPending,
    CallbackAppendMainMdlCommandsPrerunError,
    CallbackEstimateRuntimePrerunError,
    ErrorInMdlStartedFromCallback,
    CallbackErrorExitInvalidCommandId,
    CallbackExitCycleFromMain,
    CallbackInvalidHowToExit,

    /// <summary>
    /// These two codes take 95 and 96, well after the other Mode parse codes at 19 and 20.
    /// </summary>
    ModeDelayTimeParseFailure,
    ModeAlignmentDelayTimeParseFailure,

    /// <summary>
    /// The IFC definition codes take 97 to 102.
    /// </summary>
    MissingIfcType,
    MissingIfcManufactureCode,
    MissingInstrumentIfcDefinition,
    MissingIfcChannelFlowCellDefinition,
    MissingIfcFlowCellDefinition,
    MissingIfcChannelDefinition,
    /// <summary>
    /// The explicit 112 leaves 103 to 111 unused, so a member added after
    /// MissingIfcChannelDefinition would take 103 without a clash.
    /// </summary>
    InstrumentError = 112,
    /// <summary>
    /// A member added after this one without a value would become 1000.
    /// </summary>
    UnhandledExceptionsDuringRun = 999,
  }

  /// <summary>
  /// Implicit values 0 to 3 in declared order, with NotStarted as 0.
  /// </summary>
  public enum MethodTraceState
  {
    NotStarted,
    RunningInBackground,
    Running,
    Completed
  }

  /// <summary>
  /// Running is 0, so a default-initialized RunState reads as Running.
  /// </summary>
  public enum RunState
  {
    Running,
    ExitAfterNextCycle,
    Aborting,
    Error
  }

  /// <summary>
  /// Each member is one bit: AirInCycle 1, AirInNeighbor 2, AirInSensorgram 4 and UnstableTemp 16,
  /// with no member using 8. AirInCycle | UnstableTemp is 17, and (w &amp; UnstableTemp) != 0 tests
  /// the temperature bit alone.
  /// </summary>
  [Flags]
  public enum MethodRunWarnings
  {
    None = 0,
    AirInCycle = 1 << 0,
    AirInNeighbor = 1 << 1,
    AirInSensorgram = 1 << 2,
    UnstableTemp = 1 << 4
  }

  /// <summary>
  /// None is 0 and is therefore also the default value.
  /// </summary>
  public enum AProgTimeAdjustment
  {
    None,
    Seconds,
    HHMMSS
  }
}
