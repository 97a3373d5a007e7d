/*
 * Holds public string constants for usage log entries; each value is its constant's name with the
 * underscore replaced by a dot, so Schedule_DesorbIgnoreDate gives "Schedule.DesorbIgnoreDate".
 */
namespace InstrumentSimulator
{
    public class UsageLogKey
    {
        public const string Schedule_ServiceOsUpdateIgnoreDate = "Schedule.ServiceOsUpdateIgnoreDate";
        public const string Schedule_ServiceIgnoreDate = "Schedule.ServiceIgnoreDate";
        public const string Schedule_DesorbIgnoreDate = "Schedule.DesorbIgnoreDate";
        public const string Schedule_SanitizeIgnoreDate = "Schedule.SanitizeIgnoreDate";
        public const string Schedule_CompressorStartsDuringStandbyIgnoreDate = "Schedule.CompressorStartsDuringStandbyIgnoreDate";
        public const string Schedule_VacuumPumpStartsIgnoreDate = "Schedule.VacuumPumpStartsIgnoreDate";
    }
}
