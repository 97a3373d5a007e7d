namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
	/// <summary>
	/// This is a collection of string keys for config values that are
	/// is used throughout the instrument assemblies
	/// This prevents duplication of the same string and provides a
	/// single place for possible rename.
	/// </summary>
	internal static class ConfigKeys
	{
        /// <summary>
        /// The [Config] and [Pos] prefixes are part of each key. A key must match exactly,
        /// including its bracketed prefix.
        /// </summary>
        public const string HotelShelfCount = "[Config]HotelShelfCount";
        public const string TraySensorsMissing = "[Pos]TraySensorsMissing";
        public const string DoorLockAvailable = "[Pos]DoorLockAvailable";
        public const string ReagentRackIdSensorsMissing = "[Pos]ReagentRackIdSensorsMissing";
    }
}
