/*
 * Holds the string keys that name simulator status entries, plus BoolToString, which turns a bool
 * into lowercase text. Code that refers to an entry through these constants keeps its spelling
 * identical everywhere. Because the string value is what gets compared, changing a value renames
 * the entry, while renaming a constant changes nothing stored.
 */
namespace InstrumentSimulator
{
    internal class StatusKey
    {
        /// <summary>
        /// Lowercase on purpose in BoolToString; bool.ToString gives "True" and "False", which
        /// would not equal these strings in a case-sensitive comparison.
        /// </summary>
        const string _TRUE = "true";
        const string _FALSE = "false";

        /// <summary>
        /// The upper-shelf and lower-shelf states are separate keys rather than one key that
        /// carries a shelf number.
        /// </summary>
        public const string TrayOnUpperShelf = "TrayOnUpperShelf";
        public const string TrayOnLowerShelf = "TrayOnLowerShelf";
        public const string TrayOnShelfPrefix = "TrayOnShelf";
        public const string TrayWantedPrefix = "TrayWantedOnShelf";
        public const string TrayJammed = "TrayJammed";
        public const string HotelDoorLocked = "HotelDoorLocked";
        public const string HotelDoorOpen = "HotelDoorOpen";
        public const string HotelCurrentFloor = "HotelCurrentFloor";
        public const string HotelShelfCount = "HotelShelfCount";
        public const string LightInHotel = "LightInHotel";
        public const string LightInSampleCompartment = "LightInSampleCompartment";
        public const string TrayLoaded = "TrayLoaded";
        public const string TrayLoadedFromShelf = "TrayLoadedFromShelf";
        public const string TraySampleRackLockedUpperShelf = "TraySampleRackLockedUpperShelf";
        public const string TraySampleRackLockedLowerShelf = "TraySampleRackLockedLowerShelf";
        public const string TrayReagentRackLockedUpperShelf = "TrayReagentRackLockedUpperShelf";
        public const string TrayReagentRackLockedLowerShelf = "TrayReagentRackLockedLowerShelf";
        public const string SimulatorHasUnlockedRackOnUpperShelf = "SimulatorHasUnlockedRackOnUpperShelf";
        public const string SimulatorHasUnlockedRackOnLowerShelf = "SimulatorHasUnlockedRackOnUpperLower";
        public const string TrayReagAOnUpperShelf = "TrayReagAOnUpperShelf";
        public const string TrayReagAOnLowerShelf = "TrayReagAOnLowerShelf";
        /// <summary>
        /// The key text is "Docked", not the constant's name, so anything that looks this entry up
        /// by its string must use "Docked".
        /// </summary>
        public const string ChipDocked = "Docked";
        public const string SimulatorChipDoorOpen = "SimulatorChipDoorOpen";
        public const string SimulatorBreakIntoHotel = "SimulatorBreakIntoHotel";
        public const string ChipId = "ChipId";
        public const string ChipType = "ChipType";
        public const string ChipName = "ChipName";
        public const string ChipLotNr = "ChipLotNr";
        public const string StandbyState = "StandbyState";
        public const string StandbyRemainingTime = "StandbyRemainingTime";
        public const string StandbyHoldTime = "StandbyHoldTime";
        public const string TempOptics = "TempOptics";
        public const string TempOpticsTarget = "TempOpticsTarget";
        public const string TempOpticsStable = "TempOpticsStable";
        public const string TempTray = "TempTray";
        public const string TempTrayTarget = "TempTrayTarget";
        public const string PumpsClamped = "PumpsClamped";
        public const string BufferSelectorOptions = "BufferSelectorOptions";
        public const string BufferPosition = "BufferPosition";
        public const string VersionOsBuild = "VersionOsBuild";
        public const string StartupExitCodes = "StartupExitCodes";
        public const string DegassingUnit = "DegassingUnit";
        public const string PressureCompressorStartsPerHourDuringStandby = "PressureCompressorStartsPerHourDuringStandby";
        public const string SensorgramIsRunning = "SensorgramIsRunning";
        public const string VacuumCurrentPressureBar = "VacuumCurrentPressureBar";
        public const string VacuumPumpStartsPerHour = "VacuumPumpStartsPerHour";
        public const string SimulatorSensorgramNoise = "SimulatorSensorgramNoise";
        public const string SimulatorSensorgramDrift = "SimulatorSensorgramDrift";

        /// <summary>
        /// Maps true to "true" and false to "false", so status values written through this method
        /// always use the same lowercase spelling, whatever the current culture.
        /// </summary>
        public static string BoolToString(bool boolValue)
        {
            return (boolValue ? _TRUE : _FALSE);
        }
    }
}
