namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
	/// <summary>
	/// This is a collection of string keys for status names that are
	/// is used throughout the instrument assemblies
	/// This prevents duplication of the same string and provides a
	/// single place for possible rename.
	/// </summary>
	internal static class StatusKeys
	{
		/// <summary>
		/// Upper and Lower map to shelves 1 and 2 in the flag layout. TrayOnShelfPrefix is combined
		/// with a shelf number to form a status name.
		/// </summary>
		public const string TrayUpperLoaded = "TrayOnUpperShelf";
		public const string TrayLowerLoaded = "TrayOnLowerShelf";
		public const string TrayOnShelfPrefix = "TrayOnShelf";
		/// <summary>
		/// TrayOnWildcard matches every status name that starts with "TrayOn", including both the
		/// upper and lower names and the per-shelf names.
		/// </summary>
		public const string TrayOnWildcard = "TrayOn*";
		public const string HotelDoorLocked = "HotelDoorLocked";
		public const string HotelDoorOpen = "HotelDoorOpen";
		public const string HotelLight = "LightInHotel";
		public const string SampleCompartmentLight = "LightInSampleCompartment";
		public const string LoadedTray = "TrayLoaded";
		public const string LoadedTrayFromShelf = "TrayLoadedFromShelf";
		public const string TrayJammed = "TrayJammed";
		public const string HotelShelfCount = "HotelShelfCount";
		public const string HotelHasRemovableTray = "HotelHasRemovableTray";

		public const string InstrumentServiceModeEnabled = "InstrumentServiceModeEnabled";

		public const string TrayReagAOnUpperShelf = "TrayReagAOnUpperShelf";
		public const string TrayReagAOnLowerShelf = "TrayReagAOnLowerShelf";

		//IStandbyIdleRunner
		public const string StandbyExitCode = "StandbyExitCode";
		/// <summary>
		/// These names belong to the standby idle runner. Renaming one means every reader of that
		/// status must be changed too.
		/// </summary>
		public const string StandbyState = "StandbyState";
		public const string StandbyRemainingTime = "StandbyRemainingTime";
		public const string StandbyEnabled = "StandbyEnabled";
	}
}
