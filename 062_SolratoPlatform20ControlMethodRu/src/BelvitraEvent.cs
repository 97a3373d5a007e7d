using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun
{
  public enum HowToExit
  {
    ExitCommand,
    ExitCycle,
    ExitMethod
  }

  interface IClientEventDispatcher : IUnhandledExceptionDispatcher
  {
    void TerminateWithError(MethodRunExitCode errorCode, Exception exception);
    void TerminateWithError(Solrato.InstrumentCommunication.ExitCode theExitCode);
    void FireDipReady(EventArgs.DipReadyEventArgs argument);
    void FireRunDataAdded(Metadata.MetadataItem metadata);
    void FireRuntimeEstimateUpdate(EventArgs.RuntimeEstimateUpdateEventArgs e);
    void FireSimulatorUpdateChipInfo(EventArgs.SimulatorUpdateChipInfoEventArgs e);
    void FireOrCacheEventFromCycle(EventArgs.CycleBaseEventArgs e);

    void CheckTimeToSend();
    bool TryWaitForAllPendingInstrumentData(int timeoutTime);
  }

  public interface ICommandManager
  {
    FlowSystem.Ifc Ifc { get; }
    Solrato.Platform20.Common.Positioning.RackPositions.MultiNeedle Needles { get; }
    RackHandling.RackTraySetup RackTraysSetup { get; }
    SignalProcessing.SensorgramFilterConfig SensorgramFilter { get; }
    SignalProcessing.SensorgramTimeAlignerConfig SensorgramTimeAligner { get; }
    SignalProcessing.SensorgramDespikerConfig SensorgramDespiker { get; }

    bool IsFinalized { get; }
    bool IsValid { get; }
    IReadOnlyCollection<string> LoadErrors { get; }

    bool FinalizeAndValidateDefinition();
  }

  internal interface ICommandManagerInternals : ICommandManager
  {
    Commands.ChangeTrayCommand ChangeTrayCommand { get; }
    Commands.ReturnTrayCommand ReturnTrayCommand { get; }

    bool TryGetCommand(string commandName, out Commands.CommandDefinitionBase command);
    bool TryGetCurveCommand(string commandName, out Commands.CurveCommandDefinition command);
    bool TryGetRuntimeAndBufferFormula(string formulaName, out RuntimeAndBuffer.CommandFormulas formula);
    IEnumerable<string> GetCommands(Commands.CommandBlockTypes forCommandBlock);
  }
}
namespace Solrato.Platform20.Control.MethodRun.Comp
{
  [System.CodeDom.Compiler.GeneratedCode("WindowsCE-Shared", "1.0")]
  public static class BelvitraEvent
  {
    public const string EVENT_PREFIX = "F";
    public const int EV_TIMESTAMP        = 10;   // time stamp of event, f(int): additional time offset in ms
    public const int EV_DM_MULTI         = 11;   // detection x or y, f(int): ch, f(int): fc no
    public const int EV_DM_SINGLE        = 12;   // detection x or y, f(int): spot no
    public const int EV_TEMPERATURE      = 13;   // temperature, f(float): start temp cels, f(float): end temp cels
    public const int EV_SETTEMP          = 14;   // temp cnt ctrl, f(float): requested temp cels
    public const int EV_TEMP_OFF         = 15;   // temp cnt ctrl, no args
    public const int EV_TEMP_STABLE      = 16;   // internal use
    public const int EV_TEMP_UNSTABLE    = 17;   // internal use
    public const int EV_DATACOLLECTION   = 18;   // data collectring on, f(int): 0 = off, 1=1Hz,2=2Hz ..
    public const int EV_DATAREDUCTION    = 19;   // data collectring, f(int): 0 = off, 1=1Hz,2=5Hz ..
    public const int EV_DATAQUALITY      = 20;   // data quality, f(float): same ch/spot dif corr penalty
    public const int EV_NotUsed          = 21;
    public const int EV_EXITCODE         = 22;   // exit code, f(int): exit code
    public const int EV_ERROR            = 23;   // exit code, f(int): exit code
    public const int EV_ABORTED          = 24;   // user aborted, f(str): cmd (used to trig B/SP/Rp dialog)
    public const int EV_TERMINATED       = 25;   // session terminated, no args
    public const int EV_CONNECTIONLOST   = 26;   // guess what's wrong...
    public const int EV_FLOWPATH         = 27;   // ifc fc name, f(str): fc name, f(int): fc nr
    public const int EV_FLOW             = 28;   // ifc flow, f(float): requested flow rate: ul/min
    public const int EV_START            = 29;   // sample pipette, start
    public const int EV_READY            = 30;   // sample pipette, ready, f(int): needle num
    public const int EV_FLOWFILL_START   = 31;   // filling dead volume, start
    public const int EV_FLOWFILL_READY   = 32;   // filling dead volume, ready
    public const int EV_INJECT_START     = 33;   // sample injection, start
    public const int EV_INJECT_READY     = 34;   // sample injection, ready
    public const int EV_INJECT_STOP      = 35;   // sample injection, stopped
    public const int EV_FRACTION_READY   = 36;   // fractination, ready
    public const int EV_DISSOC_READY     = 37;   // dissociation, ready
    public const int EV_TRANSFER_START   = 38;   // transfer, start
    public const int EV_TRANSFER_READY   = 39;   // transfer, ready
    public const int EV_MIX_START        = 40;   // mix, start
    public const int EV_MIX_READY        = 41;   // mix, ready
    public const int EV_DILUTE_START     = 42;   // dilution, start
    public const int EV_DILUTE_READY     = 43;   // dilution, ready
    public const int EV_LOADLOOP_START   = 44;   // loop loading, start
    public const int EV_LOADLOOP_READY   = 45;   // loop loading, ready
    public const int EV_ACC_VOLUME       = 46;   // accumulate volume, f(float): volume ul
    public const int EV_COMPRESSOR_START = 47;   // compressor on, start
    public const int EV_COMPRESSOR_READY = 48;   // compressor off, ready
    public const int EV_WASHN_START      = 49;   // normal wash, start
    public const int EV_WASHN_READY      = 50;   // normal wash, ready
    public const int EV_WASHR_START      = 51;   // reverse wash, start
    public const int EV_WASHR_READY      = 52;   // reverse wash, ready
    public const int EV_INFO             = 53;   // extra info for evaluation
    public const int EV_WASHI_START      = 54;   // internal wash, start
    public const int EV_WASHI_READY      = 55;   // internal wash, ready
    public const int EV_RECOVER_START    = 56;   // recover, start
    public const int EV_RECOVER_READY    = 57;   // recover, ready
    public const int EV_WASH_START       = 58;   // wash pair, start
    public const int EV_WASH_READY       = 59;   // wash pair, ready
    public const int EV_RACK1            = 60;   // rack pos charge, f(str): rack id1
    public const int EV_RACK2            = 61;   // rack pos charge, f(str): rack id2
    public const int EV_EXTINJ_START     = 62;   // external ligand injection, start
    public const int EV_EXTINJ_STOP      = 63;   // external ligand injection, stop
    public const int EV_EXTINJ_READY     = 64;   // external ligand injection, ready
    public const int EV_IM_EXTERNAL      = 65;   // internal use
    public const int EV_PRESSURE         = 66;   // pressure, f(float): system pressure,
    public const int EV_DETECTION        = 67;   // detection measurement, f(int): rownr, f(str): mon1, f(str): mon2, f(str): speed
    public const int EV_RACKR            = 68;   // internal use
    public const int EV_BIFODIL_START    = 69;   // bifurcated dilution, start
    public const int EV_BIFODIL_READY    = 70;   // bifurcated dilution, ready
    public const int EV_QDILMIX_START    = 71;   // dilution/mix, start
    public const int EV_QDILMIX_READY    = 72;   // dilution/mix, ready
    public const int EV_NotUsed2         = 73;   // internal use
    public const int EV_DETECTIONSPOT    = 74;   // detection measurement, f(int): rownr, f(str): mon1, f(str): mon2, f(str): speed
    public const int Ev_NotUsed3         = 75;   // internal use
    public const int EV_NotUsed4		 = 76;   // internal use
    public const int EV_PREDIP           = 77;   // internal use
    public const int EV_BB_WASH_START    = 78;   // bead bead wash, start
    public const int EV_BB_WASH_READY    = 79;   // bead bead wash, ready
    public const int EV_WASHPOS_START    = 80;   // wash position, start
    public const int EV_WASHPOS_READY    = 81;   // wash position, ready
    public const int EV_DEBUG            = 82;   // for debugging, f(str): string
    public const int EV_POSTDIP          = 83;   // intenal use
    public const int EV_INJID            = 84;   // not used in this version
    public const int EV_RACKTEMP         = 85;   // internal use
    public const int EV_STATUSMSG        = 86;   // new command text
    public const int EV_DEGASSER_ON      = 87;   // degasser on, no args
    public const int EV_DEGASSER_OFF     = 88;   // degasser off, no args
    public const int EV_DEGASSER_ERROR   = 89;   // degasser error, no args
    public const int EV_IFC_DEGASSER_ON  = 90;   // ifc degasser on, no args
    public const int EV_IFC_DEGASSER_OFF = 91;   // ifc degasser off, no args
    public const int EV_IFC_DEGASSER_ERROR = 92; // ifc degasser error, no args
    public const int EV_USE_BUFFER       = 93; // buffer used, f(int): uL is buffer used in procedure, f(str): buffer name
    public const int EV_RACKTEMP_ACTUAL  = 94; // rack temperature, f(float): actual temp cels
    public const int EV_IFTHEN           = 95; // IFTHEN executed, no args
    public const int EV_AIMFOR_PRECONC_TOOLOW = 96; //preconc check error, f(1): measured feed rate, f(2) target uL
    public const int EV_AIMFOR_PRECONC_TOOHIGH= 97; //preconc check error, f(1): measured feed rate, f(2) target uL
    public const int EV_AIMFOR_PRECONC_VALID  = 98; //preconc check success, no args
    public const int EV_AIMFOR_REACHED        = 99; //level indicates success: ESTIM done or FIT level reached
    public const int EV_AIMFOR_OUTOFLIGAND   = 100; //level indicates success up until sample volume was about to run out
    public const int EV_AIMFOR_MAXNOPULSES   = 101; //level indicates success up until max no of pulses reached
    public const int EV_AIMFOR_RESPONSEDECREASE = 102; //level indicates partial success: could not reach FIT due to early response decrease, - or response increase
    public const int EV_AIMFOR_VOLUMETOOLOW     = 103; //level indicates partial success: could not reach FIT due to low sample volume onLigand not enough to fit full distance
    public const int EV_WARNING = 104; // current warning f(int): warning nr, f(int): warning level
    public const int EV_INCUBATION_START = 105; // incubation start
    public const int EV_INCUBATION_READY = 106; // incubation ready
    public const int EV_SEQ_INJ_START = 107; //sequential injection start
    public const int EV_SEQ_INJ_READY = 108; //sequential injection ready
    public const int EV_POS_MOVEMENT  = 109; // the positioning system is moved, f(str): rack position name f(int): 1 = positioning started, 2 = positioning ready,
    public const int EV_VACUUMUNIT_ON      = 110; // vacuumunit on, no args
    public const int EV_VACUUMUNIT_OFF     = 111; // vacuumunit off, no args
    public const int EV_VACUUMUNIT_ERROR   = 112; // vacuumunit error, no args
    public const int EV_TRAY_POSITION      = 114; //hotel tray position, f(int): tray number
    public const int EV_INJ_DISCONTINUE    = 115; // interrupted sample injection, f(str): user input info
    public const int EV_HOTELDOOR_OPEN	   = 116; // hotel door opens
    public const int EV_HOTELDOOR_CLOSE    = 117; // hotel door closes
    public const int EV_HOTELDOOR_WASOPEN  = 118; // hotel door was open when instrument tries to open it
    public const int EV_TRAYSWAP_PAUSE     = 119; // hotel tray change temporarily suspended to allow other process to continue
    public const int EV_WASHPOS_BUFFER_START   = 120; //wash bead on position outlet, start
    public const int EV_WASHPOS_BUFFER_READY   = 121; //wash bead on position outlet, ready
    public const int EV_INJECT_PAUSE   = 122; // sample injection, paused
    public const int EV_INJECT_RESUME  = 123; // sample injection, resumed
    public const int EV_COMMAND_NAME    = 124; // command text
    public const int EV_INJ_AUTODISCONTINUE = 125; // interrupted sample injection, f(str): user input info
    public const int EV_TRAY_UNLOADED = 126; // tray unloaded in instrument hotel
    public const int EV_DISSOC_STOP = 127; // Dissoc command stopped
    public const int EV_CYCLE_STARTED = 128; // Informative event
    public const int EV_AMBIENT_TEMP      = 129;   // ambient temperature, f(float): ambient temperature in Celsius degrees
    public const int EV_INTERACTIVE_RUN_AUTO_STOP = 130; // interactive run was stopped, because of auto stop limit
    public const int EV_IAE_TRANSFER_START   = 131;   // transfer to needle pipette, start
    public const int EV_IAE_TRANSFER_READY   = 132;   // transfer to needle pipette, ready
    public const int EV_IAE_WASHPOS_START    = 133;   // needle pipette wash, start
    public const int EV_IAE_WASHPOS_READY    = 134;   // needle pipette wash, ready
    public const int EV_IAE_INCUBATION_START = 135;   // needle pipette incubation, start
    public const int EV_IAE_INCUBATION_READY = 136;   // needle pipette incubation, ready
    public const int EV_IAE_DEPOSITION_START = 137;   // needle pipette deposition, start
    public const int EV_IAE_DEPOSITION_READY = 138;   // needle pipette deposition, ready
  }

}
