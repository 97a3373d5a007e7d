namespace Solrato.Platform20.Control.InstrumentManagement.EventArguments
{
	/// <summary>
	/// The type of the occurring reason
	/// </summary>
	public enum ChangingTrayReason
	{
		/// <summary>
		/// The values come in pairs: each Begin is followed by the matching End.
		/// </summary>
		ChangeBegin,
		ChangeEnd,
		UnloadBegin,
		UnloadEnd
	}
}
