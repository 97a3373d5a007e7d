namespace InstrumentSimulator
{
	// ReSharper disable once UnusedMember.Global

	/// <summary>The position of a tray in an instrument</summary>
	/// <remarks>These values need to match the ValveHeadParam.Reg definition</remarks>
	internal enum TrayPosition
	{
		/// <summary>
		/// Upper is 0 and Lower is 9999 so neither collides with a shelf number.
		/// </summary>
		Upper = 0,

		Shelf1 = 1,
		Shelf2 = 2,
		Shelf3 = 3,
		Shelf4 = 4,
		Shelf5 = 5,
		Shelf6 = 6,

		/// <summary>The position of lower tray</summary>
		Lower = 9999,
	}
}
