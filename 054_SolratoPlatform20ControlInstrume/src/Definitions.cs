using System.Diagnostics.CodeAnalysis;
using System;
using System.Globalization;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.InstrumentManagement.ErrorHandling;
using Solrato.InstrumentCommunication;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    /// <summary>
    /// Static definitions of the Instrument Management interface class
    /// </summary>
    public static class Definitions
    {

        /// <summary>
        /// Suppression keeps the underscore in this public constant's name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        public const UInt16 CID_PCInstrumentManagement = 65100;

        /// <summary>
        /// Mdl command for waiting for a temperature stabilisation
        /// </summary>
        public const string MdlCallbackWait4Temp = "Wait4Temp";
        /// <summary>
        /// Mdl command for creating the result report
        /// </summary>
        public const string MdlCallbackCreateReport = "CreateReport";
        /// <summary>
        /// Mdl command for docking a chip (used internally)
        /// </summary>
        public const string MdlCallbackDockChip = "DockChip";
        /// <summary>
        /// The name string is what the Mdl callback is matched by, so changing it changes which
        /// command is recognised.
        /// </summary>
        public const string MdlCallbackNewIfc = "NewIfc";
        /// <summary>
        /// Mdl command for a possibility to add DEBUG prints in the Mdl files that are saved with the
        /// result file stream
        /// </summary>
        public const string MdlCallbackTextFileDebug = "TextFile";
        /// <summary>
        /// Mdl command for executing pre concentration evaluation
        /// </summary>
        public const string MdlCallbackPreConc = "PreConcEval";
        public const string MdlCallbackAimFor = "AimFor";
        /// <summary>
        /// Mdl command for starting interactive run
        /// </summary>
        public const string MdlCallbackInteractiveRun = "InteractiveRun";
        /// <summary>
        /// Mdl command for starting Flow Cell Finder run
        /// </summary>
        public const string MdlCallbackFlowCellFinder = "FlowCellFinder";

        /// <summary>
        /// Timeout time when waiting for instrument response. Also used when waiting for completion of instrument activities.
        /// </summary>
        public const int InstrumentTimeout = 35*1000;

        /// <summary>
        /// All usage log items from this library shall have this prefix.
        /// </summary>
        public const string UsageLogPrefix = "Control.";
        /// <summary>
        /// All usage log items regarding chip handling shall have this prefix in addition to the UsageLogPrefix.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "LogChip")]
        public const string UsageLogChipPrefix = UsageLogPrefix + "Chip.";

        /// <summary>
        /// Returns the activity name for the dock chip activity
        /// </summary>
        /// <returns></returns>
        public static string ActivityNameDock()
        {
            // Gives "Control.Chip.Dock".
            return UsageLogChipPrefix + "Dock";
        }

        /// <summary>
        /// The activity name for the undock chip activity
        /// </summary>
        public const string ActivityNameUndock = UsageLogChipPrefix + "Undock";

        /// <summary>
        /// The activity name for the set analysis temperature activity
        /// </summary>
        public const string ActivityNameSetAnalysisTemperature = UsageLogPrefix + "Temperature.Analysis.Set";

        /// <summary>
        /// The activity name for the wait for analysis temperature activity
        /// </summary>
        public const string ActivityNameWaitForAnalysisTemperature = UsageLogPrefix + "Temperature.Analysis.WaitFor";

        /// <summary>
        /// The activity name for the set carousel temperature activity
        /// </summary>
        public const string ActivityNameSetTrayTemperature = UsageLogPrefix + "Temperature.Tray.Set";

        /// <summary>
        /// The activity name for the wait for carousel temperature activity
        /// </summary>
        public const string ActivityNameWaitForTrayTemperature = UsageLogPrefix + "Temperature.Tray.WaitFor";

        /// <summary>
        /// The activity name for the buffer bottle position activity
        /// </summary>
        public const string ActivityNameChangeBufferPosition = UsageLogPrefix + "Buffer.ChangePosition";

        /// <summary>
        /// The activity name for the open/close chip hatch activity
        /// </summary>
        public const string ActivityNameOpenChipHatch = UsageLogChipPrefix + "OpenChipHatch";

        /// <summary>
        /// The activity name for the light on/off activity
        /// </summary>
        public const string ActivityNameLigthOnOff = UsageLogPrefix + "Hotel.Light";

        /// <summary>
        /// The activity name for the open door activity
        /// </summary>
        public const string ActivityNameOpenDoor = UsageLogPrefix + "Hotel.OpenDoor";

        /// <summary>
        /// The activity name for the Start Standby activity
        /// </summary>
        public const string ActivityNameStartStandby = UsageLogPrefix + "Standby.Start";

        /// <summary>
        /// The activity name for the Stop Standby activity
        /// </summary>
        public const string ActivityNameStopStandby = UsageLogPrefix + "Standby.Stop";

        /// <summary>
        /// The activity name for the Kill Standby activity
        /// </summary>
        public const string ActivityNameKillStandby = UsageLogPrefix + "Standby.Kill";

        /// <summary>
        /// The activity name for the Enable Standby activity
        /// </summary>
        public const string ActivityNameEnableStandby = UsageLogPrefix + "Standby.Enable";

        /// <summary>
        /// The activity name for Prime activity
        /// </summary>
        public const string ActivityNamePrime = UsageLogPrefix + "Standby.Prime";
        
        public const string ActivityNameLockDoor = UsageLogPrefix + "Hotel.LockDoor";
        
        public const string ActivityNameUnlockDoor = UsageLogPrefix + "Hotel.UnlockDoor";
        
        /// <summary>
        /// Returns the activity name for the abort activity
        /// </summary>
        /// <param name="includeWash"></param>
        /// <returns></returns>
        public static string ActivityNameAbort(bool includeWash)
        {
            // Gives "Control.Abort" or "Control.AbortWithWash".
            return UsageLogPrefix + "Abort" + (includeWash ? "WithWash" : "");
        }

        /// <summary>
        /// Returns the descriptive name of a method run type
        /// </summary>
        /// <param name="runType"></param>
        /// <returns></returns>
        public static string ActivityDisplayNameMethod(MethodRunType runType)
        {
            switch (runType)
            {
                case MethodRunType.Immobilization:
                    return "Immobilization";
                case MethodRunType.Mdl:
                    return "Mdl";
                case MethodRunType.MethodBuilder:
                    return "Method";
                case MethodRunType.InteractiveRun:
                    return "Interactive";
                case MethodRunType.ServiceRun:
                    return "Service";
                case MethodRunType.Tool:
                    return "Tool";
                default:
                    // Any run type not listed falls through to "MethodNA".
                    break;
            }
            return "MethodNA";
        }

        /// <summary>
        /// Returns the descriptive name on the Abort activity
        /// </summary>
        /// <param name="includeWash"></param>
        /// <returns></returns>
        public static string ActivityDisplayNameAbort(bool includeWash)
        {
            return "Abort" + (includeWash ? " and wash" : "");
        }

        public const string ActivityDisplayNameUndock = "Ejecting chip";

        public const string ActivityDisplayNameSetAnalysisTemperature = "Set temperature";
        public const string ActivityDisplayNameWaitForAnalysisTemperature = "Wait for temperature";

        public const string ActivityDisplayNameSetTrayTemperature = "Set sample compartment temperature";
        public const string ActivityDisplayNameWaitForTrayTemperature = "Wait for sample compartment temperature";

        public static string ActivityDisplayNameDock()
        {
            return "Inserting chip";
        }
        public const string ActivityDisplayNameOpenChipHatch = "Open chip hatch";
        public static string ActivityDisplayNameLightOnOff(bool on)
        {
            return "Light " + ((on) ? "on" : "off");
        }

        public const string ActivityDisplayNameOpenDoor = "Open door";
      
        public const string ActivityDisplayNameStartStandby = "Start standby";
        public const string ActivityDisplayNameStopStandby = "Stop standby";
        /// <summary>
        /// Kill standby shows the same display text as stop standby.
        /// </summary>
        public const string ActivityDisplayNameKillStandby = "Stop standby";
        public const string ActivityDisplayNameEnableStandby = "Enable standby";
        public const string ActivityDisplayNamePrime = "Prime";
        public const string ActivityDisplayNameLockDoor = "Lock door";
        public const string ActivityDisplayNameUnlockDoor = "Unlock door";

        /// <summary>
        /// Returns the Usage Log command for counting the uses of a specific analysis temperature, rounded to whole degrees centigrade
        /// </summary>
        /// <param name="temperature"></param>
        /// <returns></returns>
        public static string LogUseOfAnalysisTemperatureCommand(double temperature)
        {
            // Rounds half away from zero before formatting with "0", so 36.5 gives "UsageLog -a
            // Control.Temperature.Analysis.37.Count" and -0.5 gives -1; invariant culture keeps
            // the decimal separator fixed.
            return String.Format(CultureInfo.InvariantCulture, "UsageLog -a " + UsageLogPrefix + "Temperature.Analysis" + ".{0:0}." + "Count", System.Math.Round(temperature, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// These three counters share the "Control.Temperature.Wait" key and differ only in their
        /// suffix.
        /// </summary>
        public const string LogTemperatureWaitSuccessCommand = "UsageLog -a " + UsageLogPrefix + "Temperature.Wait" + ".SuccessCount";
        public const string LogTemperatureWaitAbortCommand = "UsageLog -a " + UsageLogPrefix + "Temperature.Wait" + ".AbortCount";
        public const string LogTemperatureWaitFailCommand = "UsageLog -a " + UsageLogPrefix + "Temperature.Wait" + ".FailCount";


        /// <summary>
        /// The marker for start go in injection output logs 
        /// </summary>
        public const string GoOutputMarker = "Go";

        /// <summary>
        /// Returns the exit code used to indicate a tray jam error  
        /// </summary>
        public static ExitCode TrayJamExitCode
        {
            // Each read creates a new ExitCode instance.
            get { return new ExitCode(73, 0, 409); }
        }

        /// <summary>
        /// Returns the exit code used to indicate no related firmware package for instrument type found during startup
        /// </summary>
        public static ExitCode NoFirmwarePackageForInstrumentTypeExitCode
        {
            get { return new ExitCode(65000, 0, 576); }
        }

        /// <summary>
        /// Returns the exit code used to indicate a mismatch between the instrument type (in config files) and the instrument type Id
        /// </summary>
        public static ExitCode InstumentTypeConfigMismatchExitCode
        {
            get { return new ExitCode(1046, 0, 13); }
        }


        /// <summary>
        /// The instrument type name for undefined/unspecific instrument type
        /// </summary>
        public const string InvalidInstrumentType = "Invalid";

        /// <summary>
        /// The instrument type name for any of the of Series1/Series140 instrument types
        /// </summary>
        public const string Series1DefaultInstrumentType = "Solrato1K";

        /// <summary>
        /// The instrument type name for any of the of Series8/Series200 instrument types
        /// </summary>
        public const string Series8DefaultInstrumentType = "Solrato8K";
        /// <summary>
        /// These type names carry a "+" suffix beside the default "Solrato1K" and "Solrato8K"
        /// names.
        /// </summary>
        public const string Solrato1KPlusInstrumentType = "Solrato1K+";
        public const string Solrato1SPlusInstrumentType = "Solrato1S+";
        public const string Solrato8KPlusInstrumentType = "Solrato8K+";

        /// <summary>
        /// The firmware type description for E141 firmware
        /// </summary>
        public const string FirmwareTypeE141 = "E141";
        public const string FirmwareTypeE141Legacy = "Congatec Conga-QMX6";


    }
}
