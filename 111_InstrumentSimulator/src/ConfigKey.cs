/*
 * Config key names in "[Section]Name" form, used to build instrument Config commands.
 */
namespace InstrumentSimulator
{
	public static class ConfigKey
	{
		/// <summary>
		/// Used by SetupHotelSizePreparationsCommand together with the shelf count for the
		/// instrument type.
		/// </summary>
		public const string HotelShelfCount = "[Config]HotelShelfCount";

		public const string IfcVacuumMaxInBar = "[Ifc]VacuumMaxInBar";

		public const string TempSensors = "[Temp]Sensors";

		public const string ReagentRackIdSensorMissing = "[Pos]ReagentRackIdSensorsMissing";

		public const string SimulatorAcceleration = "[Simulator]Acceleration";

		public const string SimulatorDegasserStatusData = "[Simulator]DegasserStatusData";

		public const string SimulatorPressureData = "[Simulator]PressureData";
		public const string SimulatorPressureLeakage = "[Simulator]PressureLeakage";

		public const string SimulatorVacuumData = "[Simulator]VacuumData";
		public const string SimulatorVacuumLeakage = "[Simulator]VacuumLeakage";


		public const string Rack1File = "[Pos]Rack1File";
		public const string Rack2File = "[Pos]Rack2File";

		public const string SystemHwRevision = "[config]SystemHwRevision";
	}
}
