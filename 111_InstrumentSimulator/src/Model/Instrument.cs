using System;
using System.Collections.Generic;

namespace InstrumentSimulator.Model
{
    /// <summary>
    /// Class to hold simulated instrument state
    /// </summary>
    public class Instrument
    {
        /// <summary>
        /// Short names accepted from settings, matched case-insensitively; several aliases map to
        /// the same type, for example "8K" and "8K-G2" both give Solrato8KModel2018.
        /// </summary>
        private static Dictionary<string, InstrumentTypeId> _typeNameMap = new Dictionary<string, InstrumentTypeId>(StringComparer.OrdinalIgnoreCase)
        {
            {"8K", InstrumentTypeId.Solrato8KModel2018},     //the one with new pumps, 8K(2018+)
            {"8KClassic", InstrumentTypeId.Solrato8K},       //classic 8K, favor 8KClassic over 8K-G1, might be merged
            {"8K-", InstrumentTypeId.Solrato8K},             //classic 8K
            {"8K-G1", InstrumentTypeId.Solrato8K},           //first generation 8K
            {"8K-G2", InstrumentTypeId.Solrato8KModel2018},  //second generation 8K (same as "8K")
            {"8K+", InstrumentTypeId.Solrato8kPlus},        //taking the place of "8K-G3"
            {"1K", InstrumentTypeId.Solrato1K},              //first generation Uno
            {"1K+", InstrumentTypeId.Solrato1kPlus},         //alpha unit dual cell
            {"1S+", InstrumentTypeId.Solrato1sPlus},         //most recent unit
            {"RUdolf", InstrumentTypeId.RUdolf},         //Rudolf prototype, sharing code with 8K
            {"RUdolf+", InstrumentTypeId.RUdolfPlus},   //Rudolf prototype with long hotel
        };

        private string _osVersion = "";

        public Instrument(InstrumentTypeId typeId = InstrumentTypeId.Unknown)
        {
            InstrumentTypeId = typeId;
            // Hotel must be created before UpdateInstrumentType runs below, since that call writes
            // Hotel.HasRemovableTray.
            Hotel = new SampleHotel();
            Chip = new ChipModel();
            Status = new StatusModel();
            Debug = new DebugModel();
            IsInSafeMode = false;
            StartupExitCodes = "";
            IsSampleCompartmentLightsOn = true;
            IsBufferSelectorInstalled = true;
            SampleCompartmentTray = TrayInSampleCompartment.None;
            Rack1Name = "-";
            Rack2Name = "-";
            BootingMessage = "Starting simulator...";
            // The backing field is set directly, so the OsVersion setter's validity check does not
            // run and IsOsVersionValid stays true until a version is assigned.
            _osVersion = "";
            IsOsVersionValid = true;
            UpdateInstrumentType(typeId);
        }

        /// <summary>
        /// Value of instrument type for the simulated instrument
        /// </summary>
        public InstrumentTypeId InstrumentTypeId { get; private set; }

        /// <summary>
        /// Status values of the simulated instrument
        /// </summary>
        public StatusModel Status { get; private set; }
        /// <summary>
        /// Sample hotel object for the simulated instrument
        /// </summary>
        public SampleHotel Hotel { get; private set; }
        /// <summary>
        /// Chip object for the simulated instrument
        /// </summary>
        public ChipModel Chip { get; private set; }

        /// <summary>
        /// Whether the simulated instrument object has a buffer selector option (not true for classic 8K)
        /// </summary>
        public bool IsBufferSelectorInstalled { get; set; }

        /// <summary>
        /// Number of channels on the simulated instrument object ( 1 for Solrato 1 series, 8 for Solrato 8K )
        /// </summary>
        public int NumberOfChannels { get; set; }
        /// <summary>
        /// Number of distinct (may be hardware multiplexed) flow cells
        /// </summary>
        public int NumberOfFlowCells { get; set; }

        /// <summary>
        /// Gets/sets the state of the connection to the simulator
        /// </summary>
        public Solrato.InstrumentCommunication.ConnectionState ConnectionState { get; set; }

        /// <summary>
        /// Relies on the ConnectionState enum being ordered, with every state at or above Online
        /// counting as online.
        /// </summary>
        public bool IsOnline => ConnectionState >= Solrato.InstrumentCommunication.ConnectionState.Online;

        /// <summary>
        /// Value of instrument type returned for the simulated instrument
        /// </summary>
        public string InstrumentType { get; set; }
        /// <summary>
        /// Value of instrument ID for the simulated instrument
        /// </summary>
        public uint InstrumentId { get; set; }

        /// <summary>
        /// Blocks connection to instrument (only true for debug)
        /// </summary>
        public bool IsInSafeMode { get; set; }

        /// <summary>
        /// Startup exit code list (when simulator starts)
        /// </summary>
        public string StartupExitCodes { get; set; }

        /// <summary>
        /// Controller for the sample compartment illumination lights
        /// </summary>
        public bool IsSampleCompartmentLightsOn { get; set; }

        /// <summary>
        /// Type of tray inserted in sample compartment
        /// </summary>
        public TrayInSampleCompartment SampleCompartmentTray { get; set; }

        /// <summary>
        /// Text of booting message
        /// </summary>
        public string BootingMessage { get; set; }

        /// <summary>
        /// Racks for buffer selector
        /// </summary>
        public string Rack1Name { get; set; }

        public string Rack2Name { get; set; }

        /// <summary>Settings for debugging</summary>
        public DebugModel Debug { get; private set; }

        public string OsVersion
        {
            get { return _osVersion; }
            set
            {
                _osVersion = value;
                Version version;
                // Version.TryParse needs at least major.minor; for example "0.0.9" is invalid,
                // "0.0.10" and "1.0" are valid, and an empty or null string is invalid.
                if (Version.TryParse(value, out version))
                {
                    IsOsVersionValid = version >= new Version(0, 0, 10);
                }
                else
                {
                    IsOsVersionValid = false;
                }

            }
        }

        public bool IsOsVersionValid { get; set; }

        /// <summary>
        /// Method to update the values of the simulated instrument type in Instrument model class
        /// </summary>
        public void UpdateInstrumentType(InstrumentTypeId typeId)
        {
            // Only derived capabilities are refreshed; InstrumentType, the status buffer option
            // and the rack names keep their previous values.
            InstrumentTypeId = typeId;
            Hotel.HasRemovableTray = typeId.HasRemovableTray();
            IsBufferSelectorInstalled = typeId.HasBufferSelector();
            NumberOfChannels = typeId.NumberOfChannels();
            NumberOfFlowCells = typeId.NumberOfFlowCells();
        }

        /// <summary>
        /// Converts settings to instrument type.
        /// A convenience function that handles Settings formats as a little different than the for example "8K-G2".
        /// The preferred way is to create an instrument model with a defined type, and no user interface option for selecting instrument type.
        /// </summary>
        /// <param name="largeHotel">True if large hotel</param>
        /// <param name="isBufferSelectorInstalled">True if buffer selector present (2018 8-channel, Insight2.0 8-channel, or Uno series)</param>
        /// <returns>InstrumentTypeId</returns>
        public static InstrumentTypeId SettingsToInstrumentTypeId(bool largeHotel, bool isBufferSelectorInstalled)
        {
            // Only 8K-family types can come out: large hotel without a buffer selector has no
            // matching type and yields Unknown.
            if (largeHotel && isBufferSelectorInstalled)
                return InstrumentTypeId.Solrato8kPlus;
            if (!largeHotel)
                return isBufferSelectorInstalled ? InstrumentTypeId.Solrato8KModel2018 : InstrumentTypeId.Solrato8K;
            return InstrumentTypeId.Unknown;
        }

        /// <summary>
        /// Converts settings to instrument type.
        /// A convenience function that handles Settings formats as a little different than the for example "8K-G2".
        /// The preferred way is to create an instrument model with a defined type, and no user interface option for selecting instrument type.
        /// </summary>
        /// <param name="largeHotel">Customer setting</param>
        /// <param name="bufferSelectorOptions">Customer setting</param>
        /// <returns>InstrumentTypeId</returns>
        public static InstrumentTypeId SettingsToInstrumentTypeId(bool? largeHotel, int? bufferSelectorOptions)
        {
            var buffer = bufferSelectorOptions ?? -1;
            // A missing value counts as -1; only 1 to 4 mean installed, so 0, negatives and values
            // above 4 mean not installed.
            var isBufferSelectorInstalled = (buffer > 0 && buffer <= 4);
            return SettingsToInstrumentTypeId(largeHotel ?? false, isBufferSelectorInstalled);
        }

        /// <summary>
        /// Maps a string from settings into a known instrument type
        /// </summary>
        /// <param name="typeIdString"></param>
        /// <param name="typeId"></param>
        /// <returns>true if mapping succeeded, false if type is unknown</returns>
        public static bool TryStringToInstrumentTypeId(string typeIdString, out InstrumentTypeId typeId)
        {
            // Enum names are tried first, case-insensitively; Enum.TryParse also accepts numeric
            // strings, so "3" maps to whatever member has that value.
            if (Enum.TryParse(typeIdString, true, out typeId))
                return true;
            // Strips a leading "Solrato" (7 characters) so that "Solrato8K+" looks up "8K+". A
            // null input throws here after Enum.TryParse fails.
            if (typeIdString.StartsWith("Solrato", StringComparison.OrdinalIgnoreCase))
                typeIdString = typeIdString.Substring(7);
            return _typeNameMap.TryGetValue(typeIdString, out typeId);
        }

        /// <summary>
        /// Maps a string from settings into a known instrument type
        /// </summary>
        /// <param name="typeIdString"></param>
        /// <returns>known instrument type</returns>
        public static InstrumentTypeId StringToInstrumentTypeId(string typeIdString)
        {
            var ret = InstrumentTypeId.Unknown;
            if (!TryStringToInstrumentTypeId(typeIdString, out ret))
            {
                // Unrecognised strings fall back to the 2018 8K rather than Unknown.
                ret = InstrumentTypeId.Solrato8KModel2018;
            }
            return ret;
        }
    }
}
