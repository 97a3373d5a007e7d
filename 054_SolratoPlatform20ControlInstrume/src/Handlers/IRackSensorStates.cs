namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Internal interface used for notifying the <see cref="RackSensorStatesMonitor"/>
    /// of changes in ReagA sensors and to get the current state of the sensors.
    /// </summary>
    internal interface IRackSensorStates
	{
		/// <summary>
		/// Gets the value indicating whether monitoring of sensor states is enabled.
		/// </summary>
		bool IsEnabled { get; }	

		/// <summary>
		/// Should be called by a background thread when an event indicates
		/// that the sensors might have changed status.
		/// </summary>
		/// <param name="trayPosition">Position of the tray that was changed (Upper or Lower)</param>
		/// <param name="reagADetected">True if ReagA is detected, false if not</param>
		void SetReagADetected(int trayPosition, bool reagADetected);

		/// <summary>
		/// Gets current ReagA sensor state for the given tray.
		/// </summary>
		/// <returns/>
		/// <param name="trayPosition">Position of the tray to be examined
		/// (zero if none, 1 for upper tray, 2 for lower tray)</param>
		ReagASensState GetReagASensorState(int trayPosition);
	}
}
