namespace InstrumentSimulator
{
	/// <summary>
	/// Is used as index into an icon images array. Keep items tightly packed and aligned with each imagelist.
	/// </summary>
	public enum IconId
	{
		/// <summary>
		/// Order sets the image index; insert nowhere but in step with each imagelist.
		/// </summary>
		GallavikSimulator,
		Solrato8Kplus,
		SolratoSeries1,
		RUdolf,
	}
}
