namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
	/// <summary>
	/// Callback that is called when instrument pause state changes.
	/// </summary>
	/// <param name="paused">Specifies whether new state is pause or active.</param>
	public delegate void PauseStateChangedCallback(bool paused);

	/// <summary>
	/// Interface defining member that deals with instrument verification and pump clamps handling.
	/// </summary>
	public interface IPumpVerification
	{
		/// <summary>
		/// Verifies that pump clamps are ready before start of the method run.
		///  /// </summary>
		/// <param name="pauseStateChangedCallback">Callback that reacts on instrument's pause state changes. </param>
		/// <returns><see langword="true"/> if successful, <see langword="false"/> otherwise.</returns>
		bool VerifyPumpClamps(PauseStateChangedCallback pauseStateChangedCallback);
	}
}
