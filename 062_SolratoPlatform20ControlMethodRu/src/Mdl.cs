/*
 * Gathers the fixed keywords, command texts, file names, placeholders and metadata values used by
 * the method-run code, along with two small text helpers and an error-message type. Mdl keeps no
 * instance state: it holds constants, two static fields and two static methods. Callers build full
 * command lines from its prefixes, flags and format strings by concatenation or String.Format.
 * MdlErrorMessage holds a line number, a zero-based character index and a text. It can be filled
 * from a StringParser's current position, and it prints itself as a location-prefixed line in
 * which an index of -1 drops the column.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.MethodRun
{
	/// <summary>	Container for static MDL constant strings. </summary>
	internal class Mdl
	{
		/// <summary>
		/// Doubles every percent sign and leaves all other characters alone, so "50% B" becomes
		/// "50%% B" and an existing "%%" becomes "%%%%". Percent signs also open the placeholders
		/// found in this class's own texts, such as SProgSequenceFile,
		/// TrayPositionVariableNameFormat and EndOfDataMarker.
		/// </summary>
		public static string QuoteSpecialSequenceCharaters(string text)
		{
			StringBuilder sb = new StringBuilder(text);
			sb.Replace("%", "%%");
			return sb.ToString();
		}

		#region MDL base sections and commands
		/// <summary>
		/// Some constants share a value. End and CommentBlockEnd are both "END", and RackNone,
		/// DefaultInjectType, StepPurposeNone, InjectionPurpose_None and InjectType_None are all
		/// "None". A plain string comparison therefore cannot tell which of them a value came from.
		/// </summary>
		internal const String Define = "DEFINE";
		internal const String End = "END";
		internal const String Main = "MAIN";
		internal const String SProg = "SPROG";
		internal const String AProg = "APROG";
		internal const String Positions = "POSITIONS";
		internal const String PositionsPositionColumn = "POSITION";
		internal const String PositionsNullDataValue = "<null>";
		internal const string PositionsNumericNullDataValue = "#NA";
		internal const String Trays = "TRAYS";
		internal const String CallBackCommandsBlock = "CALLBACK-COMMANDS";
		internal const String AppendMain = "APPENDMAIN";
		internal const String Loop = "LOOP";
		internal const String Param = "PARAM";
		internal const String Curve = "CURVE";
		internal const String Mode = "MODE";
		internal const String Options = "OPTIONS";
		internal const String Detection = "DETECTION";
		internal const String RPoint = "RPOINT";
		internal const String InjectType = "INJECTTYPE";
		internal const String ShowCommandName = "SHOWCOMMANDNAME";
		internal const String HideCommandName = "HIDECOMMANDNAME";
		internal const String RunData = "RUNDATA";
		internal const String CycleData = "CYCLEDATA";
		internal const string CurveData = "CURVEDATA";
		internal const string InjectionData = "INJECTIONDATA";
		internal const String Notify = "NOTIFY";
		internal const String StatusMsg = "STATUSMSG";
		internal const String CallBack = "CALLBACK";
		internal const String Shell = "SHELL";
		/// <summary>
		/// Unlike the upper-case keywords around it, this value is mixed case, so any
		/// case-sensitive match must use exactly "ReadDip".
		/// </summary>
		internal const String ReadDip = "ReadDip";
		internal const String RpOfs = "RPOFS";
		internal const String RpOfsVol = "RPOFSVOL";
		internal const String RpWait = "RPWAIT";
		internal const String Flow = "FLOW";
		internal const string RefreshRun = "REFRESHRUN";
		internal const String Wait4Temp = "WAIT4TEMP";
		internal const String DockChip = "DOCKCHIP";
		internal const String NewIfc = "NEWIFC";
		internal const String Buffer = "BUFFER";
		internal const String Simulate = "SIMULATE";
		#endregion
		#region Position data constants
		internal const String Temp = "Temp";
		internal const String RackNone = "None";

		internal const String DefaultBufferName = "Buffer";
		internal const String DefaultWaterName = "Water";
		internal const String DefaultReagentName = "Reagent in position S1";
		#endregion
		#region Comment constants
		internal const String CommentBlockPrefix = "#COMMENT";
		internal const String CommentBlockBegin = "BEGIN";
		internal const String CommentBlockEnd = "END";
		#endregion
		#region Meta data constants
		internal const String StringMetaDataSuffix = "$";
		internal const String NumberMetaDataSuffix = "#";
		internal const string DefaultInjectType = "None";

		internal const string ClientIdVariableName = "$(CLIENTID)";
		/// <summary>
		/// Starts with a space so it can be appended straight after a command and its arguments
		/// without adding a separator.
		/// </summary>
		internal const string SignalGoAheadInstrumentCommandFlag = " -s";
		#endregion
		#region Formulas and formula parameters
		internal const String FormulaNameWait4Temp = "Wait4Temp";
		internal const String FormulaNameAProg = "AProg";
		internal const String FormulaNameMainStart = "MethPrep";
		internal const String FormulaNameMainEnd = "MethEnd";
		#endregion
		#region Cycle data constants
		internal const String CycleMetaDataKeyStepName = "StepName";
		internal const String CycleMetaDataKeyStepPurpose = "StepPurpose";
		internal const string CycleMetaDataKeyIsLocked = "IsLocked";

		internal const string StepPurposeNone = "None";
		internal const string StepPurposeStartup = "Startup";
		internal const string StepPurposeAnalysis = "Analysis";
		internal const string StepPurposeSolventCorrection = "SolventCorrection";
		internal const string StepPurposeRmaxControl = "RmaxControl";
		internal const string StepPurposeConditioning = "Conditioning";
		internal const string StepPurposeGeneral = "General";
		internal const string StepPurposeImmobilization = "Immobilization";
		internal const string StepPurposeCalibration = "Calibration";
		internal const string StepPurposeChannelNormalization = "ChannelNormalization";
		#endregion
		#region Run data constants
		internal const string RunMetaDataRunningBuffer = "RunningBuffer";
		#endregion

		#region Concentration unit data constants
		internal const string ConcUnit_M = "M";
		internal const string ConcUnit_uM = "uM";
		internal const string ConcUnit_ug_per_ml = "ug/ml";
		internal const string ConcUnit_g_per_l = "g/l";
		internal const string ConcUnit_ng_per_ml = "ng/ml";
		internal const string ConcUnit_mM = "mM";
		internal const string ConcUnit_nM = "nM";
		internal const string ConcUnit_mg_per_ml = "mg/ml";
		internal const string ConcUnit_pM = "pM";
		internal const string ConcUnit_pg_per_ml = "pg/ml";
		internal const string ConcUnit_Unit = "Unit";
		internal const string ConcUnit_Percent = "Percent";
		internal const string ConcUnit_vp_per_ml = "vp/ml";
		internal const string ConcUnit_cells_per_ml = "cells/ml";
		#endregion

		#region Curve commands meta data
		internal const string CurveMetaDataIsUsed = "IsUsed";

		/// <summary>
		/// These are the texts that bool.ToString() produces, so a flag written with ToString()
		/// compares equal to them with an ordinal comparison.
		/// </summary>
		internal const string BooleanValueTrue = "True";
		internal const string BooleanValueFalse = "False";
		#endregion

		#region Injection commands meta data
		internal const string InjectionMetaDataDilution = "Dilution";
		internal const string InjectionMetaDataConc = "Conc";
		internal const string InjectionMetaDataContactTime = "ContactTime";
		internal const string InjectionMetaDataDepositionVolume = "DepositionVolume";
		internal const string InjectionMetaDataDissTime = "DissTime";
		internal const string InjectionMetaDataMixFraction = "MixFraction";
		internal const string InjectionMetaDataMixSolution = "MixSolution";
		internal const string InjectionMetaDataMW = "MW";
		internal const string InjectionMetaDataPlateId = "PlateId";
		internal const string InjectionMetaDataControlType = "ControlType";
		internal const string InjectionMetaDataSoltion = "Solution";
		internal const string InjectionMetaDataConcUnit = "ConcUnit";

		internal const string InjectionPurpose_None = "None";
		internal const string InjectionPurpose_PositiveControl = "PositiveControl";
		internal const string InjectionPurpose_NegativeControl = "NegativeControl";
		internal const string InjectionPurpose_BlankControl = "BlankControl";

		internal const string InjectType_None = "None";
		internal const string InjectType_Capture = "Capture";
		internal const string InjectType_Analyte = "Analyte";
		internal const string InjectType_Enhancement = "Enhancement";
		internal const string InjectType_Regeneration = "Regeneration";
		internal const string InjectType_SingleCycleKinetics = "SingleCycleKinetics";
		internal const string InjectType_SolventCorrectionClassic = "SolventCorrectionClassic";
		internal const string InjectType_SolventCorrectionStepwise = "SolventCorrectionStepwise";
		internal const string InjectType_Dual = "Dual";
		internal const string InjectType_Aba = "Aba";
		internal const string InjectType_Wash = "Wash";
		internal const string InjectType_CarryOverControl = "CarryoverControl";
		internal const string InjectType_General = "General";
		internal const string InjectType_Ligand = "Ligand";
		internal const string InjectType_Poly = "Poly";
		internal const string InjectType_InjectAndElute = "InjectAndElute";
		internal const string InjectType_IaE_Transfer = "IaE_Transfer";
		internal const string InjectType_IaE_Wash = "IaE_Wash";
		internal const string InjectType_IaE_Incubate = "IaE_Incubate";
		internal const string InjectType_IaE_Deposit = "IaE_Deposit";
		#endregion

		#region Simulate meta data
		internal const string Simulate_PreConc = "PreConc";
		internal const string Simulate_PreConcEnd = "PreConcEnd";
		internal const string Simulate_AimFor = "AimFor";
		internal const string Simulate_AimForEnd = "AimForEnd";
		internal static string Simulate_Reset = "Reset";
		#endregion

		#region Other MDL constants
		internal const int MaxMetaDataTextLength = 50;

		#region Instrument command constants
		// Commands for quering contents of sequence command
		internal const String SequenceFormatString = "sequence -q {0}";
		// General sequence commands
		internal const String EchoCommand = "Echo ";
		// Commands for flow part maintenance and prepatations
		internal const String FlowPartCommand = "flowpart ";

		/// <summary>
		/// Like EchoCommand and FlowPartCommand, this ends in a space so an argument can be
		/// concatenated directly. FlowPartDetectionOption instead begins with a space so it can
		/// follow that argument, giving "flowpart &lt;arg&gt; -c".
		/// </summary>
		internal const String RawDataCommand = "Rawdata ";
		internal const String FlowPartDetectionOption = " -c";
		// Demi Simulator
		internal const string SensorgramCommandName = "SWEEP";
		/// <summary>
		/// The clear, clear-rack and load command names below are this name followed by a space and
		/// a further word or flag, so a change here must be made in all four.
		/// </summary>
		internal const string SimulatorSetSensorgramParametersCommandName = "SimSensorgram";
		internal const string SimulatorClearAnalyteDataCommandName = "SimSensorgram Clear";
		internal const string SimulatorClearPositionBasedAnalyteDataCommandName = "SimSensorgram ClearRackData";
		internal const string SimulatorLoadAnalyteDataCommandName = "SimSensorgram -l";
		// Reference Subtraction
		internal const string ReferenceSubtractionCommandName = "ReferenceSubtraction";
		// Raw Sensorgram
		internal const string RawSensorgramCommandName = "RawSensorgram";
		/// <summary>
		/// This starts with "Curve:" while CurveCommandSectionPrefix is "CURVE:". The two agree
		/// only where section names are compared without regard to case.
		/// </summary>
		internal const string RawSensorgramCommandSectionName = "Curve:RawSensorgram";
		// Time line reference
		internal const string TimelineReferenceCommandName = "TimelineReference";
		internal const string TimelineReferenceOutputPrefix = "TLRef";
		#endregion
		#region Configuration file section names
		// Base MDL section names
		internal const String DetectionMapSection = "Detection Map";
		internal const String IfcConfigSection = "Ifc Config";
		internal const String IfcDeadVolumes = "Ifc Dead Volumes";
		internal const String NeedleConfigSection = "Needle Config";
		// Sensorgram filter configuration
		internal const string SensorgramFilterSection = "Sensorgram Filter";
		// Sensorgram time alignment settings.
		internal const string SensorgramTimeAlignmentSection = "Sensorgram Time Alignment";
		// Sensorgram despiker settings
		internal const string SensorgramDespikerSection = "Sensorgram Despiker";
		// Instrument configuration
		internal const string RackTraysSection = "Rack Trays";
		// Simulator solutions file
		internal const string SimulatorSolutionsFileName = "SimulatorSolutions.txt";
		/// <summary>
		/// Eight tab-separated column titles, in order: Solution, Fc, Conc, ka, kd, Rmax, RI and
		/// Regeneration. Data rows written under this headline need the same count and order of
		/// tab-separated fields.
		/// </summary>
		internal const string SimulatorSolutionsHeadline = "Solution\tFc\tConc\tka\tkd\tRmax\tRI\tRegeneration";
		#endregion
		#region Sequence file names
		// Application option sequences
		internal const string SequenceCommand = "sequence ";
		/// <summary>
		/// SequenceFormatString is this same prefix with a {0} placeholder. For example,
		/// String.Format(SequenceFormatString, "MethPrep.seq") and SequenceCommandQuiet +
		/// "MethPrep.seq" both give "sequence -q MethPrep.seq".
		/// </summary>
		internal const string SequenceCommandQuiet = "sequence -q ";
		/// <summary>
		/// {0} is joined to -o with no space and {1} is wrapped in double quotes. String.Format
		/// with "x" and "C:\a b.seq" gives: sequence -q -ox "C:\a b.seq".
		/// </summary>
		internal const string SequenceCommandForReplayFormat = "sequence -q -o{0} \"{1}\"";
		// Instrument integrated commands
		internal const string NewCycleCommand = "NewCycle";
		internal const string GenerateCycleStartedEventCommand = "LogEvent -s -T1,0 128";
		internal const string EvPumpCommand = "EvPump";
		internal const string LogEventCommand = "LogEvent ";
		/// <summary>
		/// Its argument is glued to -i with no space. CallBackCommand + CallBackExitPrefix + "1"
		/// yields the "CallBack -iExit:1" form shown further down.
		/// </summary>
		internal const string CallBackCommand = "CallBack -i";
		internal const string StatusCommand = "Status ";
		internal const string WaitUntilInjectIsReadyCommand = "Wait -cIFC_r 0";
		internal const string StatusGoMessage = "Go";
		// MDL built in option sequences
		internal const string Options_MethPrep = "MethPrep";
		internal const string Options_MethEnd = "MethEnd";
		internal const string Options_AprgPrep = "AprgPrep";
		internal const string Options_AprgEnd = "AprgEnd";
		// MDL master sequence file names
		internal const string MethPrepSeq = "MethPrep.seq";
		internal const string MethEndSeq = "MethEnd.seq";
		internal const string IAMPrepSeq = "IAMPrep.seq";
		internal const string IAMEndSeq = "IAMEnd.seq";
		internal const string APrgPrepSeq = "APrgPrep.seq";
		internal const string APrgEndSeq = "APrgEnd.seq";
		internal const string MethInitSeq = "MethInit.seq";
		//X Internal sequences for runstate management
		internal const string MethStatusSeq = "MethStatus.seq";
		internal const string DetectorSnapshotSeq = "DetectorSnapshot.seq";
		// General sub-sequence names/temporary file names
		internal const string SProgSequenceFile = @"%TEMP%SPROG.tmp";
		internal const string AProgSequenceFile = @"%TEMP%APROG.tmp";
		internal const string AddedCommandsSequenceFile = @"%TEMP%AddedCmds.tmp";
		#endregion
		#region Sequence trace ids
		// These trace ids defines keyword used in trace logs created by generated method sequences
		internal const string SequenceTraceId_Start = "Start";
		internal const string SequenceTraceId_Go = "Go";
		/// <summary>
		/// Has the same text as CallBackExitPrefix, so a trace line and a callback argument can
		/// carry identical "Exit:" prefixes.
		/// </summary>
		internal const string SequenceTraceId_Exit = "Exit:";
		internal const string SequenceTraceId_Ready = "Ready";
		#endregion
		// Commands between instrument and software
		internal const String WorkRequestPrefix = "@Work";

		// Named sections
		internal const String ChangeTrayCommandSection = "Change Tray";
		internal const String ChangeTrayCommandName = "ChangeTray";
		internal const String ReturnTrayCommandSection = "Return Tray";
		internal const String ReturnTrayCommandName = "ReturnTray";

		// Instrument commands
		internal const String TrayPositionVariableNameFormat = "%(Tray{0}FromHotel)%";              // For example: %(Tray1FromHotel)%
		internal const String CurveCommandSectionPrefix = "CURVE:";               // For example: Controls a curve with Id=1 is named "CURVE:1"
		internal const String CallBackExitPrefix = "Exit:"; // For example: CallBack -iExit:1

		// IPC messages
		internal const String SyncMessagePrefix = "Sync>";
		internal const String NewDipPrefix = "NewDip>";

		// Internal constants
		internal const String EndOfDataMarker = "%END_OF_DATA";
		/// <summary>
		/// 24 * 60 * 60 is computed at compile time and equals 86400.
		/// </summary>
		internal const int MaxAProgTimeParameterValue = 24 * 60 * 60; // [seconds] = 24 hours
		internal const int InstrumentTimeParameterScaleFactor = 10;

		#region Summary information
		//Summary information
		internal const string CycleName = "CycleName";
		#endregion

		#region Limitations
		internal const uint SignalProcessingMinRequiredDeltaXInMilliseconds = 100;
		#endregion

		#region Standard mapping
		public const string RunningBufferPositionNamePrefix = "B";
		/// <summary>
		/// Equals RunningBufferPositionNamePrefix followed by "1", so the two must change together.
		/// </summary>
		public const string RunningBuffer1PositionName = "B1";
		#endregion

		#endregion

		#region Utility methods
		/// <summary>
		/// The character class is plain ASCII, so accented letters, other scripts, spaces,
		/// underscores and punctuation all fall outside it and are removed. The instance is built
		/// once and shared by every call.
		/// </summary>
		private static readonly Regex MatchNonAlphaNumericRegex = new Regex(@"[^A-Za-z0-9]+", RegexOptions.CultureInvariant | RegexOptions.Compiled);
		public static string RemoveNonAlphaNumericCharacters(string name)
		{
			// Each run of unmatched characters is replaced by nothing. "Reagent in position S1"
			// becomes "ReagentinpositionS1", and "--" becomes an empty string.
			return MatchNonAlphaNumericRegex.Replace(name, ""); 
		}
		#endregion
	}

	/// <summary>	Error message container for MDL1 and MDL2 doscument error messages. </summary>
	/// <remarks>
	/// 	Handles test and error message formatting for MDL1 and MDL2 documents.
	/// </remarks>
	[Localizable(false)]
	public class MdlErrorMessage : ICloneable
	{
		/// <summary> Line number for location of error message, if 0 (zero) no location. </summary>
		public int LineNumber
		{
			get { return m_lineNumber; }
			set { m_lineNumber = value; }
		}
		/// <summary> Character index for location of error message, if -1 no character index specified. </summary>
		public int CharIndex
		{
			// The setter stores any int without checking it. ToString treats only -1 specially and
			// prints every other value plus one.
			get { return m_charIndex; }
			set { m_charIndex = value; }
		}
		/// <summary> Main error/warning message. </summary>
		public string Message
		{
			get { return m_message; }
			set { m_message = value; }
		}
		/// <summary>	Creates a MDL Error Message. </summary>
		public MdlErrorMessage()
			: this(0, "")
		{
		}
		/// <summary>	Creates a MDL Error Message. </summary>
		public MdlErrorMessage(int lineNumber, String message)
		{
			LineNumber = lineNumber;
			CharIndex = 0;
			Message = message;
		}
		/// <summary>	Creates a MDL Error Message. </summary>
		public MdlErrorMessage(int lineNumber, int charIndex, String message)
		{
			LineNumber = lineNumber;
			CharIndex = charIndex;
			Message = message;
		}

		/// <summary>	Creates a MDL Error Message. </summary>
		internal MdlErrorMessage(StringParser parser, String message)
		{
			// The parser's LineNumber and TokenStartCharIndex are copied as they are at the time
			// of the call. The message therefore points at whatever token the parser holds then,
			// and later parser movement does not change it.
			LineNumber = parser.LineNumber;
			CharIndex = parser.TokenStartCharIndex;
			Message = message;
		}

		/// <summary>	Returns this MdlMessage as a string. </summary>
		public override string ToString()
		{
			if (CharIndex == -1)
				return String.Format(System.Globalization.CultureInfo.InvariantCulture, "Line {0}: {1}", LineNumber, Message);
			else
				return String.Format(System.Globalization.CultureInfo.InvariantCulture, "Line {0}, Column {1}: {2}", 
					LineNumber, CharIndex + 1, Message);        // As found in Visual Studio : char index + 1
		}
		/// <summary>	Creates a copy of MdlMessage. </summary>
		public object Clone()
		{
			// All three fields are ints or immutable strings, so the field-by-field copy can be
			// changed through its setters without affecting the source object.
			return MemberwiseClone();
		}

		#region fields ...
		/// <summary>
		/// These back the public properties, which read and write them directly with no validation.
		/// </summary>
		private int m_lineNumber;
		private int m_charIndex;
		private string m_message;
		#endregion
	}
}
